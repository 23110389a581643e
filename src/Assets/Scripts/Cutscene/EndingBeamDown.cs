/*
 * Plays a one-shot beam. The sprite slides back up into place while its Y scale goes to -16, then
 * its Y scale collapses to zero and the sprite is hidden. The object is destroyed after three
 * seconds.
 */
using UnityEngine;

public class EndingBeamDown : MonoBehaviour {

    public SpriteRenderer spriteRenderer;

    void Start() {
        float ySquish = -16f;
        // -16 × 1.8 = -28.8, so the sprite is first dropped 28.8 units, and the translate below
        // returns it to where it began.
        float distanceDown = ySquish * 1.8f;

        spriteRenderer.gameObject.transform.localPosition += new Vector3(0f, distanceDown, 0f);

        Vector3 startPosition = spriteRenderer.gameObject.transform.localPosition;

        StartCoroutine(AnimCoroutines.TranslateLocal(spriteRenderer.gameObject.transform, startPosition - new Vector3(0f, distanceDown, 0f), 0.5f));

        StartCoroutine(AnimCoroutines.Scale(spriteRenderer.gameObject.transform, new Vector3(1f, ySquish, 1f), 0.5f, () => {
            StartCoroutine(AnimCoroutines.Scale(spriteRenderer.gameObject.transform, new Vector3(1f, 0f, 1f), 0.5f, () => {
                spriteRenderer.enabled = false;
            }));

        }));

        Destroy(gameObject, 3f);
    }
}
