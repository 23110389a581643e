/*
 * On the demo end screen, a menu press, a confirm press or a left click plays the click sound and
 * restarts the demo.
 */
using UnityEngine;

public class DemoEnd : MonoBehaviour
{
  void Update()
  {
    if (InControl.InputManager.ActiveDevice.MenuWasPressed || InControl.InputManager.ActiveDevice.Action1.WasPressed || Input.GetMouseButtonDown(0))
    {
      RestartDemo();
    }
  }

  public void RestartDemo()
  {
    SoundSystem.PlayButtonSound();
    DemoManager.RestartDemo();
  }
}
