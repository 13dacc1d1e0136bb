/*
 * Spins the object about Z at a random speed and direction chosen once.
 */
using UnityEngine;

public class Planet : MonoBehaviour {
	//RANDOM ROTATION
	private int rotateSpeed;
	private int direction=1;
	void Start(){
		// Integer overload excludes 10, giving 1 to 9 degrees per second.
		rotateSpeed = Random.Range (1, 10);
		if (Random.value >= 0.5) {
			direction = -1;
		}
	}
	void Update () {	
		transform.Rotate (Vector3.forward * direction * rotateSpeed * Time.deltaTime);
	}


	public void DoDamage(int damage){

	}
}
