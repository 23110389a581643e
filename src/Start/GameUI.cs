// Part of the start (the console host): MainGame's UI canvas and the PauseMenu prefab.
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs {

	/// <summary>
	/// BuildGameUI copies this reference into UIMain.pauseMenuPrefab, so it needs to be assigned
	/// before that scene UI is built.
	/// </summary>
	public static GameObject PauseMenu;

	public static void RegisterGameUI () {
		Engine.BuildAssets (() => {
			Transform group;
			// Menu gives the root its background Image and MenuFade; the buttons go under the
			// returned Group.
			PauseMenu = Menu ("PauseMenu", out group);
			PauseMenu.GetComponent<Image> ().color = new Color (0f, 0f, 0f, 0.6f);
			// global:: selects the PauseMenu component type, because this class's static field has
			// the same name.
			global::PauseMenu menu = PauseMenu.AddComponent<global::PauseMenu> ();
			// The buttons are stored on the component so PauseMenu can reach them; the CloseButton
			// below is not stored.
			menu.ControlsButton = Build.Button ("ControlsButton", group, menu, m => m.ControlsPressed ());
			menu.MainMenuButton = Build.Button ("MainMenuButton", group, menu, m => m.MainMenuPressed ());
			menu.MainMenuButton.gameObject.SetActive (false); // PauseMenu.Start shows it outside the demo
			menu.RestartButton = Build.Button ("RestartButton", group, menu, m => m.RestartPressed ());
			menu.SkipButton = Build.Button ("SkipButton", group, menu, m => m.SkipPressed ());
			Build.Button ("CloseButton", group, menu, m => m.CloseMenuPressed ());
			// Both prefabs are read when this code runs, so Menus must have built them first,
			// which is the order Register uses.
			menu.ConfirmationDialogPrefab = ConfirmDialog;
			menu.ControlsPrefab = Controls;
		});
	}
}

public static partial class Scenes {

