/*
 * Animates a beam rising away: Start lifts the sprite by 3 and stretches its height to 16. It then
 * slides the sprite up a further 28.8 (16 × 1.8) while collapsing the height to zero and hiding
 * the renderer.
 */
using UnityEngine;

public class BeamUp : MonoBehaviour {

	public SpriteRenderer spriteRenderer;

	void Start () {
		float height = 16f;
		float heightTranslationDiff = (height)*1.8f;

		spriteRenderer.gameObject.transform.localPosition += new Vector3(0, 3f, 0);

		Vector3 origPos = spriteRenderer.gameObject.transform.localPosition;

		StartCoroutine(AnimCoroutines.Scale(spriteRenderer.gameObject.transform, new Vector3(1, height, 1), 0.5f, delegate {
			StartCoroutine(AnimCoroutines.TranslateLocal(spriteRenderer.gameObject.transform, origPos + new Vector3(0, heightTranslationDiff, 0), 0.5f));
			StartCoroutine(AnimCoroutines.Scale(spriteRenderer.gameObject.transform, new Vector3(1, 0, 1), 0.5f, delegate {
				spriteRenderer.enabled = false;
			}));
		}));

		Destroy(gameObject, 3f);
	}
}
