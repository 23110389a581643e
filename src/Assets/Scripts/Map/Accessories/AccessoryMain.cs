/*
 * Highlights an accessory's renderer while it is in skill range. After a delay the material turns
 * the high color, then pulses down to the low color and back in an endless cycle until
 * ResetMaterial stops it and restores white. One field, strobeColorCoroutine, points to whichever
 * stage is current: the delayed starter puts the strobe loop in its place, so ResetMaterial stops
 * the right one. While isInMoveRange is set, SetInSkillRange only records the flag and starts
 * nothing.
 */
using UnityEngine;
using System.Collections;

public class AccessoryMain : MonoBehaviour {

    public Renderer thisRenderer;

    protected IEnumerator strobeColorCoroutine;
    protected bool isInMoveRange;
    protected bool isInSkillRange;

    /// <summary>
    /// Passing false still starts the delayed coroutine, which after the delay finds the flag false
    /// and only resets the material, so switching off is deferred by the same delay.
    /// </summary>
    public void SetInSkillRange(bool inSkillRange, float delay, Color lowColor, Color highColor) {
        if (thisRenderer == null) {
            return;
        }

        isInSkillRange = inSkillRange;

        if (!isInMoveRange) {

            // Clears any pending or running strobe and restores white first, so repeated calls do
            // not stack color-writing coroutines.
            if (strobeColorCoroutine != null) {
                ResetMaterial();
            }
            
            strobeColorCoroutine = AnimateInSkillRange(delay, lowColor, highColor);
            StartCoroutine(strobeColorCoroutine);
        }
    }

    IEnumerator AnimateInSkillRange(float delay, Color lowColor, Color highColor) {
        yield return new WaitForSeconds(delay);
        
        if (isInSkillRange) {
            ResetMaterial();

            thisRenderer.material.color = highColor;
                
            // Swapping the field means a later ResetMaterial stops the strobe loop rather than
            // this starter, which ends here.
            strobeColorCoroutine = StrobeColor(lowColor, highColor);
            StartCoroutine(strobeColorCoroutine);
        } else {
            ResetMaterial();
        }
    }
    
    /// <summary>
    /// Runs forever, one step per frame, through three phases timed from currentStrobeStartTime:
    /// 0.7 s fading high to low, 0.1 s holding, and 0.5 s fading back up, which is 1.3 s per cycle.
    /// Alpha is kept from the current color.
    /// </summary>
    IEnumerator StrobeColor(Color lowColor, Color highColor) {

        float currentStrobeStartTime = Time.time;

        float downTime = 0.7f;
        float pauseTime = 0.1f;
        float upTime = 0.5f;

        int strobeState = 0;

        while (true) {
            
            if (strobeState == 0) { //down-strike
                // Mathf.Lerp clamps t to 0..1, so a frame that overshoots the phase end holds the
                // end color instead of passing it.
                thisRenderer.material.color = new Color(
                    Mathf.Lerp(highColor.r, lowColor.r, (Time.time - currentStrobeStartTime) / downTime),
                    Mathf.Lerp(highColor.g, lowColor.g, (Time.time - currentStrobeStartTime) / downTime),
                    Mathf.Lerp(highColor.b, lowColor.b, (Time.time - currentStrobeStartTime) / downTime), thisRenderer.material.color.a);

                if (Time.time > currentStrobeStartTime + downTime) {
                    strobeState++;
                }
                
            } else if (strobeState == 1) { //pause
            
                if (Time.time > currentStrobeStartTime + downTime + pauseTime) {
                    strobeState++;
                }
                
            } else { //up-strike
                thisRenderer.material.color = new Color(
                    Mathf.Lerp(lowColor.r, highColor.r, (Time.time - (currentStrobeStartTime + downTime + pauseTime)) / upTime),
                    Mathf.Lerp(lowColor.g, highColor.g, (Time.time - (currentStrobeStartTime + downTime + pauseTime)) / upTime),
                    Mathf.Lerp(lowColor.b, highColor.b, (Time.time - (currentStrobeStartTime + downTime + pauseTime)) / upTime), thisRenderer.material.color.a);

                if (Time.time > currentStrobeStartTime + downTime + pauseTime + upTime) {
                    strobeState = 0;
                    // Advancing by exactly 1.3 s instead of resetting to Time.time stops the cycle
                    // from drifting by each frame's overshoot; a start of 10.0 becomes 11.3 even
                    // if this frame lands at 11.32.
                    currentStrobeStartTime += downTime + pauseTime + upTime;
                }
            }

            yield return null;
        }
    }

    public void ResetMaterial() {

        if (strobeColorCoroutine != null) {
            StopCoroutine(strobeColorCoroutine);
        }

        strobeColorCoroutine = null;
        
        if (thisRenderer != null) {
            // White counts as the unhighlighted color; reading material gives this renderer its
            // own material instance.
            thisRenderer.material.color = new Color(1f, 1f, 1f, 1f);    
        }
    }
}
