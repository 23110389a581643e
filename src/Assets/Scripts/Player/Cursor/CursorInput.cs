/*
 * Drives the in-game cursor from the active InControl device, the mouse and the keyboard each
 * frame. Right-stick and screen-edge camera panning, demo keys, zoom and pause always run. D-pad
 * moves with drag repeat, click and deselect run only while input is enabled and unchanged this
 * frame; otherwise the bumpers and Action2 cycle through units instead. Other code switches
 * between the two modes through SetInputEnabled.
 */
using UnityEngine;

public class CursorInput : MonoBehaviour
{
	// VARS
	////////////
	
	public CursorMain cursorMain;
	
	private bool InputEnabled = true;
	/// <summary>
	/// Set by SetInputEnabled and cleared at the end of Update, so exactly the first Update after
	/// the call skips the cursor handlers. A press that the switching code read in the same frame
	/// is therefore not also handled as a cursor action.
	/// </summary>
	private bool InputChangedThisTick;
	
	private float cursorDragTimestamp;
	private float cursorLeftStickTimestamp;
	private bool cursorDragging;
	
	private float cursorDragDelay = 0.2f;
	private float cursorDragSpeed = 0.1f;
	

	
	// UPDATE
	////////////
	
	private void Update()
	{
		CameraMain.Instance.Move (InControl.InputManager.ActiveDevice.RightStick.Vector);
		
		HandleMousePanning();
		HandleTempControls();
		
		// On a frame where the mode just changed, the else branch runs whatever the new value is.
		if (InputEnabled && !InputChangedThisTick)
		{
			HandleCursorDrag();
			HandleCursorInput();
		}
		else
		{
			HandleCursorInputWhenDisabled();
		}
		
		HandleCursorInputAlwaysEnabled();
		
		InputChangedThisTick = false;
	}
	
	private void HandleMousePanning()
	{
		// A 5-pixel square in the bottom-right corner turns off edge panning altogether.
		if (Input.mousePosition.x > (Screen.width - 5) &&
		    Input.mousePosition.y < 5)
		{
			return;
		}
		
		// Mouse coordinates are pixels from the bottom-left, and the axes are tested separately,
		// so the other corners pan diagonally. With a 1920-pixel-wide screen, x = 1917 is past
		// 1915 and pans right by one unit each frame.
		if (Input.mousePosition.x < 5)
		{
			CameraMain.Instance.Move(new Vector2(-1, 0));
		}
		else if (Input.mousePosition.x > (Screen.width - 5))
		{
			CameraMain.Instance.Move(new Vector2(1, 0));
		}

		if (Input.mousePosition.y < 5)
		{
			CameraMain.Instance.Move(new Vector2(0, -1));
		}
		else if (Input.mousePosition.y > (Screen.height - 5))
		{
			CameraMain.Instance.Move(new Vector2(0, 1));
		}
	}
	
	private void HandleTempControls()
	{
		if (Input.GetKeyDown (KeyCode.P) && VolatileOptions.IsDemo)
		{
			DemoManager.StartNextDemoLevel();
		}
		else if (Input.GetKeyDown (KeyCode.O) && VolatileOptions.IsDemo)
		{
			DemoManager.RestartDemo();
		}
	}
	
	public void SetInputEnabled (bool enabled)
	{
		InputEnabled = enabled;
		InputChangedThisTick = true;
	}
	
	public bool GetInputEnabled()
	{
		return InputEnabled;
	}
	
	
	
	/// <summary>
	/// Same hold-to-repeat scheme as CursorEditorInput: the first step comes from HandleCursorInput
	/// on the press. Repeats begin after cursorDragDelay, then follow every cursorDragSpeed
	/// seconds, and any D-pad release stops them.
	/// </summary>
	private void HandleCursorDrag()
	{
		if (InControl.InputManager.ActiveDevice.DPadUp.WasPressed ||
		    InControl.InputManager.ActiveDevice.DPadDown.WasPressed ||
		    InControl.InputManager.ActiveDevice.DPadLeft.WasPressed ||
		    InControl.InputManager.ActiveDevice.DPadRight.WasPressed)
		{
			cursorDragTimestamp = Time.time;
		}
		
		if (InControl.InputManager.ActiveDevice.DPadUp.IsPressed ||
		    InControl.InputManager.ActiveDevice.DPadDown.IsPressed ||
		    InControl.InputManager.ActiveDevice.DPadLeft.IsPressed ||
		    InControl.InputManager.ActiveDevice.DPadRight.IsPressed)
		{
			if (Time.time - cursorDragTimestamp > cursorDragDelay)
			{
				cursorDragging = true;
				cursorDragTimestamp = Time.time;
			}
		}
		
		if (InControl.InputManager.ActiveDevice.DPadUp.WasReleased ||
		    InControl.InputManager.ActiveDevice.DPadDown.WasReleased ||
		    InControl.InputManager.ActiveDevice.DPadLeft.WasReleased ||
		    InControl.InputManager.ActiveDevice.DPadRight.WasReleased)
		{
			cursorDragging = false;
		}
		
		if (InControl.InputManager.ActiveDevice.DPadUp.IsPressed &&
		    cursorDragging &&
		    (Time.time - cursorDragTimestamp) > cursorDragSpeed)
		{
			cursorMain.MoveCursor(Pathing.Direction.Up);
		}
		
		if (InControl.InputManager.ActiveDevice.DPadDown.IsPressed &&
		    cursorDragging &&
		    (Time.time - cursorDragTimestamp) > cursorDragSpeed)
		{
			cursorMain.MoveCursor(Pathing.Direction.Down);
		}
		
		if (InControl.InputManager.ActiveDevice.DPadLeft.IsPressed &&
		    cursorDragging &&
		    (Time.time - cursorDragTimestamp) > cursorDragSpeed)
		{
			cursorMain.MoveCursor(Pathing.Direction.Left);
		}
		
		if (InControl.InputManager.ActiveDevice.DPadRight.IsPressed &&
		    cursorDragging &&
		    (Time.time - cursorDragTimestamp) > cursorDragSpeed)
		{
			cursorMain.MoveCursor(Pathing.Direction.Right);
		}
		
		// Renewed only after all four direction checks, so each held direction passes the interval
		// test in the same frame.
		if (InControl.InputManager.ActiveDevice.DPadUp.IsPressed ||
		    InControl.InputManager.ActiveDevice.DPadDown.IsPressed ||
		    InControl.InputManager.ActiveDevice.DPadLeft.IsPressed ||
		    InControl.InputManager.ActiveDevice.DPadRight.IsPressed)
		{
			if (cursorDragging && (Time.time - cursorDragTimestamp) > cursorDragSpeed)
			{
				cursorDragTimestamp = Time.time;
			}
		}
	}
	
