/*
 * Repeats a sprite blink forever by chaining fades. First it fades to maxAlpha over delay seconds,
 * which acts as a hold when already there. Then it fades to minAlpha and back, each over speed
 * seconds, and starts again.
 */
using UnityEngine;

public class Blink : MonoBehaviour {

	public SpriteRenderer sprite;
	public float minAlpha;
	public float maxAlpha = 1f;
	public float speed = 1f;
	public float delay = 3f;

	// Use this for initialization
	void Start () {
		// Each cycle's last callback starts a fresh coroutine, so the repetition does not deepen
		// the call stack.
		AnimateBlink();
	}

	void AnimateBlink() {		
		StartCoroutine(AnimCoroutines.Alpha(sprite, maxAlpha, delay, delegate {
			StartCoroutine(AnimCoroutines.Alpha(sprite, minAlpha, speed, delegate {
				StartCoroutine(AnimCoroutines.Alpha(sprite, maxAlpha, speed, delegate {
					AnimateBlink();
				}));
			}));
		}));
	}
}
