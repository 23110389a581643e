/*
 * Shows a tutorial step as up to four text lines. DisplayStep fades the current lines out, splits
 * the step string on '$', and fills the four lines in upper case. It then fades them in one at a
 * time, playing a sound for each non-empty line. HideText fades the lines out in turn and then
 * deactivates the panel; ShowText only reactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPanel : MonoBehaviour {

    public Text line1;
    public Text line2;
    public Text line3;
    public Text line4;

    private float FadeOutSpeed = 0.3f;
    private float FadeInSpeed = 0.5f;
    private float FadeInDelay = .8f;
    private float HideSpeed = 1f;

    public void ShowText ()
    {
        gameObject.SetActive (true);
    }

    public void DisplayStep (string step)
    {
        StartCoroutine (ChangeStep (step));
    }

    private System.Collections.IEnumerator ChangeStep (string step)
    {
        // All four fade-outs start together with values 0.3, 0.6, 0.9 and 1.2. Only the line4 fade
        // is awaited before the text is replaced.
        StartCoroutine (AnimCoroutines.Alpha (line1, 0, FadeOutSpeed));
        StartCoroutine (AnimCoroutines.Alpha (line2, 0, FadeOutSpeed * 2));
        StartCoroutine (AnimCoroutines.Alpha (line3, 0, FadeOutSpeed * 3));
        yield return StartCoroutine (AnimCoroutines.Alpha (line4, 0, FadeOutSpeed * 4));

        // "Move$Jump" gives line1 "MOVE" and line2 "JUMP" and clears line3 and line4; any pieces
        // after the fourth are dropped.
        string[] lines = step.Split ('$');
        line1.text = (lines.Length > 0 ? lines [0] : string.Empty).ToUpper ();
        line2.text = (lines.Length > 1 ? lines [1] : string.Empty).ToUpper ();
        line3.text = (lines.Length > 2 ? lines [2] : string.Empty).ToUpper ();
        line4.text = (lines.Length > 3 ? lines [3] : string.Empty).ToUpper ();

        // A blank line still fades in and waits its delay but plays no sound.
        if (lines.Length > 0 && lines [0].Length > 0) {
            SoundSystem.PlayTutorialLineSound ();
        }
        yield return StartCoroutine (AnimCoroutines.Alpha (line1, 1, FadeInSpeed));
        yield return new WaitForSeconds (FadeInDelay);
        if (lines.Length > 1 && lines [1].Length > 0) {
            SoundSystem.PlayTutorialLineSound ();
        }
        yield return StartCoroutine (AnimCoroutines.Alpha (line2, 1, FadeInSpeed));
        yield return new WaitForSeconds (FadeInDelay);
        if (lines.Length > 2 && lines [2].Length > 0) {
            SoundSystem.PlayTutorialLineSound ();
        }
        yield return StartCoroutine (AnimCoroutines.Alpha (line3, 1, FadeInSpeed));
        yield return new WaitForSeconds (FadeInDelay);
        if (lines.Length > 3 && lines [3].Length > 0) {
            SoundSystem.PlayTutorialLineSound ();
        }
        yield return StartCoroutine (AnimCoroutines.Alpha (line4, 1, FadeInSpeed));
        yield return new WaitForSeconds (FadeInDelay);
    }

    public void HideText ()
    {
        // Each fade starts only from the previous one's completion callback, and the panel is
        // deactivated after the fourth.
        StartCoroutine (AnimCoroutines.Alpha (line1, 0, HideSpeed, () => {
            StartCoroutine (AnimCoroutines.Alpha (line2, 0, HideSpeed, () => {
                StartCoroutine (AnimCoroutines.Alpha (line3, 0, HideSpeed, () => {
                    StartCoroutine (AnimCoroutines.Alpha (line4, 0, HideSpeed, () => {
                        gameObject.SetActive (false);
                    }));
                }));
            }));
        }));
    }
}
