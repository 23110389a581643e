/*
 * Drives one map tile's GameObject from its TileModel: material and movement flags from its type,
 * an optional accessory child, its height from its elevation, and range highlighting. Init needs
 * tileModel set, and it rebuilds everything from the model; the editor and bridge methods change
 * the model and then call Init again. Colors go through one delayed paint coroutine, so a new
 * request cancels a pending one. Elevation changes animate into place and report to MapMain.
 * Dropping below 1 turns a tile that can fall into an Empty physics body.
 */
using System;
using System.Collections;
using UnityEngine;

public class TileMain : MonoBehaviour {

	/// <summary>
	/// World height of one elevation step: elevation 3 puts the tile at y 1.5.
	/// </summary>
	public static float ElevPerStep = 0.5f;

	static Color moveColor = new Color (0.6f, 0.85f, 1f, 1f);
	static Color skillColor = new Color (1f, 0.6f, 0.4f, 1f);
	static Color maxSkillColor = new Color (1f, 0.85f, 0.75f, 1f);

	public TileModel tileModel;
	public string mapTileset;

	public Renderer tileRenderer;
	public Rigidbody body;
	public ShadowMain shadow;
	public GameObject ripple;

	/// <summary>
	/// Set only by the SetIn...Range methods and ClearRange; the Preview methods recolor the tile
	/// without touching these flags.
	/// </summary>
	[HideInInspector]
	public bool isInMoveRange;
	[HideInInspector]
	public bool isInSkillRange;

	/// <summary>
	/// Instance spawned under this tile for tileModel.Accessory; AddAccessory destroys and replaces
	/// it.
	/// </summary>
	GameObject accessory;
	/// <summary>
	/// Kept so a new Paint can stop a paint that is still waiting out its delay.
	/// </summary>
	IEnumerator paintCoroutine;

	/// <summary>
	/// Can run again on the same tile: ApplyType makes a fresh material and AddAccessory destroys
	/// the old accessory, so the look is rebuilt from the model. Elevation is applied last by
	/// snapping y.
	/// </summary>
	public virtual void Init () {
		ApplyType ();
		AddAccessory ();
		if (shadow != null) {
			shadow.SetZOrderFromPosition (tileModel.PosX, tileModel.PosZ);
			shadow.LoadTheme ();
		}
		UnsafeJumpToElevation (tileModel.Elevation);
	}

	void ApplyType () {
		string type = tileModel.Type;
		// Each tile gets its own Material copy, so Paint's color changes affect only this tile and
		// not the shared one in MapMain.tileMaterials.
		tileRenderer.material = new Material (MapMain.Instance.tileMaterials [type]);
		// A type keeps each ability unless it is listed in the matching TileModel array;
		// Array.IndexOf returns -1 when it is absent.
		tileModel.CanElevate (Array.IndexOf (TileModel.UnelevatableTiles, type) < 0);
		tileModel.CanFall (Array.IndexOf (TileModel.InfallableTiles, type) < 0);
		tileModel.CanTraverse (Array.IndexOf (TileModel.ImpassableTiles, type) < 0);
	}

	public Vector2 GetIndex () {
		return new Vector2 (tileModel.PosX, tileModel.PosZ);
	}

	public int GetElevation () {
		return tileModel.Elevation;
	}

	public string GetTileType () {
		return tileModel.Type;
	}

	public bool IsElevatable () {
		return tileModel.CanElevate ();
	}

	// Painting

	public void SetInMoveRange (bool inRange, float delay) {
		isInMoveRange = inRange;
		Paint (inRange ? moveColor : Color.white, delay);
	}

	public void SetInSkillRange (bool inRange, float delay = 0f) {
		isInSkillRange = inRange;
		Paint (inRange ? skillColor : Color.white, delay);
		// The accessory is tinted along with the tile, with the same delay, when it carries an
		// AccessoryMain.
		AccessoryMain accessoryMain = accessory != null ? accessory.GetComponent<AccessoryMain> () : null;
		if (accessoryMain != null) {
			accessoryMain.SetInSkillRange (inRange, delay, Color.white, skillColor);
		}
	}

	/// <summary>
	/// Only the color changes; isInMoveRange and isInSkillRange keep their values.
	/// </summary>
	public void PreviewInMoveRange (float delay) {
		Paint (moveColor, delay);
	}

	public void PreviewInSkillRange (float delay) {
		Paint (skillColor, delay);
	}

	public void PreviewInMaxSkillRange (float delay) {
		Paint (maxSkillColor, delay);
	}

	public void ClearRange () {
		isInMoveRange = false;
		isInSkillRange = false;
		// With zero delay the color is set within this call, because PaintAfter skips the wait and
		// StartCoroutine runs it up to its end.
		Paint (Color.white, 0f);
		if (accessory != null && accessory.GetComponent<AccessoryMain> () != null) {
			accessory.GetComponent<AccessoryMain> ().ResetMaterial ();
		}
	}

