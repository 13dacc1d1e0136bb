/*
 * Spins an asteroid at a random speed and direction until its health runs out. It then plays a
 * death animation and removes the asteroid, and a big asteroid also spawns four smaller asteroid
 * prefabs at its four spawn points. Damage comes in from other scripts through DoDamage, and the
 * alive flag keeps the death path from running twice.
 */
using System;
using UnityEngine;

public class Asteroid : MonoBehaviour {
    public bool isBig;
    public int health = 100;
    [Header("For Big")]
    public GameObject ast1;
    public GameObject ast2;
    public GameObject ast3;
    public GameObject ast4;
    public Transform spawn1;
    public Transform spawn2;
    public Transform spawn3;
    public Transform spawn4;
    private int rotateSpeed;
    private Animator anim;
    private CircleCollider2D collider;
    private bool alive;
    private int direction = 1;

    // Use this for initialization
    void Start() {
        alive = true;
        anim = GetComponent<Animator>();
        collider = gameObject.GetComponent<CircleCollider2D>();        
        // Integer Random.Range excludes the upper bound, so the spin is 10 to 49 degrees per
        // second.
        rotateSpeed = UnityEngine.Random.Range(10, 50);
        if (UnityEngine.Random.value >= 0.5) {
            direction = -1;
        }
    }

    // Update is called once per frame
    void Update () {
		if (alive) {
            transform.Rotate(direction * Vector3.forward * rotateSpeed * Time.deltaTime);
        } else {
            // While the death animation plays, velocity is zeroed every frame so the asteroid
            // stays where it died.
            gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
	}

    public void DoDamage(int damage) {
        if (alive) {
            health -= damage;
            if (health <= 0) {
                alive = false;
                DestroyAsteroid();
            }
        }
    }

    private void DestroyAsteroid() {
        anim.SetTrigger("Die");
        collider.enabled = false;
        Destroy(gameObject, anim.GetCurrentAnimatorStateInfo(0).length);
        if (isBig) {
            Instantiate(ast1, spawn1.position, Quaternion.identity);
            Instantiate(ast2, spawn2.position, Quaternion.identity);
            Instantiate(ast3, spawn3.position, Quaternion.identity);
            Instantiate(ast4, spawn4.position, Quaternion.identity);
        }
    }
}