	public static void BuildGameUI () {
		// Creates the UI root; UIMain is added first so the panels built below can be wired into
		// its fields.
		Transform ui = Build.Object ("UI").transform;
		UIMain main = ui.gameObject.AddComponent<UIMain> ();
		main.pauseMenuPrefab = Prefabs.PauseMenu;

		main.unitPanel = Build.Add<UnitPanel> ("UnitPanel", ui);
		main.unitPanel.NameText = Build.Text ("UnitName", main.unitPanel.transform);
		main.unitPanel.Damage = Build.Text ("UnitDamage", main.unitPanel.transform);
		main.unitPanel.gameObject.SetActive (false);

		PersistentUnitPanel persistent = main.persistentUnitPanel = Build.Add<PersistentUnitPanel> ("PersistentUnitPanel", ui);
		persistent.NameText = Build.Text ("PersistentName", persistent.transform);
		persistent.HPText = Build.Text ("PersistentHP", persistent.transform);
		persistent.HP = Build.Add<HPPanel> ("HPPanel", persistent.transform);
		// Seven HP bubbles at full opacity; the primary and secondary charge images below start
		// transparent, at alpha 0.
		persistent.HP.HealthBubbles = UIImages ("HPBubble", persistent.HP.transform, 7, 1f);
		PrimaryChargePanel primary = persistent.PrimaryCharge = Build.Add<PrimaryChargePanel> ("PrimaryChargePanel", persistent.transform);
		primary.audioSource = primary.gameObject.AddComponent<AudioSource> ();
		primary.ChargeLevels = UIImages ("PrimaryCharge", primary.transform, 3, 0f);
		SecondaryChargePanel secondary = persistent.SecondaryCharge = Build.Add<SecondaryChargePanel> ("SecondaryChargePanel", persistent.transform);
		secondary.audioSource = secondary.gameObject.AddComponent<AudioSource> ();
		secondary.ChargeText = Build.Text ("SecondaryChargeText", secondary.transform);
		secondary.ChargeBubbles = UIImages ("SecondaryCharge", secondary.transform, 2, 0f);

		// TutorialManager finds this panel with FindObjectOfType including inactive objects, so
		// the panel can start hidden.
		TutorialPanel tutorial = Build.Add<TutorialPanel> ("TutorialPanel", ui);
		tutorial.line1 = Build.Text ("TutorialLine1", tutorial.transform);
		tutorial.line2 = Build.Text ("TutorialLine2", tutorial.transform);
		tutorial.line3 = Build.Text ("TutorialLine3", tutorial.transform);
		tutorial.line4 = Build.Text ("TutorialLine4", tutorial.transform);
		tutorial.gameObject.SetActive (false);

		GameOverMenu gameOver = main.gameOverMenu = Build.Add<GameOverMenu> ("GameOverMenu", ui);
		gameOver.titleImage = Build.Image ("GameOverTitle", gameOver.transform);
		// Both banners are sprites made by Prefabs.Art that carry only a name.
		gameOver.victoryBanner = Prefabs.Art ("Victory");
		gameOver.defeatBanner = Prefabs.Art ("Defeat");
		gameOver.continueButton = Build.Button ("ContinueButton", gameOver.transform, gameOver, g => g.ContinuePressed ());
		gameOver.restartButton = Build.Button ("RestartButton", gameOver.transform, gameOver, g => g.RestartPressed ());
		gameOver.skipButton = Build.Button ("SkipButton", gameOver.transform, gameOver, g => g.SkipPressed ());
		gameOver.mainMenuButton = Build.Button ("MainMenuButton", gameOver.transform, gameOver, g => g.QuitPressed ());
		gameOver.gameObject.SetActive (false);

		main.actionsPanel = Build.Object ("ActionsPanel", ui);
		Transform actions = main.actionsPanel.transform;
		// The order must match UIMain: 0 Move, 1 Primary, 2 Secondary, 3 Done, because
		// EnableActionsPanel sets interactable by index. main is the listener target only for the
		// persistent-listener form; each click calls MapMain.Instance as it is at that moment.
		main.actionButtons = new Button[] {
			Build.Button ("MoveButton", actions, main, m => MapMain.Instance.StartMovingSelectedUnit ()),
			Build.Button ("PrimaryButton", actions, main, m => MapMain.Instance.SelectedUnitUsePrimarySkill ()),
			Build.Button ("SecondaryButton", actions, main, m => MapMain.Instance.SelectedUnitUseSecondarySkill ()),
			Build.Button ("DoneButton", actions, main, m => MapMain.Instance.SetSelectedUnitDone ())
		};
		// Hidden until UIMain.EnableActionsPanel, and UIMain.Update reads d-pad input only while
		// it is active.
		main.actionsPanel.SetActive (false);

		main.dPadPanel = Build.Image ("DPadPanel", ui).gameObject;
		main.dPadPanel.SetActive (false);

		// The on-screen pause button also goes through TogglePauseMenu and its
		// one-toggle-per-frame check.
		Build.Button ("PauseButton", ui, main, m => m.TogglePauseMenu ());
		main.fadeImage = Build.Image ("Fade", ui);
		// The fade image starts as opaque black and the flash image as fully transparent white.
		main.fadeImage.color = new Color (0f, 0f, 0f, 1f);
		main.flashImage = Build.Image ("Flash", ui);
		main.flashImage.color = new Color (1f, 1f, 1f, 0f);
	}

	/// <summary>
	/// Makes count images named name0, name1 and so on under parent, all white at the given alpha:
	/// ("HPBubble", p, 7, 1f) gives HPBubble0 to HPBubble6.
	/// </summary>
	static Image[] UIImages (string name, Transform parent, int count, float alpha) {
		Image[] images = new Image [count];
		for (int i = 0; i < count; i++) {
			images [i] = Build.Image (name + i, parent);
			images [i].color = new Color (1f, 1f, 1f, alpha);
		}
		return images;
	}
}
