/*
 * Moves a ship with the horizontal and vertical axes inside a Boundary rectangle and keeps it
 * facing the mouse. It fires one bullet per Fire1 press, no more often than every fireRate
 * seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class Boundary
{
    public float xMin, xMax, yMin, yMax;
}

public class Player : MonoBehaviour {

    public float velocity = 10f;
    public Boundary boundary;
    private Rigidbody2D rb;
    public GameObject bullet;
    public Transform shotSpawn;
    public float fireRate;
    private float nextFire;

    // Use this for initialization
    void Start () {
        rb = GetComponent<Rigidbody2D>();
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetButtonDown("Fire1") && Time.time > nextFire) {
            nextFire = Time.time + fireRate;
            Instantiate(bullet, shotSpawn.position, shotSpawn.rotation);
        }
	}

    void FixedUpdate() {
        float horizontal = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");
        Vector2 ver = new Vector2(horizontal, vertical);
        rb.velocity = ver*velocity;
        
        // Clamping after velocity is set keeps the body inside the rectangle, because any movement
        // past an edge is undone on each physics step.
        rb.position = new Vector2(Mathf.Clamp(rb.position.x, boundary.xMin, boundary.xMax), 
                                  Mathf.Clamp(rb.position.y, boundary.yMin, boundary.yMax));
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // LookRotation with forward as the view axis points the ship's local up axis at the mouse.
        transform.rotation = Quaternion.LookRotation(Vector3.forward, mousePosition - transform.position);
    }
}
