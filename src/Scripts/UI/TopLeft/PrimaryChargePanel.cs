/*
 * Shows a primary skill charge of zero to three as image levels. SetCharge fades levels that were
 * just gained or lost and snaps the others. Every three seconds StrobeCharge plays a chime pitched
 * by the current charge and sweeps a saturation pulse across the levels.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PrimaryChargePanel : MonoBehaviour
{
  public AudioSource audioSource;

  public Image[] ChargeLevels;

  private int maxCharge = 3;

  private int currentCharge = 0;

  void Start()
  {
    StartCoroutine(StrobeCharge());
  }

  private IEnumerator StrobeCharge()
  {
    // Semitone offsets per charge; 1.05946 is about the twelfth root of two. Charge 1 plays 7
    // semitones down (pitch about 0.67), 2 plays 4 down (about 0.79) and 3 plays at pitch 1.
    // Charge 0 would be an octave down, but it is not played.
    int[] steps = new int[] { -12, -7, -4, 0 };
    audioSource.pitch = Mathf.Pow(1.05946f, steps[currentCharge]);

    if (currentCharge > 0)
      audioSource.Play();

    for (int chargeNum = 0; chargeNum < ChargeLevels.Length; chargeNum++)
    {
      Image chargeLevel = ChargeLevels[chargeNum];

      StrobeChargeLevel(chargeLevel, chargeNum, currentCharge > chargeNum);
    }
    yield return new WaitForSeconds(3.0f);
    StartCoroutine(StrobeCharge());
  }

  private void StrobeChargeLevel(Image chargeLevel, int delay, bool playSound)
  {
    float startSaturation = chargeLevel.color.r;
    // The red channel is taken as the current saturation and held for 0.1 + 0.2*index seconds as a
    // stagger, so level 2 starts 0.5 s in. The pulse then rises to 1 over 0.5 s, holds for 0.3 s
    // and returns over 0.5 s.
    chargeLevel.StartCoroutine(AnimCoroutines.Saturation(chargeLevel, startSaturation, 0.1f + 0.2f * delay, () =>
    {
      chargeLevel.StartCoroutine(AnimCoroutines.Saturation(chargeLevel, 1, 0.5f, () =>
      {
        chargeLevel.StartCoroutine(AnimCoroutines.Saturation(chargeLevel, 1, 0.3f, () =>
        {
          chargeLevel.StartCoroutine(AnimCoroutines.Saturation(chargeLevel, startSaturation, 0.5f));
        }));
      }));
    }));
  }
  public void SetCharge(int charge)
  {
    // Only the upper bound is clamped. An unchanged value returns early, so running fades are not
    // restarted.
    charge = Mathf.Min(charge, maxCharge);

    if (currentCharge == charge)
      return;

    int i;
    // When rising, already-lit levels snap opaque and new ones fade in over 0.3 s. When falling,
    // kept levels snap opaque and lost ones fade out. Either way, i ends at the larger of the two
    // values and the last loop hides the rest up to maxCharge.
    if (currentCharge < charge)
    {
      for (i = 0; i < currentCharge; i++)
      {
        Image chargeLevel = ChargeLevels[i];
        chargeLevel.color = new Color(chargeLevel.color.r, chargeLevel.color.g, chargeLevel.color.b, 1);
      }
      for (; i < charge; i++)
      {
        Image chargeLevel = ChargeLevels[i];
        chargeLevel.StartCoroutine(AnimCoroutines.Alpha(chargeLevel, 1, 0.3f));
      }
    }
    else
    {
      for (i = 0; i < charge; i++)
      {
        Image chargeLevel = ChargeLevels[i];
        chargeLevel.color = new Color(chargeLevel.color.r, chargeLevel.color.g, chargeLevel.color.b, 1);
      }
      for (; i < currentCharge; i++)
      {
        Image chargeLevel = ChargeLevels[i];
        chargeLevel.StartCoroutine(AnimCoroutines.Alpha(chargeLevel, 0, 0.3f));
      }
    }
    for (; i < maxCharge; i++)
    {
      Image chargeLevel = ChargeLevels[i];
      chargeLevel.color = new Color(chargeLevel.color.r, chargeLevel.color.g, chargeLevel.color.b, 0);
    }

    currentCharge = charge;
  }
}
