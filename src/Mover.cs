/*
 * Moves a player bullet with one push at start and calls DoDamage on any object tagged Asteroid or
 * Enemy that it collides with. It removes itself lifeTimeAfterInvisible seconds after no camera
 * can see it.
 */
using UnityEngine;

public class Mover : MonoBehaviour {
    public float speed = 30;
    public int damage = 50;
    public float lifeTimeAfterInvisible = 1f;
    
    // Use this for initialization
    void Start () {
        GetComponent<Rigidbody2D>().AddForce(transform.up * speed*50);
    }

    void OnBecameInvisible() {
        DestroyObject(gameObject, lifeTimeAfterInvisible);
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Asteroid")
        {
            other.gameObject.SendMessage("DoDamage", damage);
        }
        if (other.gameObject.tag == "Enemy") {
            other.gameObject.SendMessage("DoDamage", damage);
        }
    }
}
