/*
 * A yes/no dialog whose title sprites are chosen by SetTitle and whose outcomes come from the
 * caller through YesAction and NoCompletion. The controller's d-pad moves the selection between No
 * and Yes. Action2 or Escape takes the No path, which fades the dialog out through the required
 * MenuFade and then runs NoCompletion.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(MenuFade))]
public class ConfirmDialog : MonoBehaviour
{
  public Button NoButton;
  public Button YesButton;
  public Image TitleImage;
  public Image TitleGlowImage;
  public Sprite RestartText;
  public Sprite RestartTextGlow;
  public Sprite MainMenuText;
  public Sprite MainMenuTextGlow;
  public Sprite QuitText;
  public Sprite QuitTextGlow;

  public enum Title
  {
    Restart,
    MainMenu,
    Quit
  }

  /// <summary>
  /// Both delegates are called without a null check, so the caller must assign them before the
  /// dialog can take input.
  /// </summary>
  public Action YesAction;
  public Action NoCompletion;
  void Update()
  {
    if (InControl.InputManager.ActiveDevice.DPadLeft.WasPressed)
    {
      SoundSystem.PlayButtonHighlightSound();
      NoButton.Select();
    }
    else if (InControl.InputManager.ActiveDevice.DPadRight.WasPressed)
    {
      SoundSystem.PlayButtonHighlightSound();
      YesButton.Select();
    }
    else if (InControl.InputManager.ActiveDevice.Action2.WasPressed)
    {
      NoPressed();
    }

    if (Input.GetKeyDown(KeyCode.Escape))
    {
      NoPressed();
    }
  }

  public void SetTitle(Title title)
  {
    switch (title)
    {
      case Title.Restart:
        TitleImage.sprite = RestartText;
        TitleGlowImage.sprite = RestartTextGlow;
        break;
      case Title.MainMenu:
        TitleImage.sprite = MainMenuText;
        TitleGlowImage.sprite = MainMenuTextGlow;
        break;
      // Any other enum value falls through to the Quit sprites.
      case Title.Quit:
      default:
        TitleImage.sprite = QuitText;
        TitleGlowImage.sprite = QuitTextGlow;
        break;
    }

  }

  public void YesPressed()
  {
    SoundSystem.PlayButtonSound();
    YesAction();
  }

  public void NoPressed()
  {
    SoundSystem.PlayButtonSound();
    No();
  }

  void No()
  {
    // The fade-out is only started here, so NoCompletion runs while the dialog is still fading.
    StartCoroutine(GetComponent<MenuFade>().Co_OutAndClose());
    NoCompletion();
  }
}
