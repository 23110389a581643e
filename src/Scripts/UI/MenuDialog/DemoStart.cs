/*
 * Flags the session as a demo and fades the title canvas in from zero, enabling the glint
 * animation once that finishes. It also switches the music theme. A menu press, a confirm press or
 * a left click then starts the next demo level.
 */
using UnityEngine;

public class DemoStart : MonoBehaviour
{
  public CanvasGroup canvasGroup;
  public Animator OrionAnimator;

  void Start()
  {
    VolatileOptions.IsDemo = true;

    canvasGroup.alpha = 0;
    StartCoroutine(AnimCoroutines.Alpha(canvasGroup, 1, 1, () =>
    {
      OrionAnimator.SetBool("isGlintOn", true);
    }));
    StartCoroutine(BackgroundMusic.Instance.SwitchToTheme("BlackWhite"));
  }

  void Update()
  {
    if (InControl.InputManager.ActiveDevice.MenuWasPressed || InControl.InputManager.ActiveDevice.Action1.WasPressed || Input.GetMouseButtonDown(0))
    {
      StartDemo();
    }
  }

  public void StartDemo()
  {
    SoundSystem.PlayButtonSound();
    DemoManager.StartNextDemoLevel();
  }
}
