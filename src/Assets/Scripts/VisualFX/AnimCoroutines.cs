/*
 * Static coroutine factories that move a Transform, or change a UI graphic, sprite, canvas group
 * or material, toward a target over animationTime seconds. Each one reads its start value and
 * Time.time when first advanced, which is when StartCoroutine runs it, not when the method is
 * called. Every frame it interpolates by elapsed / animationTime. Once that passes animationTime
 * it snaps exactly to the target. Overloads taking a System.Action call it after the snap, and the
 * effect scripts use this to chain steps into loops.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AnimCoroutines : MonoBehaviour {

	#region Translate
	/// <summary>
	/// Linear world-space move. Example: with animationTime 2 and 0.5 s elapsed, t = 0.25, so the
	/// element is a quarter of the way along.
	/// </summary>
	public static IEnumerator Translate(Transform element, Vector3 endPosition, float animationTime) {
		float startTime = Time.time;
		Vector3 startPosition = element.position;

		// Time.time is scaled game time, so Time.timeScale speeds or slows every animation here.
		// At a timeScale of 0 the loop never finishes.
		while (Time.time - startTime <= animationTime) {
			element.position = Vector3.Lerp(startPosition, endPosition, (Time.time - startTime) / animationTime);
			yield return null;
		}
		// The final in-loop frame usually has t a little below 1, so this assignment lands exactly
		// on the target.
		element.position = endPosition;
	}

	/// <summary>
	/// Same as Translate, but on localPosition, so endPosition is relative to the parent.
	/// </summary>
	public static IEnumerator TranslateLocal(Transform element, Vector3 endPosition, float animationTime) {
		float startTime = Time.time;
		Vector3 startPosition = element.localPosition;

		while (Time.time - startTime <= animationTime) {
			element.localPosition = Vector3.Lerp(startPosition, endPosition, (Time.time - startTime) / animationTime);
			yield return null;
		}
		element.localPosition = endPosition;
	}

	/// <summary>
	/// completion is called without a null check, so passing null throws once the move has
	/// finished.
	/// </summary>
	public static IEnumerator Translate(Transform element, Vector3 endPosition, float animationTime, System.Action completion) {
		float startTime = Time.time;
		Vector3 startPosition = element.position;

		while (Time.time - startTime <= animationTime) {
			element.position = Vector3.Lerp(startPosition, endPosition, (Time.time - startTime) / animationTime);
			yield return null;
		}
		element.position = endPosition;

		completion();
	}

	/// <summary>
	/// SmoothStep is applied twice, which flattens both ends more than a single pass. Example: t =
	/// 0.25 gives 0.156 after one pass and about 0.066 after two, while t = 0.5 stays 0.5.
	/// </summary>
	public static IEnumerator TranslateSmooth(Transform element, Vector3 endPosition, float animationTime) {
		float startTime = Time.time;
		Vector3 startPosition = element.position;

		while (Time.time - startTime <= animationTime) {
			element.position = Vector3.Lerp(startPosition, endPosition, Mathf.SmoothStep(0f, 1f, Mathf.SmoothStep(0f, 1f, (Time.time - startTime) / animationTime)));
			yield return null;
		}
		element.position = endPosition;
	}

	/// <summary>
	/// This chaining form drives the loops in BobImage and Oscillate.
	/// </summary>
	public static IEnumerator TranslateSmooth(Transform element, Vector3 endPosition, float animationTime, System.Action completion) {
		float startTime = Time.time;
		Vector3 startPosition = element.position;

		while (Time.time - startTime <= animationTime) {
			element.position = Vector3.Lerp(startPosition, endPosition, Mathf.SmoothStep(0f, 1f, Mathf.SmoothStep(0f, 1f, (Time.time - startTime) / animationTime)));
			yield return null;
		}
		element.position = endPosition;

		completion();
	}
	#endregion

	#region Rotate
	/// <summary>
	/// Adds dRotation to the current rotation instead of moving to a target. The amount is split
	/// into per-frame pieces sized by Time.deltaTime / animationTime.
	/// </summary>
	public static IEnumerator Rotate(Transform element, Vector3 dRotation, float animationTime) {
		float startTime = Time.time;
		Vector3 totalRotation = new Vector3(0f, 0f, 0f);

		while (Time.time - startTime <= animationTime) {
			Vector3 dr = dRotation * (Time.deltaTime / animationTime);
			element.Rotate(dr);
			// Keeps a running total so the last step can correct any drift, because frame lengths
			// rarely sum to exactly animationTime.
			totalRotation += dr;
			yield return null;
		}
		// Applies the remainder, which may be negative. Example: dRotation (0, 90, 0) over 1 s
		// with frames summing to 1.02 s turns 91.8 degrees in the loop, so this step turns back
		// 1.8.
		element.Rotate(dRotation - totalRotation);
	}
	#endregion

	#region Scale
	/// <summary>
	/// Linear change of localScale from its current value to endScale.
	/// </summary>
	public static IEnumerator Scale(Transform element, Vector3 endScale, float animationTime) {
		float startTime = Time.time;
		Vector3 startScale = element.localScale;

		while (Time.time - startTime <= animationTime) {
			element.localScale = Vector3.Lerp(startScale, endScale, (Time.time - startTime) / animationTime);
			yield return null;
		}
		element.localScale = endScale;
	}

	/// <summary>
	/// BounceScale uses this completion form to start its return leg.
	/// </summary>
	public static IEnumerator Scale(Transform element, Vector3 endScale, float animationTime, System.Action completion) {
		float startTime = Time.time;
		Vector3 startScale = element.localScale;

		while (Time.time - startTime <= animationTime) {
			element.localScale = Vector3.Lerp(startScale, endScale, (Time.time - startTime) / animationTime);
			yield return null;
		}
		element.localScale = endScale;

		completion();
	}

	/// <summary>
	/// Scale with the same double SmoothStep easing as TranslateSmooth.
	/// </summary>
	public static IEnumerator ScaleSmooth(Transform element, Vector3 endScale, float animationTime) {
		float startTime = Time.time;
		Vector3 startScale = element.localScale;

		while (Time.time - startTime <= animationTime) {
			element.localScale = Vector3.Lerp(startScale, endScale, Mathf.SmoothStep(0f, 1f, Mathf.SmoothStep(0f, 1f, (Time.time - startTime) / animationTime)));
			yield return null;
		}
		element.localScale = endScale;
	}

	public static IEnumerator ScaleSmooth(Transform element, Vector3 endScale, float animationTime, System.Action completion) {
		float startTime = Time.time;
		Vector3 startScale = element.localScale;

		while (Time.time - startTime <= animationTime) {
			element.localScale = Vector3.Lerp(startScale, endScale, Mathf.SmoothStep(0f, 1f, Mathf.SmoothStep(0f, 1f, (Time.time - startTime) / animationTime)));
			yield return null;
		}
		element.localScale = endScale;

		completion();
	}

	/// <summary>
	/// Scales x and y up to bounceScale over half of animationTime, then back to (1, 1, 1) over the
	/// other half. Both legs run on coroutiner.
	/// </summary>
	public static IEnumerator BounceScale(MonoBehaviour coroutiner, Transform element, float bounceScale, float animationTime) {
		System.Action scaleBack = delegate {
			coroutiner.StartCoroutine(Scale(element, new Vector3(1f, 1f, 1f), animationTime / 2f));
		};

		// z keeps its current value on the way out, but the return leg sets it to 1.
		coroutiner.StartCoroutine(Scale(element, new Vector3(bounceScale, bounceScale, element.localScale.z), animationTime / 2f, scaleBack));
		// Yields once and ends, so a caller waiting on this coroutine does not wait for the bounce
		// itself.
		yield return null;
	}
	#endregion

	#region Alpha
	/// <summary>
	/// Only alpha changes. r, g and b are read again from element.color each frame, so colour
	/// changes made elsewhere during the fade are kept.
	/// </summary>
	public static IEnumerator Alpha(Image element, float endAlpha, float animationTime) {
		float startTime = Time.time;
		float startAlpha = element.color.a;

		while (Time.time - startTime <= animationTime) {
			element.color = new Color(element.color.r, element.color.g, element.color.b, Mathf.Lerp(startAlpha, endAlpha, (Time.time - startTime) / animationTime));
			yield return null;
		}
		element.color = new Color(element.color.r, element.color.g, element.color.b, endAlpha);
	}

	public static IEnumerator Alpha(Image element, float endAlpha, float animationTime, System.Action completion) {
		float startTime = Time.time;
		float startAlpha = element.color.a;

		while (Time.time - startTime <= animationTime) {
			element.color = new Color(element.color.r, element.color.g, element.color.b, Mathf.Lerp(startAlpha, endAlpha, (Time.time - startTime) / animationTime));
			yield return null;
		}
		element.color = new Color(element.color.r, element.color.g, element.color.b, endAlpha);

		completion();
	}

	/// <summary>
	/// Same linear fade as the Image version, for a Text component's colour.
	/// </summary>
	public static IEnumerator Alpha(Text element, float endAlpha, float animationTime) {
		float startTime = Time.time;
		float startAlpha = element.color.a;

		while (Time.time - startTime <= animationTime) {
			element.color = new Color(element.color.r, element.color.g, element.color.b, Mathf.Lerp(startAlpha, endAlpha, (Time.time - startTime) / animationTime));
			yield return null;
		}
		element.color = new Color(element.color.r, element.color.g, element.color.b, endAlpha);
	}

	public static IEnumerator Alpha(Text element, float endAlpha, float animationTime, System.Action completion) {
		float startTime = Time.time;
		float startAlpha = element.color.a;

		while (Time.time - startTime <= animationTime) {
			element.color = new Color(element.color.r, element.color.g, element.color.b, Mathf.Lerp(startAlpha, endAlpha, (Time.time - startTime) / animationTime));
			yield return null;
		}
		element.color = new Color(element.color.r, element.color.g, element.color.b, endAlpha);

		completion();
	}

	/// <summary>
	/// Same linear fade for a SpriteRenderer. Blink chains this form.
	/// </summary>
	public static IEnumerator Alpha(SpriteRenderer element, float endAlpha, float animationTime) {
		float startTime = Time.time;
		float startAlpha = element.color.a;

		while (Time.time - startTime <= animationTime) {
			element.color = new Color(element.color.r, element.color.g, element.color.b, Mathf.Lerp(startAlpha, endAlpha, (Time.time - startTime) / animationTime));
			yield return null;
		}
		element.color = new Color(element.color.r, element.color.g, element.color.b, endAlpha);
	}

	public static IEnumerator Alpha(SpriteRenderer element, float endAlpha, float animationTime, System.Action completion) {
		float startTime = Time.time;
		float startAlpha = element.color.a;

		while (Time.time - startTime <= animationTime) {
			element.color = new Color(element.color.r, element.color.g, element.color.b, Mathf.Lerp(startAlpha, endAlpha, (Time.time - startTime) / animationTime));
			yield return null;
		}
		element.color = new Color(element.color.r, element.color.g, element.color.b, endAlpha);

		completion();
	}

	/// <summary>
	/// Fades CanvasGroup.alpha, which Unity applies to all graphics under the group.
	/// </summary>
	public static IEnumerator Alpha(CanvasGroup element, float endAlpha, float animationTime) {
		float startTime = Time.time;
		float startAlpha = element.alpha;

		while (Time.time - startTime <= animationTime) {
			element.alpha = Mathf.Lerp(startAlpha, endAlpha, (Time.time - startTime) / animationTime);
			yield return null;
		}
		element.alpha = endAlpha;
	}

	public static IEnumerator Alpha(CanvasGroup element, float endAlpha, float animationTime, System.Action completion) {
		float startTime = Time.time;
		float startAlpha = element.alpha;

		while (Time.time - startTime <= animationTime) {
			element.alpha = Mathf.Lerp(startAlpha, endAlpha, (Time.time - startTime) / animationTime);
			yield return null;
		}
		element.alpha = endAlpha;

		completion();
	}

	/// <summary>
	/// Uses a single SmoothStep pass, unlike the double pass in TranslateSmooth and ScaleSmooth.
	/// Example: t = 0.25 gives an eased fraction of 0.156.
	/// </summary>
	public static IEnumerator AlphaSmooth(Image element, float endAlpha, float animationTime) {
		float startTime = Time.time;
		float startAlpha = element.color.a;

		while (Time.time - startTime <= animationTime) {
			element.color = new Color(element.color.r, element.color.g, element.color.b, Mathf.Lerp(startAlpha, endAlpha, Mathf.SmoothStep(0f, 1f, (Time.time - startTime) / animationTime)));
			yield return null;
		}
		element.color = new Color(element.color.r, element.color.g, element.color.b, endAlpha);
	}

	/// <summary>
	/// BlinkImage chains this form for its fade down and fade up.
	/// </summary>
	public static IEnumerator AlphaSmooth(Image element, float endAlpha, float animationTime, System.Action completion) {
		float startTime = Time.time;
		float startAlpha = element.color.a;

		while (Time.time - startTime <= animationTime) {
			element.color = new Color(element.color.r, element.color.g, element.color.b, Mathf.Lerp(startAlpha, endAlpha, 
				Mathf.SmoothStep(0f, 1f, (Time.time - startTime) / animationTime)));
			yield return null;
		}
		element.color = new Color(element.color.r, element.color.g, element.color.b, endAlpha);
		completion();
	}
	#endregion

	#region Saturation
	/// <summary>
	/// The start value comes from the red channel alone, and one value is written to r, g and b
	/// alike. A coloured tint therefore turns grey on the first frame: starting from (1, 0.5, 0.2)
	/// it becomes (1, 1, 1). Alpha is kept.
	/// </summary>
	public static IEnumerator Saturation(Image element, float endSaturation, float animationTime) {
		float startTime = Time.time;
		float startSaturation = element.color.r;

		while (Time.time - startTime <= animationTime) {
			float saturation = Mathf.Lerp(startSaturation, endSaturation, (Time.time - startTime) / animationTime);
			element.color = new Color(saturation, saturation, saturation, element.color.a);
			yield return null;
		}
		element.color = new Color(endSaturation, endSaturation, endSaturation, element.color.a);
	}

	public static IEnumerator Saturation(Image element, float endSaturation, float animationTime, System.Action completion) {
		float startTime = Time.time;
		float startSaturation = element.color.r;

		while (Time.time - startTime <= animationTime) {
			float saturation = Mathf.Lerp(startSaturation, endSaturation, (Time.time - startTime) / animationTime);
			element.color = new Color(saturation, saturation, saturation, element.color.a);
			yield return null;
		}
		element.color = new Color(endSaturation, endSaturation, endSaturation, element.color.a);

		completion();
	}
	#endregion

	#region Color
	/// <summary>
	/// Lerps r, g and b together toward endColor. The alpha of endColor is ignored and the
	/// element's current alpha is kept.
	/// </summary>
	public static IEnumerator Color(Image element, UnityEngine.Color endColor, float animationTime) {
		float startTime = Time.time;
		UnityEngine.Color startColor = element.color;

		while (Time.time - startTime <= animationTime) {
			float r = Mathf.Lerp(startColor.r, endColor.r, (Time.time - startTime) / animationTime);
			float g = Mathf.Lerp(startColor.g, endColor.g, (Time.time - startTime) / animationTime);
			float b = Mathf.Lerp(startColor.b, endColor.b, (Time.time - startTime) / animationTime);
			element.color = new Color(r, g, b, element.color.a);
			yield return null;
		}
		element.color = new Color(endColor.r, endColor.g, endColor.b, element.color.a);
	}

	public static IEnumerator Color(Image element, UnityEngine.Color endColor, float animationTime, System.Action completion) {
		float startTime = Time.time;
		UnityEngine.Color startColor = element.color;

		while (Time.time - startTime <= animationTime) {
			float r = Mathf.Lerp(startColor.r, endColor.r, (Time.time - startTime) / animationTime);
			float g = Mathf.Lerp(startColor.g, endColor.g, (Time.time - startTime) / animationTime);
			float b = Mathf.Lerp(startColor.b, endColor.b, (Time.time - startTime) / animationTime);
			element.color = new Color(r, g, b, element.color.a);
			yield return null;
		}
		element.color = new Color(endColor.r, endColor.g, endColor.b, element.color.a);

		completion();
	}

	/// <summary>
	/// Same as the Image version, applied to Material.color.
	/// </summary>
	public static IEnumerator Color(Material element, UnityEngine.Color endColor, float animationTime) {
		float startTime = Time.time;
		UnityEngine.Color startColor = element.color;

		while (Time.time - startTime <= animationTime) {
			float r = Mathf.Lerp(startColor.r, endColor.r, (Time.time - startTime) / animationTime);
			float g = Mathf.Lerp(startColor.g, endColor.g, (Time.time - startTime) / animationTime);
			float b = Mathf.Lerp(startColor.b, endColor.b, (Time.time - startTime) / animationTime);
			element.color = new Color(r, g, b, element.color.a);
			yield return null;
		}
		element.color = new Color(endColor.r, endColor.g, endColor.b, element.color.a);
	}

	public static IEnumerator Color(Material element, UnityEngine.Color endColor, float animationTime, System.Action completion) {
		float startTime = Time.time;
		UnityEngine.Color startColor = element.color;

		while (Time.time - startTime <= animationTime) {
			float r = Mathf.Lerp(startColor.r, endColor.r, (Time.time - startTime) / animationTime);
			float g = Mathf.Lerp(startColor.g, endColor.g, (Time.time - startTime) / animationTime);
			float b = Mathf.Lerp(startColor.b, endColor.b, (Time.time - startTime) / animationTime);
			element.color = new Color(r, g, b, element.color.a);
			yield return null;
		}
		element.color = new Color(endColor.r, endColor.g, endColor.b, element.color.a);

		completion();
	}
	#endregion

	/// <summary>
	/// Animates nothing. It waits animationTime seconds of scaled time and then calls completion,
	/// which makes it usable as a timed hold between chained steps.
	/// </summary>
	public static IEnumerator Pause(float animationTime, System.Action completion) {
		float startTime = Time.time;

		while (Time.time - startTime <= animationTime) {
			yield return null;
		}

		completion();
	}
}
