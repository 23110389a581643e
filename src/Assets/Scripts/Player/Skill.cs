/*
 * Base for unit skills: holds range and charge, runs the aiming input loop, and sets up or
 * restores map and UI state around aiming. Initiate enters aiming mode. Update then maps D-pad
 * presses to Aim calls, Action1 to the Fire coroutine and Action2 to Cancel. AfterFire or Cancel
 * leaves aiming mode. The base Aim and Fire only log.
 */
using UnityEngine;
using System.Collections;

public class Skill : MonoBehaviour 
{
	// VARS
	////////////

	public UnitMain unitMain;
	
	public int range = 1;
	/// <summary>
	/// Raised by IncrementCharge up to maxCharge; CanBeUsed needs any nonzero charge and
	/// UsedThisTurn false.
	/// </summary>
	public int charge = 0;
	public int maxCharge = 3;
	[HideInInspector] public bool UsedThisTurn = false;
	
	protected bool InputEnabled = false;
	protected bool InputChangedThisTick = false;
	
	protected int tilesInRange = 0;
	/// <summary>
	/// While set, Cancel does nothing; Initiate and AfterFire clear it.
	/// </summary>
	protected bool busyFiring = false;
	
	
	
	// SKill DEFAULTS
	////////////
	
	protected virtual bool freeformSkill { get { return false; } }
	/// <summary>
	/// Both defaults are false; derived skills override them, and IsFreeformSkill and
	/// AimsAtEmptyTiles expose them.
	/// </summary>
	protected virtual bool aimsAtEmptyTiles { get { return false; } }
	
	
	
	// UPDATE
	////////////

	private void Update()
	{
		// only handle input if 
		// a) you are NOT in the first frame of the the input changing
		// AND
		// b) the input is enabled
		if (InputEnabled && !InputChangedThisTick)
		{
			// HANDLE INPUT
			if (InControl.InputManager.ActiveDevice.DPadUp.WasPressed)
			{
				AimUp();
			}
			else if (InControl.InputManager.ActiveDevice.DPadDown.WasPressed)
			{
				AimDown();
			}
			else if (InControl.InputManager.ActiveDevice.DPadLeft.WasPressed)
			{
				AimLeft();
			}
			else if (InControl.InputManager.ActiveDevice.DPadRight.WasPressed)
			{
				AimRight();
			}
			else if (InControl.InputManager.ActiveDevice.Action1.WasPressed)
			{
				StartCoroutine (Fire());
			}
			else if (InControl.InputManager.ActiveDevice.Action2.WasPressed)
			{
				Cancel();
			}
		}
		
		// Cleared on every Update, enabled or not, so the skip lasts exactly one Update.
		InputChangedThisTick = false;
	}
	
	protected void SetInputEnabled (bool enabled)
	{
		InputEnabled = enabled;
		InputChangedThisTick = true;
	}
	
	
	
	// USAGE
	////////////
	
	public void IncrementCharge()
	{
		// Clamped: at charge 3 with maxCharge 3, another increment leaves 3; the UI refreshes
		// either way.
		charge = Mathf.Min (charge + 1, maxCharge);
		
		UIMain.Instance.Refresh();
	}
	
	public virtual bool CanBeUsed()
	{
		return (charge != 0 && !UsedThisTurn);
	}
	
	
	
	// AIMING
	////////////
	
	public virtual void Initiate()
	{	
		MapMain.Instance.HideActionsPanel();
		MapMain.Instance.UnpaintTiles();
		// Unit colliders stay off while aiming; Cancel turns them back on.
		MapMain.Instance.SetUnitCollidersEnabled (false);
		
		SetInputEnabled (true);
		busyFiring = false;
		unitMain.isAimingSkill = true;
		unitMain.currentSkill = this;
		
		AimDefault();
		
		UIMain.Instance.EnableDPadPanel();
	}
	
	public void DoFireCoroutine()
	{
		StartCoroutine(Fire());
	}
	
	public virtual IEnumerator Fire()
	{
		Debug.Log("You forgot to override the Fire method!");
		
		return null;
	}
	
	/// <summary>
	/// Leaves firing: clears paint and selection, stops input and sets UsedThisTurn, which makes
	/// CanBeUsed false until that flag is cleared.
	/// </summary>
	protected void AfterFire()
	{
		MapMain.Instance.UnpaintTiles();
		MapMain.Instance.DeselectSelection();
		
		SetInputEnabled (false);
		
		busyFiring = false;
		UsedThisTurn = true;
		unitMain.isAimingSkill = false;
		unitMain.UsedSkill();
	}
	
	public virtual void Cancel()
	{
		if (!busyFiring)
		{
			unitMain.isAimingSkill = false;
			MapMain.Instance.MoveCursorToSelectedUnit();
			
		    MapMain.Instance.SetUnitCollidersEnabled (true);
		    MapMain.Instance.UnpaintTiles();
		    MapMain.Instance.ShowActionsPanel();
		    
		    SetInputEnabled(false);
		    
		    MapMain.Instance.DisplayInfoAtCursor();
		    MapMain.Instance.cursor.GetComponent<CursorMain>().StartIdleAnimation();
		    
		    UIMain.Instance.DisableDPadPanel();
		}
	}
	
	protected virtual void Aim (Vector2 direction)
	{
		Debug.Log("You forgot to override the Aim method!");
	}
	
	/// <summary>
	/// Default aim is up, (0, 1), and AimOpposite falls back to this unless overridden.
	/// </summary>
	public virtual void AimDefault()
	{
		AimUp();
	}
	
	public virtual void AimUp()
	{
		Aim (new Vector2(0, 1));
	}
	
	public virtual void AimDown()
	{
		Aim (new Vector2(0, -1));
	}
	
	public virtual void AimLeft()
	{
		Aim (new Vector2(-1, 0));
	}
	
	public virtual void AimRight()
	{
		Aim (new Vector2(1, 0));
	}

	public virtual void AimOpposite()
	{
		AimDefault();
	}
	
	public virtual void SetRange()
	{
		
	}
	
	public void SetRange (int newRange)
	{
		range = newRange;
	}
	
	public bool IsFreeformSkill()
	{
		return freeformSkill;
	}
	
	public bool AimsAtEmptyTiles()
	{
		return aimsAtEmptyTiles;
	}
	
	public bool HasTilesInRange()
	{
		return (tilesInRange > 0);
	}
}
