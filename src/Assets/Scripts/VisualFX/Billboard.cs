/*
 * Turns the object once, at start, to face along the main camera's forward direction. It does not
 * follow later camera moves.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Vector3 directionToCamera = Camera.main.transform.forward;
		transform.rotation = Quaternion.LookRotation(directionToCamera);
	}
}
