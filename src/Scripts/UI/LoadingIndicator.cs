/*
 * Animates a row of bubble images as a loading spinner, advancing one step each time accumulated
 * frame time passes the delay. The current bubble index and fill direction live in
 * VolatileOptions, so they are shared with Loading, which zeroes them in Awake before this Start
 * runs its setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingIndicator : MonoBehaviour
{
  public Image[] bubbles;

  float dTime = 0;
  /// <summary>
  /// dTime must exceed this value before a step happens, then resets to zero, so at 60 fps a step
  /// lands roughly every six or seven frames.
  /// </summary>
  float delay = 0.1f;

  void Start()
  {
    InitSpinFilled();
  }

  private void InitFillIncrementally()
  {
    for (int i = 0; i < bubbles.Length; i++)
    {
      SetBubbleAlpha(bubbles[i], i < VolatileOptions.LoadingValue ? 1 : 0);
    }
  }

  private void InitSpinFilled()
  {
    // Hides only the bubble at the shared index and leaves the others at their authored alpha,
    // creating the single gap that SpinFilled moves along.
    SetBubbleAlpha(bubbles[VolatileOptions.LoadingValue], 0);
  }

  //Update is called once per frame
  void Update()
  {
    SpinFilled();
  }

  private void FillIncrementally()
  {
    dTime += Time.deltaTime;
    if (dTime > delay)
    {
      dTime = 0;

      SetBubbleAlpha(bubbles[VolatileOptions.LoadingValue], VolatileOptions.LoadingFilling ? 1 : 0);
      VolatileOptions.LoadingValue++;

      // Past the last bubble the index wraps to 0 and the direction flips, so one pass makes every
      // bubble opaque and the next pass clears them.
      if (VolatileOptions.LoadingValue >= bubbles.Length)
      {
        VolatileOptions.LoadingValue = 0;
        VolatileOptions.LoadingFilling = !VolatileOptions.LoadingFilling;
      }
    }
  }

  private void SpinFilled()
  {
    dTime += Time.deltaTime;
    if (dTime > delay)
    {
      dTime = 0;

      SetBubbleAlpha(bubbles[VolatileOptions.LoadingValue], 1);
      // Restores the current bubble, then moves the gap on modulo the array length, so with 8
      // bubbles index 7 wraps to 0.
      VolatileOptions.LoadingValue = (VolatileOptions.LoadingValue + 1) % bubbles.Length;
      SetBubbleAlpha(bubbles[VolatileOptions.LoadingValue], 0);
    }
  }

  private void SetBubbleAlpha(Image bubble, float alpha)
  {
    bubble.color = new Color(bubble.color.r, bubble.color.g, bubble.color.b, alpha);
  }
}
