/*
 * Pushes an enemy laser along its up axis once at start, and when its trigger touches an object
 * tagged Player it calls DoDamage on it and removes the laser.
 */
using UnityEngine;

public class EnemyLaserMover : MonoBehaviour {
    public float speed = 30;
    public int damage = 50;

    // Use this for initialization
    void Start()
    {
        GetComponent<Rigidbody2D>().AddForce(transform.up * speed*50);
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "Player") {
            other.gameObject.SendMessage("DoDamage", damage);
            Destroy(gameObject);
        }
    }
}
