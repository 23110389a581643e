/*
 * Turns controller and keyboard input into cursor steps, tile edits and camera motion, polling the
 * active InControl device every frame. Update pans the camera with the right stick, then runs the
 * demo keys, D-pad hold-to-repeat, left-stick stepping and single presses in that order. A held
 * D-pad therefore gives one step from the press, then repeated steps from the drag pass. Buttons,
 * triggers and bumpers map to CursorMain actions. The drag and left-stick passes share
 * cursorDragSpeed as their interval but keep separate timestamps.
 */
using UnityEngine;

public class CursorEditorInput : MonoBehaviour 
{
	// VARS
	////////////

	public CursorMain cursorMain;
	
	/// <summary>
	/// Time of the last D-pad press, drag start or repeated step; both the start delay and the
	/// repeat interval are measured from it.
	/// </summary>
	private float cursorDragTimestamp;
	private float cursorLeftStickTimestamp;
	/// <summary>
	/// Set once a D-pad direction is held past cursorDragDelay; any D-pad release clears it, even
	/// while another direction stays held.
	/// </summary>
	private bool cursorDragging;
	
	/// <summary>
	/// Seconds of holding before repeating starts; cursorDragSpeed below is the seconds between
	/// repeated steps and also between left-stick steps.
	/// </summary>
	private float cursorDragDelay = 0.2f;
	private float cursorDragSpeed = 0.1f;

	
	// UPDATE
	////////////
	
	private void Update()
	{
		CameraMain.Instance.Move (InControl.InputManager.ActiveDevice.RightStick.Vector);
		
		HandleTempControls();
		HandleCursorDrag();
		HandleCursorLeftStick();
		HandleCursorInput();
	}
	
	private void HandleTempControls()
	{
		// Only active when VolatileOptions.IsDemo is set; P wins over O if both go down in the
		// same frame.
		if (Input.GetKeyDown (KeyCode.P) && VolatileOptions.IsDemo)
		{
			DemoManager.StartNextDemoLevel();
		}
		else if (Input.GetKeyDown (KeyCode.O) && VolatileOptions.IsDemo)
		{
			DemoManager.RestartDemo();
		}
	}
	
	/// <summary>
	/// Trace: a press at t=0 stamps the time, and the step itself comes from HandleCursorInput.
	/// Near t=0.21 the hold passes 0.2 s, so dragging starts and the time is stamped again. The
	/// first repeat lands once another 0.1 s passes, near t=0.32, then about every 0.1 s.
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
		
		// Each held direction is tested on its own, so holding two directions moves the cursor
		// twice in one frame.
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
		
		// The stamp is renewed only after all four checks; renewing it inside the first would make
		// the later directions fail the interval test in that frame.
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
		// The stamp is renewed even when the stick is centred, so a fresh push may wait up to
		// cursorDragSpeed before its first step.
		if ((Time.time - cursorLeftStickTimestamp) < cursorDragSpeed)
		{
			return;
		}
		
		cursorLeftStickTimestamp = Time.time;

		// Each axis is compared with half deflection separately, so a diagonal push past 0.5 on
		// two axes steps twice per pass.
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
		// The else-if chain handles at most one press per frame, with D-pad directions checked
		// first.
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
		else if (InControl.InputManager.ActiveDevice.RightTrigger.WasPressed)
		{
			cursorMain.PerformCursorAction(CursorMain.Action.RaiseTile);
		}
		else if (InControl.InputManager.ActiveDevice.LeftTrigger.WasPressed)
		{
			cursorMain.PerformCursorAction(CursorMain.Action.LowerTile);
		}
		else if (InControl.InputManager.ActiveDevice.RightBumper.WasPressed)
		{
			cursorMain.PerformCursorAction(CursorMain.Action.SwitchAccessoryForward);
		}
		else if (InControl.InputManager.ActiveDevice.LeftBumper.WasPressed)
		{
			cursorMain.PerformCursorAction(CursorMain.Action.SwitchAccessoryBack);
		}
		else if (InControl.InputManager.ActiveDevice.Action4.WasPressed)
		{
			cursorMain.PerformCursorAction(CursorMain.Action.SwitchTileTypeForward);
		}
		else if (InControl.InputManager.ActiveDevice.Action3.WasPressed)
		{
			cursorMain.PerformCursorAction(CursorMain.Action.SwitchTileTypeBack);
		}
	}
}
