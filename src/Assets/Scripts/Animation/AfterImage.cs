/*
 * Plays a two-stage ghost effect: Init scales the object, slides it up to one unit toward the
 * target while fading alpha to 0.8, then slides it back and fades it out before destroying it.
 */
using UnityEngine;

public class AfterImage : MonoBehaviour {

	public SpriteRenderer spriteRenderer;

	public void Init(Vector3 targetPosition, Vector3 afterImageScale) {
		transform.localScale = afterImageScale;

		Vector3 originalPosition = transform.position;

		targetPosition = Vector3.MoveTowards(transform.position, targetPosition, 1f);

		StartCoroutine(AnimCoroutines.Translate(transform, targetPosition, 0.25f));

		StartCoroutine(AnimCoroutines.Alpha(spriteRenderer, 0.8f, 0.25f, delegate {
			StartCoroutine(AnimCoroutines.Translate(transform, originalPosition, 1f));

			StartCoroutine(AnimCoroutines.Alpha(spriteRenderer, 0f, 1f, delegate {
				Destroy(gameObject);
			}));
		}));
	}
}
