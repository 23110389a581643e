/*
 * Shows a unit's health as up to seven bubble images. SetHP makes kept bubbles opaque, blinks the
 * ones just lost before fading them out, and hides the rest. Separately, StrobeHP sweeps a white
 * highlight across every bubble every seven seconds, offsetting each bubble's timing by its index
 * so the glow travels along the row.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HPPanel : MonoBehaviour
{
  public Image[] HealthBubbles;

  /// <summary>
  /// The loops index HealthBubbles up to maxHP, so the array needs at least seven entries.
  /// </summary>
  private int maxHP = 7;
  /// <summary>
  /// Starts at full, so the first SetHP below seven blinks every bubble from the new value up to
  /// seven.
  /// </summary>
  private int currentHP = 7;

  private Color highlightColor = new Color(1, 1, 1, 1);

  void Start()
  {
    StartCoroutine(StrobeHP());
  }

  private IEnumerator StrobeHP()
  {
    for (int i = 0; i < HealthBubbles.Length; i++)
    {
      Image hpBubble = HealthBubbles[i];
      hpBubble.StartCoroutine(StrobeBubble(hpBubble, i));
    }
    yield return new WaitForSeconds(7.0f);
    // Each cycle starts a fresh copy of itself after the wait instead of looping.
    StartCoroutine(StrobeHP());
  }

  private IEnumerator StrobeBubble(Image hpBubble, int delay)
  {
    var startColor = hpBubble.color;
    // The first step tweens to the bubble's own colour for 0.1 + 0.1*index seconds as a stagger.
    // Bubble 3 then waits 0.4 s, turns white over 0.2 s and holds white for 0.1 + 0.1*(Length -
    // 3). That is 0.5 s with seven bubbles, before it fades back over 1.5 s, keeping its alpha
    // throughout.
    hpBubble.StartCoroutine(AnimCoroutines.Color(hpBubble, startColor, 0.1f + 0.1f * delay, () =>
    {
      hpBubble.StartCoroutine(AnimCoroutines.Color(hpBubble, new Color(highlightColor.r, highlightColor.g, highlightColor.b, hpBubble.color.a), 0.2f, () =>
      {
        hpBubble.StartCoroutine(AnimCoroutines.Color(hpBubble, new Color(highlightColor.r, highlightColor.g, highlightColor.b, hpBubble.color.a), 0.1f + 0.1f * (HealthBubbles.Length - delay), () =>
        {
            hpBubble.StartCoroutine(AnimCoroutines.Color(hpBubble, startColor, 1.5f));
        }));
      }));
    }));
    yield return null;
  }

  public void SetHP(int hp)
  {
    // Only the upper bound is clamped; a zero or negative hp skips the first loop.
    hp = Mathf.Min(hp, maxHP);

    int i;
    for (i = 0; i < hp; i++)
    {
      Image hpBubble = HealthBubbles[i];
      hpBubble.color = new Color(hpBubble.color.r, hpBubble.color.g, hpBubble.color.b, 1);
    }
    // Bubbles between the new and the previous HP blink four times at 0.1 s per phase, then fade
    // out over one second. Going from 5 to 3 blinks bubbles 3 and 4. When HP rises, i already
    // passes currentHP and this loop is skipped.
    for (; i < currentHP; i++)
    {
      Image hpBubble = HealthBubbles[i];
      hpBubble.StartCoroutine(AnimCoroutines.Alpha(hpBubble, 0, 0.1f, () =>
      {
        hpBubble.StartCoroutine(AnimCoroutines.Alpha(hpBubble, 1, 0.1f, () =>
        {
          hpBubble.StartCoroutine(AnimCoroutines.Alpha(hpBubble, 0, 0.1f, () =>
          {
            hpBubble.StartCoroutine(AnimCoroutines.Alpha(hpBubble, 1, 0.1f, () =>
            {
              hpBubble.StartCoroutine(AnimCoroutines.Alpha(hpBubble, 0, 0.1f, () =>
              {
                hpBubble.StartCoroutine(AnimCoroutines.Alpha(hpBubble, 1, 0.1f, () =>
                {
                  hpBubble.StartCoroutine(AnimCoroutines.Alpha(hpBubble, 0, 0.1f, () =>
                  {
                    hpBubble.StartCoroutine(AnimCoroutines.Alpha(hpBubble, 1, 0.1f, () =>
                    {
                      hpBubble.StartCoroutine(AnimCoroutines.Alpha(hpBubble, 0, 1.0f));
                    }));
                  }));
                }));
              }));
            }));
          }));
        }));
      }));
    }
    for (; i < maxHP; i++)
    {
      Image hpBubble = HealthBubbles[i];
      hpBubble.color = new Color(hpBubble.color.r, hpBubble.color.g, hpBubble.color.b, 0);
    }

    currentHP = hp;
  }
}
