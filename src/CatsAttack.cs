using UnityEngine;

/// <summary>
/// Empty component; it does nothing on its own.
/// </summary>
public class CatsAttack : MonoBehaviour {

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
