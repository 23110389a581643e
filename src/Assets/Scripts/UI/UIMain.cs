/*
 * Runs the in-game HUD: the unit panels, the action buttons, fades and flashes, the pause menu and
 * the game-over menu. While the actions panel is open and no pause menu shows, d-pad presses move
 * the selection through the action buttons and skip those that are not interactable. Opening the
 * pause menu turns cursor input off and clears the UI selection. Closing it gives input back to
 * the cursor only when the actions panel is closed; otherwise it reselects the last action.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using InControl;

public class UIMain : MonoBehaviour {

	public static UIMain Instance { get; private set; }

	public Image fadeImage;
	public Image flashImage;
	public UnitPanel unitPanel;
	public PersistentUnitPanel persistentUnitPanel;
	public GameOverMenu gameOverMenu;
	public GameObject actionsPanel;
	// Move, Primary, Secondary, Done
	public Button[] actionButtons;
	public GameObject dPadPanel;
	public GameObject pauseMenuPrefab;

	private int selectedAction;
	/// <summary>
	/// Frame of the last pause toggle; it starts at -1 so the first call always goes through.
	/// </summary>
	private int lastToggleFrame = -1;

	void Awake () {
		Instance = this;
	}

	void Update () {
		if (!actionsPanel.activeSelf || PauseMenu.IsVisible ()) {
			return;
		}
		InputDevice device = InputManager.ActiveDevice;
		// Up and left step backward through the buttons, down and right step forward.
		if (device.DPadUp.WasPressed || device.DPadLeft.WasPressed) {
			SelectAction (selectedAction, -1);
		} else if (device.DPadDown.WasPressed || device.DPadRight.WasPressed) {
			SelectAction (selectedAction, 1);
		}
	}

	// selects the first usable button from `from` + `step` on, stepping by `step`
	private void SelectAction (int from, int step) {
		int count = actionButtons.Length;
		// Precondition: at least one button is interactable, because the loop has no other exit.
		do {
			// Adding count before the modulo keeps the index non-negative: from 0 with step -1
			// gives (0 - 1 + 4) % 4 = 3, and from -1 with step 1 gives 0.
			from = (from + step + count) % count;
		} while (!actionButtons [from].interactable);
		selectedAction = from;
		actionButtons [from].Select ();
	}

	public void FadeIn () {
		StartCoroutine (AnimCoroutines.Alpha (fadeImage, 0f, 1f));
	}

	public void Flash () {
		// The nested Alpha call is started from the first one's callback, so the two animations
		// run one after the other.
		StartCoroutine (AnimCoroutines.Alpha (flashImage, 0.6f, 0.05f, () => {
			StartCoroutine (AnimCoroutines.Alpha (flashImage, 0f, 0.3f));
		}));
	}

	public void Refresh () {
		persistentUnitPanel.Refresh ();
		unitPanel.Refresh ();
	}

	public void SetPersistentUnit (GameObject unit) {
		persistentUnitPanel.DisplayUnit (unit.GetComponent <UnitMain> ());
	}

	public void DisplayUnitPanel (GameObject unit) {
		// The persistent panel is refreshed even when the other panel is being hidden.
		persistentUnitPanel.Refresh ();
		if (unit == null) {
			unitPanel.HideUnit ();
		} else {
			unitPanel.DisplayUnit (unit.GetComponent <UnitMain> ());
		}
	}

	public void EnableActionsPanel (UnitMain unit) {
		actionsPanel.SetActive (true);
		// Buttons 0 to 2 follow the unit's current options and Done is left as it is; SelectAction
		// from -1 with step 1 then picks the first usable button, starting with Move.
		actionButtons [0].interactable = unit.CanMove ();
		actionButtons [1].interactable = unit.PrimarySkill.CanBeUsed ();
		actionButtons [2].interactable = unit.SecondarySkill.CanBeUsed ();
		SelectAction (-1, 1);
	}

	public void DisableActionsPanel () {
		actionsPanel.SetActive (false);
	}

	public void EnableDPadPanel () {
		dPadPanel.SetActive (true);
	}

	public void DisableDPadPanel () {
		dPadPanel.SetActive (false);
	}

	public void TogglePauseMenu () {
		// A second call in the same frame is ignored, so one press that reaches this by two routes
		// does not open and close the menu together.
		if (lastToggleFrame == Time.frameCount) {
			return;
		}
		lastToggleFrame = Time.frameCount;
		if (!PauseMenu.IsVisible ()) {
			// Parented under this UI with worldPositionStays false, so the menu keeps its local
			// layout.
			Instantiate (pauseMenuPrefab).transform.SetParent (transform, false);
			MapMain.Instance.cursor.GetComponent <CursorInput> ().SetInputEnabled (false);
			EventSystem.current.SetSelectedGameObject (null);
		} else if (PauseMenu.Instance.buttonsEnabled) {
			PauseMenu.Instance.CloseMenuPressed ();
		}
	}

	public void PauseMenuWasClosed () {
		if (!PlayerManager.Instance.gameOver) {
			// The cursor gets input back only when the actions panel is not waiting for a choice.
			MapMain.Instance.cursor.GetComponent <CursorInput> ().SetInputEnabled (!actionsPanel.activeSelf);
		}
		if (actionsPanel.activeSelf) {
			actionButtons [selectedAction].Select ();
		}
	}

	public void ShowGameOver (bool victory) {
		gameOverMenu.gameObject.SetActive (true);
		if (victory) {
			gameOverMenu.ShowVictory ();
			// Victory focuses the Continue button and defeat focuses Restart.
			gameOverMenu.continueButton.Select ();
		} else {
			gameOverMenu.ShowDefeat ();
			gameOverMenu.restartButton.Select ();
		}
	}
}
