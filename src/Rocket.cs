/*
 * Flies a rocket to a world point given through Move, turning to face it, and explodes on arrival
 * or when its trigger touches an Asteroid or Enemy. The explosion sends DoDamage and a
 * distance-scaled push to everything in radius except objects tagged Player, Bullet or
 * EnemyBullet. It then plays the sound and animation and removes the rocket.
 */
using System;
using UnityEngine;

public class Rocket : MonoBehaviour {
    public int damage = 80;
    public float speed = 5f;
    public AudioSource audioSource;
    public float power = 5.0f;
    public float radius = 5.0f;
    [Range(0.0f, 1.0f)]
    public float MinForceKoef = 0.2f;
    private Vector2 target;
    private bool moveToTarget;
    Animator anim;

    // Use this for initialization
    void Start () {
        moveToTarget = false;
        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {
        // Vector2.zero stands for no target, so the rocket waits until Move is called and stops
        // once Explode clears the target.
        if (target != Vector2.zero) {
            float range = Vector2.Distance(transform.position, target);

            Vector2 vectorToTarget = target - (Vector2)transform.position;
            float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
            Quaternion q = Quaternion.AngleAxis(angle-90, Vector3.forward);
            transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * speed);
            if (range <= 0.1f)
            {
                Explode();
            }
            else {
                transform.position = Vector2.MoveTowards(transform.position, target, speed * Time.deltaTime);
            }
        }
	}

    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "Asteroid") {
            Explode();
        }
        if (other.gameObject.tag == "Enemy") {
            Explode();
        }
    }

    public void Move(Vector2 trg) {
        target = trg;
        moveToTarget = true;
    }

    private void Explode() {
        target = Vector2.zero;
        // Disabling the collider and clearing the target keep a later trigger or an arrival from
        // starting a second explosion.
        GetComponent<Collider2D>().enabled = false;
        //explosion
        Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, radius);
        foreach (Collider2D hit in hits) {
            string tag = hit.gameObject.tag;
            bool doDamage = true;
            if (tag == "Player" || tag == "Bullet" || tag == "EnemyBullet") doDamage = false;
            if (doDamage) {
                AddExplosionForce(hit.gameObject, power, radius, transform.position);
                hit.SendMessage("DoDamage", damage);
            }
        }
        audioSource.Play();
        anim.SetTrigger("Die");
        Destroy(gameObject, anim.GetCurrentAnimatorStateInfo(0).length);

    }

    void AddExplosionForce(GameObject obj, float expForce, float expRadius, Vector3 expPosition)
    {
        var rb = obj.GetComponent<Rigidbody2D>();
        if (rb == null) return;

        // find position and distance
        Vector3 forceDistance = obj.transform.position - expPosition;

        float distance = forceDistance.magnitude;
        // This first value only tests whether the object lies beyond the radius. Inside the
        // radius, the factor is worked out again so it falls in a straight line from 1 at the
        // center to MinForceKoef at the edge. With radius 5, MinForceKoef 0.2 and distance 2.5,
        // that is 1 - 0.8 * 0.5 = 0.6.
        float distanceKoef = 1 - (forceDistance.magnitude/expRadius);


        // set up the power dropoff
        if(distanceKoef < 0) {
            distanceKoef = 0;
        } else {
            distanceKoef = 1 - (1 - MinForceKoef) * distance/expRadius;
        }

        // calculate the force that will be applied
        Vector2 applyForce = (forceDistance.normalized * expForce * distanceKoef) * 10;

        // reset velocity to avoid weird forces and add force
        rb.velocity = Vector2.zero;
        rb.AddForce(applyForce);
    }

    void OnDrawGizmos() {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
