/*
 * Bobs the object forever. It eases up by deltaY in world space, then eases down by deltaY from
 * wherever the rise ended, each leg taking speed seconds.
 */
using UnityEngine;

public class BobImage : MonoBehaviour {
	public float deltaY = 1f;
	public float speed = 1f;

	// Use this for initialization
	void Start () {
		AnimateBob();
	}

	void AnimateBob() {		
		// The target is recomputed from the live position on every cycle. Because each leg snaps
		// to its end, the object returns to its starting height each time.
		Vector3 newPosition = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + deltaY, gameObject.transform.position.z);
		StartCoroutine(AnimCoroutines.TranslateSmooth(gameObject.transform, newPosition, speed, delegate {
			newPosition = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - deltaY, gameObject.transform.position.z);
			StartCoroutine(AnimCoroutines.TranslateSmooth(gameObject.transform, newPosition, speed, delegate {
				AnimateBob();
			}));
		}));
	}
}
