/*
 * Runs the in-game pause menu as a single Instance, and the menu counts as open exactly while
 * Instance is set. Start chooses the demo or full button layout, then applies the mobile layout,
 * which hides Controls. The D-pad moves an index that RenderButtons maps to a button depending on
 * demo mode. Main Menu and Restart open a confirmation dialog and suspend navigation until it is
 * declined.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using InControl;

public class PauseMenu : MonoBehaviour 
{
	public Button ControlsButton;
	public Button MainMenuButton;
	public Button RestartButton;
	public Button SkipButton;
	public GameObject ControlsPrefab;
	public GameObject ConfirmationDialogPrefab;

	public bool buttonsEnabled = true;

	/// <summary>
	/// Holds the controls panel once opened; while it is set, Update ignores pad input.
	/// </summary>
	private GameObject submenu = null;
	/// <summary>
	/// Slot 0 is Controls, and slots 1 and 2 are the next two visible buttons. AdjustForMobile
	/// starts the index at 1.
	/// </summary>
	private int buttonIndex = 0;

	public static PauseMenu Instance = null;

	void Awake()
	{
		if(Instance == null) 
		{
			Instance = this;
		}
		else if (Instance != this) 
		{
			Destroy(gameObject);
		}
	}
		
	// Use this for initialization
	void Start () 
	{
		// In the full game, Main Menu is shown, Skip is hidden and Restart moves into Skip's
		// place. In the demo, the layout is left as it is.
		if(! VolatileOptions.IsDemo) 
		{
			MainMenuButton.gameObject.SetActive(true);
			SkipButton.gameObject.SetActive(false);
			RestartButton.transform.localPosition = SkipButton.transform.localPosition;
		}
		AdjustForMobile();
	}

	/// <summary>
	/// Hides Controls and shifts each remaining button left by 100 units. It runs in both demo and
	/// full builds.
	/// </summary>
	private void AdjustForMobile()
	{
		ControlsButton.gameObject.SetActive(false);
		MainMenuButton.transform.localPosition -= new Vector3(100f, 0f, 0f);
		RestartButton.transform.localPosition -= new Vector3(100f, 0f, 0f);
		SkipButton.transform.localPosition -= new Vector3(100f, 0f, 0f);
		buttonIndex = 1;
	}
	
	// Update is called once per frame
	void Update () 
	{		
		if(buttonsEnabled && submenu == null) 
		{
			if(InputManager.ActiveDevice.DPadLeft.WasPressed) 
			{
				NavigateLeft();
			}
			else if(InputManager.ActiveDevice.DPadRight.WasPressed) 
			{
				NavigateRight();
			}
			else if(InputManager.ActiveDevice.Action2.WasPressed)
			{
				CloseMenuPressed();
			}
		}
	}

	private void NavigateLeft()
	{
		SoundSystem.PlayButtonHighlightSound();	
		// The second clamp keeps the index within 1 to 2, so the hidden Controls slot 0 is never
		// reached. Pressing left at 1 stays at 1.
		buttonIndex = Mathf.Clamp(buttonIndex - 1, 0, 2);
		buttonIndex = Mathf.Clamp(buttonIndex, 1, 2);
		RenderButtons();
	}

	private void NavigateRight()
	{
		SoundSystem.PlayButtonHighlightSound();	
		buttonIndex = Mathf.Clamp(buttonIndex + 1, 0, 2);
		buttonIndex = Mathf.Clamp(buttonIndex, 1, 2);
		RenderButtons();
	}

	/// <summary>
	/// Index 1 is Main Menu in the full game and Restart in the demo. Index 2 is Restart in the
	/// full game and Skip in the demo, matching the layouts set in Start.
	/// </summary>
	private void RenderButtons()
	{
		if(buttonIndex == 0) // controls button
		{	
			ControlsButton.Select();
		}
		else if(buttonIndex == 1)
		{
			if(! VolatileOptions.IsDemo) 
			{
				MainMenuButton.Select();
			}
			else 
			{
				RestartButton.Select();
			}
		}
		else
		{
			if(! VolatileOptions.IsDemo) 
			{
				RestartButton.Select();
			}
			else 
			{
				SkipButton.Select();
			}
		}
	}

	public static bool IsVisible() 
	{
		return Instance != null;
	}


	public void CloseMenuPressed() 
	{
		SoundSystem.PlayButtonSound();
		CloseMenu();
	}

	/// <summary>
	/// Instance is cleared at once, so IsVisible is already false while the fade-out runs. MenuFade
	/// destroys the object afterwards.
	/// </summary>
	private void CloseMenu() 
	{
		StartCoroutine(GetComponent<MenuFade>().Co_OutAndClose());
		Instance = null;
		UIMain.Instance.PauseMenuWasClosed();
	}

	public void ControlsPressed()
	{
		GameObject.Find("EventSystem").GetComponent<EventSystem>().SetSelectedGameObject(null);
		SoundSystem.PlayButtonSound();
		submenu = Instantiate(ControlsPrefab);
		submenu.transform.SetParent(gameObject.transform, false);
	}

	public void MainMenuPressed() 
	{
		// buttonsEnabled stays false until the dialog's No path restores it. Yes leaves by loading
		// the MainMenu scene.
		buttonsEnabled = false;
		GameObject.Find("EventSystem").GetComponent<EventSystem>().SetSelectedGameObject(null);
		SoundSystem.PlayButtonSound();
		var obj = Instantiate(ConfirmationDialogPrefab);
		obj.transform.SetParent(gameObject.transform, false);
		ConfirmDialog dialog = obj.GetComponent<ConfirmDialog>();
		dialog.SetTitle(ConfirmDialog.Title.MainMenu);
		
		dialog.YesAction = delegate 
		{
			Application.LoadLevel("MainMenu");				
		};
		dialog.NoCompletion = delegate 
		{
			buttonsEnabled = true;
		};
	}

	public void RestartPressed()
	{
		// Same flow as MainMenuPressed, except that Yes loads the Loading scene.
		buttonsEnabled = false;
		GameObject.Find("EventSystem").GetComponent<EventSystem>().SetSelectedGameObject(null);
		SoundSystem.PlayButtonSound();
		var obj = Instantiate(ConfirmationDialogPrefab);
		obj.transform.SetParent(gameObject.transform, false);
		ConfirmDialog dialog = obj.GetComponent<ConfirmDialog>();
		dialog.SetTitle(ConfirmDialog.Title.Restart);
		
		dialog.YesAction = delegate 
		{
			Application.LoadLevel("Loading");
		};
		dialog.NoCompletion = delegate 
		{
			buttonsEnabled = true;
		};
	}
		
	/// <summary>
	/// Reached only in the demo layout, because Start hides Skip in the full game.
	/// </summary>
	public void SkipPressed() 
	{
		SoundSystem.PlayButtonSound();
		DemoManager.StartNextDemoLevel();
	}

}
