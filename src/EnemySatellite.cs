/*
 * Steers an enemy toward the player, turning to face it and closing in until it is within
 * minDistance. It fires lasers in bursts of shotsBeforeReload, with a reloadTime pause after each
 * burst. Update checks reload, then burst count, then fire timer, so at most one of them acts per
 * frame. DoDamage lowers health, and at zero it stops all of this through the alive flag and
 * removes the object after its death animation.
 */
using UnityEngine;

public class EnemySatellite : MonoBehaviour
{
    public int health = 100;
    public int speed = 10;
    public float minDistance = 5f;
    public float fireDistance = 10f;
    public float laserFireRate = 0.5f;
    public float reloadTime = 2f;
    public int shotsBeforeReload = 5;
    private Transform target;
    private float range;
    public GameObject laser;
    public AudioSource audioSource;
    private float nextFire;
    private float nextReload;
    private int shots;
    private bool reload;
    private Animator anim;
    private bool alive;
    CircleCollider2D collider;

    // Use this for initialization
    void Start()
    {
        alive = true;
        audioSource = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
        collider = gameObject.GetComponent<CircleCollider2D>();
        target = GameObject.FindGameObjectWithTag("Player").transform;
        shots = 0;
        // The enemy starts in reload with nextReload at zero, so the first Update clears the
        // reload and firing can begin at once.
        reload = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (alive)
        {
            FollowPlayer();
            if (reload)
            {
                if (Time.time > nextReload)
                {
                    shots = 0;
                    reload = false;
                }
            }
            else if (shots >= shotsBeforeReload)
            {
                nextReload = Time.time + reloadTime;
                reload = true;
            }
            else if (Time.time > nextFire)
            {
                shots++;
                nextFire = Time.time + laserFireRate;
                Instantiate(laser, transform.position, transform.rotation);
            }
        }
    }

    void FollowPlayer()
    {
        range = Vector2.Distance(transform.position, target.position);

        Vector3 vectorToTarget = target.position - transform.position;
        float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
        // Taking 90 degrees off turns the sprite's up axis toward the player, not its right axis,
        // and the laser is pushed along that up axis.
        Quaternion q = Quaternion.AngleAxis(angle-90, Vector3.forward);
        // speed sets both the turn rate here and the movement speed below.
        transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * speed);

        if (range > minDistance)
        {
            transform.position = Vector2.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
        }
    }

    public void DoDamage(int damage)
    {
        if (alive)
        {
            health -= damage;
            if (health <= 0)
            {
                alive = false;
                anim.SetTrigger("Die");
                collider.enabled = false;
                audioSource.Play();
                Destroy(gameObject, anim.GetCurrentAnimatorStateInfo(0).length);
            }
        }
    }
}
