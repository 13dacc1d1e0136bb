/*
 * Runs an intro: after timeToStart seconds it pushes the object along its up axis, and after
 * timeToChangeLevel more seconds it shows the controls object. From then on, any key or button
 * press loads the named scene, and the controlsActive flag keeps earlier presses from doing so.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroScript : MonoBehaviour {

    public float timeToStart = 2;
    public float speed = 3;
    public float timeToChangeLevel = 8;
    private float timeStart;
    public GameObject controls;
    private bool controlsActive;

    // Use this for initialization
    void Start () {
        StartCoroutine (startPyramide());
	}
	
	// Update is called once per frame
	void Update () {
		if (controlsActive && Input.anyKeyDown) {
            SceneManager.LoadScene("TestZallelio");
        }
	}

    IEnumerator startPyramide()
    {
        yield return new WaitForSeconds(timeToStart);
        GetComponent<Rigidbody2D>().AddForce(transform.up * speed*50);
        yield return new WaitForSeconds(timeToChangeLevel);
        controls.SetActive(true);
        controlsActive = true;
    }
}
