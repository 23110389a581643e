/*
 * Closes the credits dialog on Action2, on Escape, or when a button calls CloseMenuPressed: it
 * plays the click sound and fades the dialog out through MenuFade.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using InControl;

[RequireComponent(typeof(MenuFade))]
public class Credits : MonoBehaviour
{
  void Update()
  {
    if (InputManager.ActiveDevice.Action2.WasPressed)
    {
      CloseMenuPressed();
    }
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      CloseMenuPressed();
    }
  }

  public void CloseMenuPressed()
  {
    SoundSystem.PlayButtonSound();
    CloseMenu();
  }

  void CloseMenu()
  {
    StartCoroutine(GetComponent<MenuFade>().Co_OutAndClose());
  }
}
