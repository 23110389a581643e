/*
 * Moves the object forever between two world positions, eased or linear, taking speed seconds per
 * leg. The first leg goes to deltaPosition, read as an absolute position. The second goes to dp,
 * which is chosen at the start of each cycle.
 */
using UnityEngine;

public class Oscillate : MonoBehaviour {

	public Vector3 deltaPosition;
	public float speed;
	public bool mirror;
	public bool smooth = true;

	// Use this for initialization
	void Start () {
		AnimateOscillate();
	}

	void AnimateOscillate() {		
		// With mirror set, dp is the negated deltaPosition. Example: (0, 2, 0) swings to (0, -2,
		// 0). Otherwise dp is the position held when this cycle began.
		Vector3 dp = mirror ? -deltaPosition : transform.position;
		if (smooth) {
			StartCoroutine(AnimCoroutines.TranslateSmooth(transform, deltaPosition, speed, delegate {
				StartCoroutine(AnimCoroutines.TranslateSmooth(transform, dp, speed, delegate {
					AnimateOscillate();
				}));
			}));
		} else {
			StartCoroutine(AnimCoroutines.Translate(transform, deltaPosition, speed, delegate {
				StartCoroutine(AnimCoroutines.Translate(transform, dp, speed, delegate {
					AnimateOscillate();
				}));
			}));
		}
	}
}
