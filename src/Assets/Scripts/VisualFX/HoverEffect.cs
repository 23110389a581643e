/*
 * Moves the object up and down in world y at a speed picked once at random between speedMin and
 * speedMax. Direction flips after y passes peak or drops below valley. Stop pins the object at
 * valley until Resume restarts it moving upward.
 */
using UnityEngine;

public class HoverEffect : MonoBehaviour {

	public float peak = 3f;
	public float valley = 1f;
	public float speedMin = 0.1f;
	public float speedMax = 1.0f;
	private bool goingUp = true;
	private float speed = 0.1f;
	private bool isHovering = true;

	void Start () {
		speed = Random.Range(speedMin, speedMax);
	}
	
	void FixedUpdate () {
		if (!isHovering) return;

		if (goingUp) {
			// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the motion is
			// frame-rate independent.
			transform.position += new Vector3(0, speed * Time.deltaTime, 0f);
			if (transform.position.y > peak) {
				goingUp = false;
			}
		} else {
			transform.position -= new Vector3(0, speed * Time.deltaTime, 0f);
			if (transform.position.y < valley) {
				goingUp = true;
			}
		}
	}

	public void Resume() {
		goingUp = true;
		isHovering = true;
	}

	public void Stop() {
		isHovering = false;
		// Snaps y to valley and resets the direction so that a later Resume always begins by
		// rising.
		transform.position = new Vector3(transform.position.x, valley, transform.position.z);
		goingUp = true;
	}

	public bool IsHovering() {
		return isHovering;
	}
}
