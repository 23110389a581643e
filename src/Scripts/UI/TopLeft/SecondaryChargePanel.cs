/*
 * Shows a secondary skill charge of zero to two as a number plus bubbles whose animation depends
 * on the level. Zero fades the bubbles out. One fades them and then pulses them in and out every
 * 1.5 s. Two makes them opaque, plays a sound and runs a staggered saturation sweep every three
 * seconds. Each change stops the panel's own looping coroutine first, so at most one loop runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SecondaryChargePanel : MonoBehaviour
{
  public Text ChargeText;
  public AudioSource audioSource;

  public Image[] ChargeBubbles;

  private int maxCharge = 2;

  private int currentCharge = 0;

  private IEnumerator StrobeCharging()
  {
    for (int bubbleNum = 0; bubbleNum < ChargeBubbles.Length; bubbleNum++)
    {
      Image bubble = ChargeBubbles[bubbleNum];
      StrobeBubbleCharging(bubble);
    }
    yield return new WaitForSeconds(1.5f);
    StartCoroutine(StrobeCharging());
  }

  private void StrobeBubbleCharging(Image bubble)
  {
    bubble.StartCoroutine(AnimCoroutines.Alpha(bubble, 1, 0.7f, () =>
    {
      bubble.StartCoroutine(AnimCoroutines.Alpha(bubble, 0, 0.7f));
    }));
  }

  private IEnumerator StrobeFull()
  {
    audioSource.Play();
    for (int bubbleNum = 0; bubbleNum < ChargeBubbles.Length; bubbleNum++)
    {
      Image bubble = ChargeBubbles[bubbleNum];

      StrobeBubbleFull(bubble, bubbleNum);
    }
    yield return new WaitForSeconds(3.0f);
    StartCoroutine(StrobeFull());
  }

  private void StrobeBubbleFull(Image bubble, int delay)
  {
    float startSaturation = bubble.color.r;
    // This stagger is 0.2*index with no base, so the first bubble starts at once.
    bubble.StartCoroutine(AnimCoroutines.Saturation(bubble, startSaturation, 0.2f * delay, () =>
    {
      bubble.StartCoroutine(AnimCoroutines.Saturation(bubble, 1, 0.5f, () =>
      {
        bubble.StartCoroutine(AnimCoroutines.Saturation(bubble, 1, 0.1f, () =>
        {
          bubble.StartCoroutine(AnimCoroutines.Saturation(bubble, startSaturation, 0.5f));
        }));
      }));
    }));
  }

  public void SetCharge(int charge)
  {
    charge = Mathf.Min(charge, maxCharge);
    // The text is set before the early return, so it always shows the clamped value.
    ChargeText.text = charge + "";

    if (currentCharge == charge)
      return;

    // Negative values also take this branch.
    if (charge <= 0.0f)
    {
      // This stops only coroutines started on this panel, meaning the strobe loops; fades already
      // running on the bubbles keep going.
      StopAllCoroutines();
      foreach (Image bubble in ChargeBubbles)
      {
        bubble.StartCoroutine(AnimCoroutines.Alpha(bubble, 0, 0.3f));
      }
    }
    else if (charge == 1)
    {
      StopAllCoroutines();
      foreach (Image bubble in ChargeBubbles)
      {
        bubble.StartCoroutine(AnimCoroutines.Alpha(bubble, 0, 0.3f));
      }
      StartCoroutine(StrobeCharging());
    }
    else
    {
      StopAllCoroutines();
      foreach (Image bubble in ChargeBubbles)
      {
        // Only this branch stops the bubbles' own coroutines, so a pending fade-out from the
        // charging pulse cannot undo the fade to full.
        bubble.StopAllCoroutines();
        bubble.StartCoroutine(AnimCoroutines.Alpha(bubble, 1, 0.3f));
      }
      StartCoroutine(StrobeFull());
    }

    currentCharge = charge;
  }
}
