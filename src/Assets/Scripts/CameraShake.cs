/*
 * Shakes the object with a sine offset whose amplitude falls linearly to zero over the duration,
 * then removes it. Only the change is applied each frame, so other movement of the same transform
 * is kept. A new Shake replaces the running one. The old offset stays in place until the new one's
 * first SetOffset replaces it.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour {

	private Vector3 offset;
	private Coroutine shaking;

	public void Shake (float duration, float speed, float magnitude) {
		if (shaking != null) StopCoroutine (shaking);
		shaking = StartCoroutine (ShakeFor (duration, speed, magnitude));
	}

	private IEnumerator ShakeFor (float duration, float speed, float magnitude) {
		for (float t = 0; t < duration; t += Time.deltaTime) {
			// With magnitude 5, amplitude starts at 0.1 and is 0.05 halfway through.
			float amount = magnitude * 0.02f * (1 - t / duration);
			SetOffset (new Vector3 (Mathf.Sin (t * speed), Mathf.Sin (t * speed * 1.7f), 0) * amount);
			yield return null;
		}
		SetOffset (Vector3.zero);
	}

	// relative, so CameraMain's moves during a shake are kept
	private void SetOffset (Vector3 newOffset) {
		transform.position += newOffset - offset;
		offset = newOffset;
	}
}
