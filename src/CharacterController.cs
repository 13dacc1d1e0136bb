/*
 * Drives the player ship: it always moves forward, turns with A and D, fires bursts of triple
 * bullet volleys, launches rockets toward the mouse and releases a timed swarm of cat prefabs.
 * Update resets the tint, checks the cat icon, moves and turns before any firing. The
 * catsAvailable flag blocks bullets, rockets and a new swarm while a swarm runs. DoDamage tints
 * the sprite, and at zero health it plays the death animation and reloads the current scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CharacterController : MonoBehaviour
{
    public ColorRGB colorDamage;
    public ColorRGB colorLowHealth;

    public int health = 100;
    public int minSpeed = 1;
    public int maxSpeed = 5;
    public int rotateSpeed = 100;
    public float colouredTime = 1f;
    public int lowHealth = 30;
    public GameObject rocket;
    public float rocketFireRate;
    public Texture2D cursorTexture;
    public Image image;
    [Header("Bullets")]
    public GameObject bullet;
    public float bulletFireRate;
    public Transform spawn1;
    public Transform spawn2;
    public Transform spawn3;
    public float bulletsAngle = 30f;
    public int bulletShotsBeforeReload = 5;
    public float bulletReloadTime = 1f;
    [Header("Cats Properties")]
    public int catsNumber = 30;
    public float catsFrequency = 0.2f;
    public GameObject[] cats;
    private float nextFire;
    private float nextRocketFire;
    public float catsReloadTime;
    float nextCatsFire;
    bool catsAvailable;
    private Animator anim;
    private int bulletsShots;
    private bool bulletsReloading;
    private float bulletNextReload;
    private float damagedTime;
    private bool damaged;

    // Use this for initialization
    private void Start()
    {
        bulletsShots = 0;
        // The swarm is on cooldown at scene start and first becomes ready catsReloadTime seconds
        // in.
        nextCatsFire = Time.time + catsReloadTime;
        Cursor.SetCursor(cursorTexture, Vector2.zero, CursorMode.ForceSoftware);
        anim = GetComponent<Animator>();
        catsAvailable = true;
    }

    [Serializable]
    public class ColorRGB
    {
        public float H;
        public float S;
        public float V;
    }

    // Update is called once per frame
    void Update()
    {
        checkDamaged();
        CheckCatsImage();
        MoveForward();
        TurnRightAndLeft();
        if (bulletsReloading && Time.time > bulletNextReload)
        {
            bulletsShots = 0;
            bulletsReloading = false;
        }

        // Each volley is three bullets: two turned by plus and minus bulletsAngle about z, and one
        // straight ahead. After bulletShotsBeforeReload volleys, firing pauses for
        // bulletReloadTime; with bulletFireRate 0.2, five volleys take about a second before the
        // pause.
        if (!bulletsReloading && Input.GetButton("Fire1") && Time.time > nextFire && catsAvailable)
        {
            nextFire = Time.time + bulletFireRate;
            Vector3 angle = transform.rotation.eulerAngles;
            Vector3 angle1 = new Vector3(angle.x, angle.y,  angle.z + bulletsAngle);
            Vector3 angle2 = new Vector3(angle.x, angle.y, angle.z - bulletsAngle);
            Quaternion rotation1 = Quaternion.Euler(angle1);
            Quaternion rotation2 = Quaternion.Euler(angle2);
            Instantiate(bullet, spawn1.position, rotation1);
            Instantiate(bullet, spawn2.position, rotation2);
            Instantiate(bullet, spawn3.position, transform.rotation);
            bulletsShots++;
            if (bulletsShots >= bulletShotsBeforeReload) {
                bulletNextReload = Time.time + bulletReloadTime;
                bulletsReloading = true;
            }
        }

        if (Input.GetButton("Fire2") && Time.time > nextRocketFire && catsAvailable)
        {
            nextRocketFire = Time.time + rocketFireRate;
            GameObject r = (GameObject)Instantiate(rocket, transform.position, transform.rotation);
            Vector2 trg = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The new rocket gets its world-space target by SendMessage right after it is created;
            // the Vector2 conversion drops the z value.
            r.SendMessage("Move", trg);
        }

        if (Input.GetButtonDown("Jump") && catsAvailable && Time.time > nextCatsFire) {
            catsAvailable = false;
            StartCoroutine(Cats());
        }
    }

    protected void checkDamaged()
    {
        // Only the temporary tint from DoDamage's upper-health branch is cleared here,
        // colouredTime seconds after the hit.
        if (damaged && damagedTime + colouredTime < Time.time)
        {
            GetComponent<SpriteRenderer>().color = Color.white;
            damaged = false;
        }
    }

    private void CheckCatsImage() {
        image.enabled = false;
        if (catsAvailable && Time.time > nextCatsFire) {
            image.enabled = true;
        }
    }

    private void MoveForward()
    {
        float ver = Input.GetAxis("Vertical");
        // With no forward input or a backward press, the ship still moves forward at minSpeed;
        // only positive input scales toward maxSpeed, e.g. input 0.5 with maxSpeed 5 gives 2.5
        // units per second.
        if (ver <= 0)
        {
            transform.Translate(0, minSpeed * Time.deltaTime, 0);
        }
        else
        {
            transform.Translate(0, ver * maxSpeed * Time.deltaTime, 0);
        }
    }

    private void TurnRightAndLeft()
    {
        if (Input.GetKey("d"))
        {
            transform.Rotate(-Vector3.forward * rotateSpeed * Time.deltaTime);
        }
        if (Input.GetKey("a"))
        {
            transform.Rotate(Vector3.forward * rotateSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Spawns catsNumber cats from random prefabs at the ship with a random z rotation, one every
    /// catsFrequency seconds, so 30 cats at 0.2 take about 6 seconds. The cooldown starts only
    /// after the last cat, when catsAvailable is restored.
    /// </summary>
    IEnumerator Cats()
    {
        for (int i = 0; i < catsNumber; i++)
        {
            int rand = UnityEngine.Random.Range(0, cats.Length);
            Vector3 rotation = new Vector3(0, 0, UnityEngine.Random.Range(0, 360));
            Instantiate(cats[rand], transform.position, UnityEngine.Quaternion.Euler(rotation));
            yield return new WaitForSeconds(catsFrequency);
        }

        nextCatsFire = Time.time + catsReloadTime;
        catsAvailable = true;
    }

    public void DoDamage(int damage)
    {
        // Damage taken after death is ignored.
        if (health <= 0) return;
        health -= damage;
        if (health <= lowHealth)
        {
            // Low-health tint is not reset by checkDamaged because damaged is cleared on this
            // branch.
            damaged = false;
            GetComponent<SpriteRenderer>().color = new Color32((byte)colorLowHealth.H, (byte)colorLowHealth.S, (byte)colorLowHealth.V, 255);
        }
        else
        {
            GetComponent<SpriteRenderer>().color = Color.HSVToRGB(colorDamage.H, colorDamage.S, colorDamage.V);
            damaged = true;
            damagedTime = Time.time;
        }
        // Disabling the component stops Update, which ends input and movement, but the Die
        // coroutine keeps running because disabling a behaviour does not stop its coroutines. It
        // reloads the active scene four seconds after the reported animation length.
        if (health <= 0)
        {
            GetComponent<SpriteRenderer>().color = Color.white;
            anim.SetTrigger("Die");
            StartCoroutine(Die(anim.GetCurrentAnimatorStateInfo(0).length));
            enabled = false;
        }
    }

    private IEnumerator Die(float time)
    {
        yield return new WaitForSeconds(time + 4);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
