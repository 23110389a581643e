/*
 * Settings menu singleton that loads and saves the volume, opens credits or a quit confirmation as
 * a child submenu, and mirrors the social platform sign-in state on its buttons. While a submenu
 * is open, the controller input in Update and the button handlers do nothing, so at most one
 * submenu exists at a time. Controller navigation tracks a selection index: 0 is the volume
 * slider, 1 is credits, 2 is quit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using InControl;
using GooglePlayGames;

[RequireComponent (typeof(MenuFade))]
public class SettingsMenu : MonoBehaviour {

    public static SettingsMenu Instance = null;
    /// <summary>
    /// The first instance wins; any later copy destroys its whole GameObject.
    /// </summary>
    private void Awake ()
    {
        if (Instance == null)
            Instance = this;
        else if (Instance != this)
            Destroy (gameObject);
    }

    /// <summary>
    /// True from Awake until CloseMenu clears Instance, which happens as the fade-out starts, not
    /// when it ends.
    /// </summary>
    public static bool IsVisible ()
    {
        return Instance != null;
    }

    #region Variables

    public GameObject ConfirmationDialogPrefab;
    public GameObject CreditsPrefab;
    public Slider VolumeSlider;
    public GameObject VolumeControl;

    public Button CreditsButton;
    public Button QuitButton;

    public Button AchievementsButton;

    public Button SignInOutButton;
    public Sprite SignInSprite;
    public Sprite SignOutSprite;
    private bool signedIntoGPGS = true;
    /// <summary>
    /// Starts false, so the first SetGPGSState call refreshes the buttons whatever the sign-in
    /// state is.
    /// </summary>
    private bool GPGSStateInitialized;

    [SerializeField]
    public GameObject submenu;

    private int buttonIndex = 0;
    private EventSystem eventSystem;
    #endregion

    #region Starting and Adjusting UI

    private void Start ()
    {
        eventSystem = GameObject.Find ("EventSystem").GetComponent<EventSystem> ();

        // Volume defaults to 1 when no value has been saved.
        VolumeSlider.value = PlayerPrefs.GetFloat ("volume", 1);
        AdjustForMobile ();
    }

    /// <summary>
    /// Runs on every Start with no platform check. It hides Quit and shifts the volume control and
    /// Credits 100 units right in local space.
    /// </summary>
    private void AdjustForMobile ()
    {
        // dont let users with mobile devices quit due to ~bad publicity~
        QuitButton.gameObject.SetActive (false);

        VolumeControl.transform.localPosition += new Vector3 (100, 0, 0);
        CreditsButton.transform.localPosition += new Vector3 (100, 0, 0);
    }
    #endregion

    private void Update ()
    {
        // The else-if chain handles at most one input per frame.
        if (submenu == null) {
            if (InputManager.ActiveDevice.Action2.WasPressed)
                CloseMenuPressed ();
            else if (InputManager.ActiveDevice.DPadLeft.WasPressed)
                NavigateLeft ();
            else if (InputManager.ActiveDevice.DPadRight.WasPressed)
                NavigateRight ();
            else if (InputManager.ActiveDevice.DPadUp.WasPressed)
                TryVolumeChange (0.1f);
            else if (InputManager.ActiveDevice.DPadDown.WasPressed)
                TryVolumeChange (-0.1f);
        }

        // Polled every frame, even while a submenu is open.
        SetGPGSState ();
    }

    #region Button Selection and Navigation
    private void NavigateLeft ()
    {
        SoundSystem.PlayButtonHighlightSound ();
        // Clamped to 0..2, so pressing left at 0 stays at 0.
        buttonIndex = Mathf.Clamp (buttonIndex - 1, 0, 2);
        RenderButtons ();
    }

    private void NavigateRight ()
    {
        SoundSystem.PlayButtonHighlightSound ();
        buttonIndex = Mathf.Clamp (buttonIndex + 1, 0, 2);
        RenderButtons ();
    }

    private void RenderButtons ()
    {
        // Clearing the selection first means index 0 leaves nothing selected; the slider is driven
        // by up and down instead.
        eventSystem.SetSelectedGameObject (null);

        if (buttonIndex == 1)
            CreditsButton.Select ();
        else if (buttonIndex == 2) {
            if (QuitButton.gameObject.activeInHierarchy)
                QuitButton.Select ();
            else {
                // With Quit hidden, index 2 falls back to 1, so pressing right on Credits keeps
                // Credits selected.
                buttonIndex = 1;
                CreditsButton.Select ();
            }
        }
    }

    private void TryVolumeChange (float change)
    {
        // Up and down change the volume only while index 0 is selected. Steps are 0.1 and clamped,
        // so 0.95 + 0.1 gives 1.
        if (buttonIndex == 0) {
            VolumeSlider.value = Mathf.Clamp (VolumeSlider.value + change, 0, 1);
            SaveVolume ();
        }
    }
    #endregion

    /// <summary>
    /// Applies the value to the global AudioListener and saves it under the same "volume" key that
    /// Start reads.
    /// </summary>
    public void SaveVolume ()
    {
        AudioListener.volume = VolumeSlider.value;
        PlayerPrefs.SetFloat ("volume", VolumeSlider.value);
    }

    public void CloseMenuPressed ()
    {
        if (submenu == null) {
            SoundSystem.PlayButtonSound ();
            CloseMenu ();
        }
    }

    private void CloseMenu ()
    {
        if (submenu == null) {
            StartCoroutine (GetComponent<MenuFade> ().Co_OutAndClose ());
            Instance = null;
        }
    }

    public void CreditsPressed ()
    {
        if (submenu == null) {
            SoundSystem.PlayButtonSound ();
            submenu = GameObject.Instantiate (CreditsPrefab);
            // Passing false keeps the prefab's local layout relative to this menu instead of its
            // world position.
            submenu.transform.SetParent (gameObject.transform, false);
        }
    }

    public void QuitGamePressed ()
    {
        if (submenu == null) {
            SoundSystem.PlayButtonSound ();
            submenu = GameObject.Instantiate (ConfirmationDialogPrefab);
            submenu.transform.SetParent (gameObject.transform, false);

            ConfirmDialog confirmDialog = submenu.GetComponent<ConfirmDialog> ();
            confirmDialog.SetTitle (ConfirmDialog.Title.Quit);
            confirmDialog.YesAction = () => {
                Debug.Log ("Quit Application.");
                Application.Quit ();
            };
            // Empty, so declining leaves the settings menu as it is.
            confirmDialog.NoCompletion = () => {
                // just close it
            };
        }
    }

    private void SetGPGSState ()
    {
        bool isAuth = Social.localUser.authenticated;
        // Runs only on the first call or when authentication changes, so PlayerPrefs is written
        // once per change, not every frame.
        if (signedIntoGPGS != isAuth || !GPGSStateInitialized) {
            GPGSStateInitialized = true;
            signedIntoGPGS = isAuth;

            // save off the state so it can be used at startup without needing to send more API calls
            PlayerPrefs.SetInt ("SignInAtStartup", signedIntoGPGS ? 1 : 0);

            SignInOutButton.gameObject.SetActive (true);
            SignInOutButton.image.sprite = signedIntoGPGS ? SignOutSprite : SignInSprite;

            // so many edge cases to track down otherwise - hide achievements UI when signed out
            AchievementsButton.gameObject.SetActive (signedIntoGPGS);
        }
    }

    public void AchievementsPressed ()
    {
        Social.ShowAchievementsUI ();
    }

    /// <summary>
    /// The button image is not updated here; the next Update's SetGPGSState picks up the new state.
    /// After a successful sign-in, achievements are unlocked from the save file.
    /// </summary>
    public void SignInOutPressed ()
    {
        SoundSystem.PlayButtonSound ();

        if (Social.localUser.authenticated) {
            PlayGamesPlatform.Instance.SignOut ();
            Debug.Log ("GPGS signed out player.");
        } else {
            Social.localUser.Authenticate ((bool success) => {
                if (success) {
                    Debug.Log ("GPGS authenticated player successfully, checking achievement progress...");
                    AchievementManager.UnlockBasedOnSaveFile ();
                } else {
                    Debug.Log ("GPGS unable to authenticate player.");
                }
            });
        }
    }
}