	void Paint (Color color, float delay) {
		// Only one paint can be pending: after Paint with delay 0.3 and then Paint with delay 0.1,
		// only the second color appears.
		if (paintCoroutine != null) {
			StopCoroutine (paintCoroutine);
		}
		paintCoroutine = PaintAfter (color, delay);
		StartCoroutine (paintCoroutine);
	}

	IEnumerator PaintAfter (Color color, float delay) {
		if (delay > 0f) {
			yield return new WaitForSeconds (delay);
		}
		tileRenderer.material.color = color;
	}

	// Elevation

	public void ChangeElevation (int deltaElevation) {
		// Tiles that cannot elevate ignore the request. For example, elevation 2 with delta -3
		// gives -1: a tile that can fall falls, and any other tile stops at 1.
		if (!tileModel.CanElevate ()) {
			return;
		}
		int elevation = tileModel.Elevation + deltaElevation;
		if (elevation < 1) {
			if (tileModel.CanFall ()) {
				Fall ();
				return;
			}
			elevation = 1;
		}
		tileModel.Elevation = elevation;
		// Animates over 0.3 seconds, with MapMain.TileDidRise passed as the callback.
		MoveIntoPlace (0.3f);
	}

	void Fall () {
		// The tile becomes Empty at elevation 0, ApplyType reloads the material and flags for that
		// type, and physics then takes over its motion.
		tileModel.Type = "Empty";
		tileModel.Elevation = 0;
		ApplyType ();
		body.isKinematic = false;
		body.useGravity = true;
		MapMain.Instance.TileDidFall ();
	}

	public void StopFalling () {
		body.isKinematic = true;
		body.useGravity = false;
		body.velocity = Vector3.zero;
	}

	/// <summary>
	/// Stops any physics fall and resets the model to a plain tile with no accessory at
	/// groundZero's elevation. Init snaps the tile to that height, so the start position is put
	/// back and MoveIntoPlace animates the rise over 0.5 seconds.
	/// </summary>
	public void RaiseForBridge (TileMain groundZero) {
		StopFalling ();
		Vector3 start = transform.position;
		tileModel.Type = "Tile";
		tileModel.Accessory = "None";
		tileModel.Elevation = groundZero.GetElevation ();
		Init ();
		transform.position = start;
		MoveIntoPlace (0.5f);
	}

	void MoveIntoPlace (float time) {
		// Only y changes; the tile keeps its x and z.
		Vector3 target = new Vector3 (transform.position.x, tileModel.Elevation * ElevPerStep, transform.position.z);
		StartCoroutine (AnimCoroutines.Translate (transform, target, time, MapMain.Instance.TileDidRise));
	}

	/// <summary>
	/// Sets the elevation and height directly: no animation, no CanElevate or fall check and no
	/// MapMain callback.
	/// </summary>
	public void UnsafeJumpToElevation (int elevation) {
		tileModel.Elevation = elevation;
		transform.position = new Vector3 (transform.position.x, elevation * ElevPerStep, transform.position.z);
	}

	// Editor

	public void SwitchTileTypeBy (int deltaType) {
		tileModel.Type = Cycle (TileModel.TileTypes, tileModel.Type, deltaType);
		// Every type other than Empty needs elevation of at least 1, so cycling from Empty to
		// another type lifts the tile to 1.
		if (tileModel.Type != "Empty" && tileModel.Elevation < 1) {
			tileModel.Elevation = 1;
		}
		Init ();
	}

	public void SwitchAccessoryBy (int deltaAccessory) {
		tileModel.Accessory = Cycle (TileModel.AccessoryTypes, tileModel.Accessory, deltaAccessory);
		AddAccessory ();
	}

	static string Cycle (string[] list, string current, int delta) {
		int n = list.Length;
		// Wraps in both directions: with 4 entries, index 0 and delta -1 gives ((-1 % 4) + 4) % 4
		// = 3. An unknown current value has IndexOf -1, so delta 1 lands on index 0.
		return list [((Array.IndexOf (list, current) + delta) % n + n) % n];
	}

	public void AddAccessory () {
		if (accessory != null) {
			Destroy (accessory);
			accessory = null;
		}
		// None means no accessory; any other name is loaded from the Accessories resources folder.
		if (tileModel.Accessory != "None") {
			accessory = Instantiate (Resources.Load ("Accessories/" + tileModel.Accessory, typeof (GameObject)) as GameObject,
				transform.position, Quaternion.identity) as GameObject;
			// Parenting makes the accessory follow the tile's moves, including a fall.
			accessory.transform.parent = transform;
		}
	}

	public void AnimateAsHoloTile () {
		// Sets the color directly rather than through Paint, so a pending paint can still
		// overwrite it.
		tileRenderer.material.color = new Color (0.6f, 0.9f, 1f, 0.5f);
	}

	public void EmitRipple () {
		Instantiate (ripple, transform.position, Quaternion.identity);
	}
}
