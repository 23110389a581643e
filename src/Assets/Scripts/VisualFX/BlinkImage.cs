/*
 * Repeats an eased image blink forever. It waits delay seconds, fades to minAlpha over speedDown
 * seconds, fades back to maxAlpha over speedUp seconds, and then starts the next cycle from its
 * own last callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlinkImage : MonoBehaviour {

	public Image image;
	public float minAlpha;
	public float maxAlpha = 1f;
	public float speedDown = 1f;
	public float speedUp = 1f;
	public float delay = 3f;

	// Use this for initialization
	void Start () {
		AnimateBlink();
	}

	void AnimateBlink() {		
		StartCoroutine(AnimCoroutines.Pause(delay, delegate {
			StartCoroutine(AnimCoroutines.AlphaSmooth(image, minAlpha, speedDown, delegate {
				StartCoroutine(AnimCoroutines.AlphaSmooth(image, maxAlpha, speedUp, delegate {
					AnimateBlink();
				}));
			}));
		}));
	}
}