	private void HandleCursorLeftStick()
	{
		if ((Time.time - cursorLeftStickTimestamp) < cursorDragSpeed)
		{
			return;
		}
		
		cursorLeftStickTimestamp = Time.time;

		if (InControl.InputManager.ActiveDevice.LeftStickUp.Value > 0.5f)
		{
			cursorMain.MoveCursor(Pathing.Direction.Up);
		}
		
		if (InControl.InputManager.ActiveDevice.LeftStickDown.Value > 0.5f)
		{
			cursorMain.MoveCursor(Pathing.Direction.Down);
		}
		
		if (InControl.InputManager.ActiveDevice.LeftStickLeft.Value > 0.5f)
		{
			cursorMain.MoveCursor(Pathing.Direction.Left);
		}
		
		if (InControl.InputManager.ActiveDevice.LeftStickRight.Value > 0.5f)
		{
			cursorMain.MoveCursor(Pathing.Direction.Right);
		}
	}
	
	private void HandleCursorInput()
	{
		// At most one press is handled per frame, D-pad first; this mode maps only movement, click
		// and deselect.
		if (InControl.InputManager.ActiveDevice.DPadUp.WasPressed)
		{
			cursorMain.MoveCursor(Pathing.Direction.Up);
		}
		else if (InControl.InputManager.ActiveDevice.DPadDown.WasPressed)
		{
			cursorMain.MoveCursor(Pathing.Direction.Down);
		}
		else if (InControl.InputManager.ActiveDevice.DPadLeft.WasPressed)
		{
			cursorMain.MoveCursor(Pathing.Direction.Left);
		}
		else if (InControl.InputManager.ActiveDevice.DPadRight.WasPressed)
		{
			cursorMain.MoveCursor(Pathing.Direction.Right);
		}
		else if (InControl.InputManager.ActiveDevice.Action1.WasPressed)
		{
			cursorMain.PerformCursorAction(CursorMain.Action.ClickTile);
		}
		else if (InControl.InputManager.ActiveDevice.Action2.WasPressed)
		{
			cursorMain.PerformCursorAction(CursorMain.Action.Deselect);
		}
	}
	
	
	
	/// <summary>
	/// One action per frame: the bumpers step forward or back through units ordered by distance,
	/// and Action2 returns to the first player's first unit.
	/// </summary>
	private void HandleCursorInputWhenDisabled()
	{
		if (InControl.InputManager.ActiveDevice.RightBumper.WasPressed)
		{
			cursorMain.PerformCursorAction(CursorMain.Action.CycleUnitsForward);
		}
		else if (InControl.InputManager.ActiveDevice.LeftBumper.WasPressed)
		{
			cursorMain.PerformCursorAction(CursorMain.Action.CycleUnitsBackward);
		}
		else if (InControl.InputManager.ActiveDevice.Action2.WasPressed)
		{
			cursorMain.PerformCursorAction(CursorMain.Action.StopCycling);
		}
	}
	
	private void HandleCursorInputAlwaysEnabled()
	{
		// Triggers zoom on every frame they are held; the Menu button toggles pause only when
		// neither trigger is down.
		if (InControl.InputManager.ActiveDevice.RightTrigger.IsPressed)
		{
			CameraMain.Instance.ZoomIn();
		}
		else if (InControl.InputManager.ActiveDevice.LeftTrigger.IsPressed)
		{
			CameraMain.Instance.ZoomOut();
		}
		else if (InControl.InputManager.ActiveDevice.MenuWasPressed)
		{
			UIMain.Instance.TogglePauseMenu();
		}
		
		// Escape toggles unless the menu is showing with its buttons disabled; the condition
		// reduces to !IsVisible() || buttonsEnabled.
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			if (!PauseMenu.IsVisible() || (PauseMenu.IsVisible() && PauseMenu.Instance.buttonsEnabled))
			{
				UIMain.Instance.TogglePauseMenu();
			}
		}
	}
}
