/*
 * Runs the level-select screen. It counts unlocked levels from save data and keeps the selected
 * level index. Each change of that index is pushed to the terrarium rows and to a cross-fading
 * preview image. Controller and keyboard input move the selection with wrap-around, start the
 * level through the Loading scene, or open settings and a quit dialog.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using InControl;

public class MainMenu : MonoBehaviour 
{
	public Image MapPreview;
	public TerrariumMenuItem[] Terrariums;
	public GameObject SettingsMenuPrefab;
	public GameObject ConfirmationDialogPrefab;
	public CanvasGroup NewlyUnlockedLevelCover;

	/// <summary>
	/// Holds the open quit dialog. While it is set, Escape opens no second dialog and the start
	/// screen ignores its start input.
	/// </summary>
	public GameObject submenu = null;
	public static MainMenu Instance = null;
	private int levelIndex = 0;
	private int levelsPerTerrarium = 3;
	private int levelsUnlocked = 1;
	private Sprite backupPreview;

	void Awake () 
	{
		if (Instance == null) 
		{
			Instance = this;
		}
		else if (Instance != this) 
		{
			Destroy (gameObject);
		}
	}

	// Use this for initialization
	void Start () 
	{
		AudioListener.volume = PlayerPrefs.GetFloat("volume", 1.0f);

		SetTerrariumIndeces();

		// Taken before the first ViewLevel call, because that call replaces MapPreview. This
		// sprite is used whenever a level has no preview of its own.
		backupPreview = MapPreview.sprite;
		// With 4 of 9 levels completed this gives 5 unlocked, and with all 9 completed it stays at
		// 9.
		levelsUnlocked = Mathf.Min(SaveDataManager.GetCompletedMaps().Length + 1, LevelManager.Levels.Length);
		Debug.Log("Maps Unlocked: " + levelsUnlocked);

		// Coming back from a known map reselects that map. If it just unlocked a new level, the
		// next map is shown once with a reveal. Otherwise the newest unlocked level is shown.
		int idx = Array.IndexOf(LevelManager.Levels, VolatileOptions.MapName);
		if(idx != -1) 
		{
			if(VolatileOptions.JustUnlockedMap) 
			{
				if(idx + 1 < LevelManager.Levels.Length) 
				{
					ViewLevel(idx + 1);
					RevealNewlyUnlockedLevel();
				}
				else
				{
					ViewLevel(idx);
				}
				VolatileOptions.JustUnlockedMap = false;
			}
			else 
			{
				ViewLevel(idx);
			}			
		}
		else
		{
			ViewLevel(Mathf.Max(levelsUnlocked - 1, 0));
		}
	}
	
	// Update is called once per frame
	void Update () 
	{	
		// Menu toggles settings whenever the start screen is hidden. The other buttons act only
		// when neither overlay is shown.
		if(! StartScreen.Instance.IsVisible() && InputManager.ActiveDevice.MenuWasPressed) 
		{
			ToggleSettingsMenu();
		}
		if(! StartScreen.Instance.IsVisible() && ! SettingsMenu.IsVisible()) 
		{				
			if(InputManager.ActiveDevice.DPadLeft.WasPressed 
				|| InputManager.ActiveDevice.LeftTrigger.WasPressed
				|| InputManager.ActiveDevice.LeftBumper.WasPressed) 
			{
				SoundSystem.PlayButtonHighlightSound();
				ViewPreviousLevel();
			}
			else if(InputManager.ActiveDevice.DPadRight.WasPressed
				|| InputManager.ActiveDevice.RightTrigger.WasPressed
				|| InputManager.ActiveDevice.RightBumper.WasPressed) 
			{
				SoundSystem.PlayButtonHighlightSound();
				ViewNextLevel();
			}
			else if (InputManager.ActiveDevice.Action1.WasPressed) 
			{
				StartLevelPressed();
			}
			else if (InputManager.ActiveDevice.Action2.WasPressed) 
			{
				StartScreen.Instance.Enable();
			}
		}
		// Escape closes settings only when settings has no submenu of its own. Otherwise it opens
		// the quit dialog if none is open.
		if(Input.GetKeyDown(KeyCode.Escape)) 
		{			
			if(SettingsMenu.IsVisible()) 
			{
				if(SettingsMenu.Instance.submenu == null) 
				{
					SettingsMenu.Instance.CloseMenuPressed();
				}
			}	
			else if(submenu == null) 
			{
					// show quit dialog
				SoundSystem.PlayButtonSound();
				submenu = Instantiate(ConfirmationDialogPrefab);
				submenu.transform.SetParent(gameObject.transform, false);
				ConfirmDialog dialog = submenu.GetComponent<ConfirmDialog>();
				dialog.SetTitle(ConfirmDialog.Title.Quit);
				dialog.YesAction = delegate 
				{
					Debug.Log("Quit Application.");
						Application.Quit();

				};
				dialog.NoCompletion = delegate {};
			}			
		}
	}

	private void SetTerrariumIndeces() 
	{
		// Row i starts at level i * 3, so its three buttons map to levels 3i, 3i+1 and 3i+2.
		for (int i = 0; i < Terrariums.Length; ++i) 
		{
			// Sets which level the first terrarium displays.
			Terrariums[i].StartingLevelIndex = i * levelsPerTerrarium;
		}
	}

	private void RevealNewlyUnlockedLevel()
	{
		NewlyUnlockedLevelCover.alpha = 1f;
		StartCoroutine(AnimCoroutines.Pause(1f, delegate
		{
			StartCoroutine(AnimCoroutines.Alpha(NewlyUnlockedLevelCover, 0f, 2f));
		}));
	}

	public void StartLevelPressed() 
	{
		SoundSystem.PlayButtonSound();
		StartLevel();
	}

	private void StartLevel()
	{
		VolatileOptions.MapName = LevelManager.Levels[levelIndex];
		Application.LoadLevel("Loading");
	}

// -=-=-=-=-=-=- Preview Circle -=-=-=-=-=-=-
	public void ViewPreviousLevel() 
	{
		// Wraps within the unlocked levels: with 5 unlocked, going back from 0 gives 4 and going
		// forward from 4 gives 0.
		levelIndex--;
		if(levelIndex < 0) 
		{
			levelIndex = levelsUnlocked - 1;
		}
		UpdateTerrariums();
	}
	
	public void ViewNextLevel() 
	{
		levelIndex++;
		if(levelIndex >= levelsUnlocked) 
		{
			levelIndex = 0;
		}
		UpdateTerrariums();
	}

	public void ViewLevel(int level) 
	{
		levelIndex = level;
		UpdateTerrariums();
	}

	/// <summary>
	/// Both counters drop by 3 per row. levelsLocked tells each row how many globes to unlock, and
	/// the row where remainingLevelIndex / 3 floors to 0 selects globe remainingLevelIndex % 3.
	/// Example with 5 unlocked and level 4 selected: row 0 gets 5 and no selection, row 1 gets 2
	/// and selects globe 1, and row 2 gets -1.
	/// </summary>
	private void UpdateTerrariums() 
	{	
		SwitchPreviewImage();

		int levelsLocked = levelsUnlocked;
		int remainingLevelIndex = levelIndex; 
		
		for(int i = 0; i < Terrariums.Length; i++) 
		{	
			Terrariums[i].SetLevelStatus(levelsLocked);
			levelsLocked -= levelsPerTerrarium;	

			// if we are in terrarium 0
			if(Mathf.FloorToInt((float) remainingLevelIndex / (float) levelsPerTerrarium) == 0) 
			{
				Terrariums[i].SetSelectedLevel(remainingLevelIndex % levelsPerTerrarium);
			}
			else 
			{
				Terrariums[i].ClearSelectedLevel();
			}		

			// This goes negative on later rows. FloorToInt of -2/3 gives -1 rather than 0, so
			// those rows are cleared instead of selected.
			remainingLevelIndex -= levelsPerTerrarium;	
		}
	}

	private void SwitchPreviewImage()
	{
		float fadeSpeed = 0.3f;
		
		// The copy sits at sibling index 1 with the new sprite while the old image fades out over
		// 0.3 seconds and is destroyed. MapPreview then points at the copy for the next switch.
		Image nextPreview = (Image) Instantiate(MapPreview, Vector3.zero, Quaternion.identity);
		nextPreview.transform.SetParent(MapPreview.transform.parent, false);
		nextPreview.transform.SetSiblingIndex(1);
		nextPreview.transform.position = MapPreview.transform.position;

		// Sprites load from Resources at MapPreviews/<level name>Preview, and a missing sprite
		// falls back to backupPreview.
		Sprite preview = ((Sprite) Resources.Load("MapPreviews/" + LevelManager.Levels[levelIndex] + "Preview", typeof(Sprite)));
		if(preview != null)
		{
			nextPreview.sprite = preview;
		}
		else
		{
			nextPreview.sprite = backupPreview;
		}

		// Kept in a local so the callback destroys the old image rather than whatever MapPreview
		// points at by then.
		GameObject toDestroy = MapPreview.gameObject;
		StartCoroutine(AnimCoroutines.Alpha(MapPreview, 0f, fadeSpeed, delegate
		{
			Destroy(toDestroy);
		}));

		MapPreview = nextPreview;
	}


// -=-=-=-=-=-=- Settings -=-=-=-=-=-=-
	public void SettingsPressed() 
	{
		SoundSystem.PlayButtonSound();

		var obj = Instantiate(SettingsMenuPrefab);
		obj.transform.SetParent(gameObject.transform, false);
	}

	private void ToggleSettingsMenu()
	{
		if(SettingsMenu.IsVisible()) 
		{
			SettingsMenu.Instance.CloseMenuPressed();				
		}
		else 
		{
			SettingsPressed();
		}
	}
}
