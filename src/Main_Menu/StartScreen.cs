/*
 * Shows and hides the title overlay over the main menu, playing it by itself only on the first
 * visit of a run. Enable and Disable stage their fades through chained callbacks. blocksRaycasts
 * marks the overlay as visible from the start of showing until the end of hiding. Interactable is
 * set only once showing has finished, so presses during fades are ignored.
 */
using UnityEngine;
using InControl;

public class StartScreen : MonoBehaviour 
{
	public static StartScreen Instance = null;
	public CanvasGroup TitleGroup;
	public CanvasGroup StartScreenGroup;
	public CanvasGroup StartScreenContents;
	public Animator OrionAnimator;

	void Awake () 
	{
		if (Instance == null) 
		{
			Instance = this;
		}
		else if (Instance != this) 
		{
			Destroy(gameObject);
		}
	}

	void Start()
	{
		TitleGroup.alpha = 0f;
		StartScreenContents.alpha = 0f;
		StartScreenContents.interactable = false;

		if(!VolatileOptions.HasSeenStartScreen) 
		{
			VolatileOptions.HasSeenStartScreen = true;
			Enable();
		}
		else
		{
			Disable();
		}

	}

	void Update()
	{
		// Acts only after Enable has fully finished, and not while the main menu's quit dialog is
		// open.
		if(StartScreenGroup.blocksRaycasts && StartScreenGroup.interactable) 
		{
			if(InputManager.ActiveDevice.MenuWasPressed 
				|| InputManager.ActiveDevice.Action1.WasPressed
				|| Input.GetMouseButtonDown(0)) 
			{
				if(MainMenu.Instance.submenu == null) 
				{
					StartPressed();
				}
			}
		}
	}

	/// <summary>
	/// True from the start of Enable until Disable's last fade ends. MainMenu reads this to hold
	/// back its own input.
	/// </summary>
	public bool IsVisible()
	{
		return StartScreenGroup.blocksRaycasts;
	}
	
	/// <summary>
	/// The title fades out while the group fades in. Then the contents fade in, and after 0.7
	/// seconds the title fades back in over 1.5 seconds before input is enabled.
	/// </summary>
	public void Enable()
	{
		StartScreenGroup.blocksRaycasts = true;
		StartScreenContents.blocksRaycasts = true;
		
		StartCoroutine(AnimCoroutines.Alpha(TitleGroup, 0f, 1f));
		StartCoroutine(AnimCoroutines.Alpha(StartScreenGroup, 1f, 1f, delegate
		{
			StartCoroutine(AnimCoroutines.Alpha(StartScreenContents, 1f, 1f));
			StartCoroutine(AnimCoroutines.Pause(0.7f, delegate
			{
				StartCoroutine(AnimCoroutines.Alpha(TitleGroup, 1f, 1.5f, delegate 
				{
					StartScreenGroup.interactable = true;
					StartScreenContents.interactable = true;
				}));
			}));
		}));

		OrionAnimator.SetBool("isGlintOn", true);
	}
	
	public void Disable()
	{
		// Input is cut at once, before any fade, so Update cannot trigger StartPressed again
		// during the hide.
		StartScreenGroup.interactable = false;
		StartScreenContents.interactable = false;
		
		StartCoroutine(AnimCoroutines.Alpha(StartScreenContents, 0f, 1f, delegate
		{
			StartCoroutine(AnimCoroutines.Alpha(TitleGroup, 1f, 1f));
			StartCoroutine(AnimCoroutines.Alpha(StartScreenGroup, 0f, 1f, delegate 
			{
				StartScreenGroup.blocksRaycasts = false;
				StartScreenContents.blocksRaycasts = false;
			}));
		}));

		OrionAnimator.SetBool("isGlintOn", false);
	}
	
	public void StartPressed()
	{
		SoundSystem.PlayButtonSound();
		Disable();
	}
}
