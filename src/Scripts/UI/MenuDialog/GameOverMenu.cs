/*
 * The end-of-level menu shows a victory or defeat banner with a matching set of buttons. It
 * records which of four layouts is shown in DisplayMode so d-pad presses select the right
 * neighbour. Demo sessions hide the main-menu button and offer continue, or restart and skip, that
 * lead to demo levels. Restart and the normal continue both reload through the Loading scene;
 * continue first moves VolatileOptions.MapName to the next entry of LevelManager.Levels.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using InControl;

public class GameOverMenu : MonoBehaviour
{
  public Sprite victoryBanner;
  public Sprite defeatBanner;
  public Image titleImage;

  public Button continueButton;
  public Button restartButton;
  public Button skipButton;
  public Button mainMenuButton;

  /// <summary>
  /// Update maps left and right presses onto the buttons visible in each layout. Show methods must
  /// run before input arrives, or the default Victory mapping is used.
  /// </summary>
  enum Mode { Victory, VictoryDemo, Defeat, DefeatDemo }
  Mode DisplayMode;

  void Update()
  {
    if (InControl.InputManager.ActiveDevice.DPadLeft.WasPressed)
    {
      SoundSystem.PlayButtonHighlightSound();
      switch (DisplayMode)
      {
        case Mode.Victory:
          mainMenuButton.Select(); break;
        case Mode.VictoryDemo:
          continueButton.Select(); break;
        case Mode.Defeat:
          mainMenuButton.Select(); break;
        case Mode.DefeatDemo:
          restartButton.Select(); break;
      }
    }
    else if (InControl.InputManager.ActiveDevice.DPadRight.WasPressed)
    {
      SoundSystem.PlayButtonHighlightSound();
      switch (DisplayMode)
      {
        case Mode.Victory:
          continueButton.Select(); break;
        // Demo victory shows only the continue button, so both directions select it.
        case Mode.VictoryDemo:
          continueButton.Select(); break;
        case Mode.Defeat:
          restartButton.Select(); break;
        case Mode.DefeatDemo:
          skipButton.Select(); break;
      }
    }

    // Escape restarts whichever layout is shown.
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      RestartPressed();
    }
  }

  public void ShowVictory()
  {
    titleImage.sprite = victoryBanner;
    continueButton.gameObject.SetActive(true);
    restartButton.gameObject.SetActive(false);
    skipButton.gameObject.SetActive(false);
    mainMenuButton.gameObject.SetActive(true);

    DisplayMode = Mode.Victory;

    if (VolatileOptions.IsDemo)
    {
      DisplayMode = Mode.VictoryDemo;

      mainMenuButton.gameObject.SetActive(false);
      // Moves continue to x = 0 in its parent's space, keeping y and z, to fill the layout after
      // main menu is hidden.
      continueButton.transform.localPosition = new Vector3(0, continueButton.transform.localPosition.y, continueButton.transform.localPosition.z);

      // Focus is given to continue at once, so a controller confirm works without a d-pad press
      // first.
      continueButton.Select();
    }
  }

  public void ShowDefeat()
  {
    titleImage.sprite = defeatBanner;
    continueButton.gameObject.SetActive(false);
    restartButton.gameObject.SetActive(true);
    skipButton.gameObject.SetActive(false);
    mainMenuButton.gameObject.SetActive(true);

    DisplayMode = Mode.Defeat;

    if (VolatileOptions.IsDemo)
    {
      DisplayMode = Mode.DefeatDemo;

      mainMenuButton.gameObject.SetActive(false);
      // Restart takes over the hidden main-menu button's position, and skip becomes the right-hand
      // choice that d-pad right selects.
      restartButton.transform.localPosition = mainMenuButton.gameObject.transform.localPosition;
      skipButton.gameObject.SetActive(true);
    }
  }

  public void RestartPressed()
  {
    SoundSystem.PlayButtonSound();
    Restart();
  }

  void Restart()
  {
    Application.LoadLevel("Loading");
  }

  public void SkipPressed()
  {
    SoundSystem.PlayButtonSound();

    DemoManager.StartNextDemoLevel();
  }

  public void QuitPressed()
  {
    SoundSystem.PlayButtonSound();
    Quit();
  }

  void Quit()
  {
    Application.LoadLevel("MainMenu");
  }

  public void ContinuePressed()
  {
    SoundSystem.PlayButtonSound();
    Continue();
  }

  void Continue()
  {
    if (VolatileOptions.IsDemo)
    {
      DemoManager.StartNextDemoLevel();
    }
    else
    {
      // If the name is not in the list, IndexOf gives -1 and the first level is chosen. On the
      // last level, Mathf.Min clamps the index and replays that level: with 5 levels, index 4
      // gives 5, clamped to 4.
      int currentMapIndex = Array.IndexOf(LevelManager.Levels, VolatileOptions.MapName);
      int nextMapIndex = currentMapIndex + 1;
      VolatileOptions.MapName = LevelManager.Levels[Mathf.Min(nextMapIndex, LevelManager.Levels.Length - 1)];

      // We do a restart here so that we can reinit the maps.
      Application.LoadLevel("Loading");
    }
  }
}
