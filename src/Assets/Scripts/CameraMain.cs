/*
 * Keeps a ground focus point and moves the camera transform by the same amount whenever that point
 * changes, so the camera keeps its ViewOffset from it while panning, gliding or jumping to a tile.
 * Awake aims the camera along -ViewOffset and works out the starting focus from the placed
 * position. Every move then goes through SetFocus, which applies only the change. MoveToIndex
 * replaces any glide still running. Zoom changes only the orthographic size, within fixed bounds.
 */
using UnityEngine;
using System.Collections;

// Sits at ViewOffset from the ground point (x, 0, z) of the tile index it looks at.
public class CameraMain : MonoBehaviour {

	public static CameraMain Instance { get; private set; }

	public MapModel mapModel;

	/// <summary>
	/// Looking along the negation, (10, -10, 10), gives a diagonal view tilted down at the ground.
	/// </summary>
	private static readonly Vector3 ViewOffset = new Vector3 (-10, 10, -10);
	private float panSpeed = 5f;
	private float glideSpeed = 12f;
	private float zoomSpeed = 4f;
	private float minZoom = 3f;
	private float maxZoom = 10f;
	private Vector3 focus;
	private Coroutine glide;

	void Awake () {
		Instance = this;
		transform.rotation = Quaternion.LookRotation (-ViewOffset);
		// The focus is the point the camera sits ViewOffset away from: a camera placed at (-10,
		// 10, -10) focuses on the origin.
		focus = transform.position - ViewOffset;
	}

	public void FocusAtIndex (int x, int z) {
		SetFocus (new Vector3 (x, 0, z));
	}

	public void MoveToIndex (Vector2 index) {
		// Stopping the previous glide stops two coroutines from pulling the focus toward different
		// targets in the same frame.
		if (glide != null) StopCoroutine (glide);
		glide = StartCoroutine (Glide (new Vector3 (index.x, 0, index.y)));
	}

	private IEnumerator Glide (Vector3 target) {
		// Exact equality ends the loop because MoveTowards returns the target itself once it is
		// within one step; at glideSpeed 12 and 60 fps a step is 0.2.
		while (focus != target) {
			SetFocus (Vector3.MoveTowards (focus, target, glideSpeed * Time.deltaTime));
			yield return null;
		}
	}

	// screen right is (1, 0, -1) and screen up (1, 0, 1) on the ground
	public void Move (Vector2 direction) {
		if (direction == Vector2.zero) return;
		// Input (1, 0) adds (1, 0, -1) and (0, 1) adds (1, 0, 1), each times panSpeed * deltaTime;
		// (1, 1) adds (2, 0, 0).
		Vector3 f = focus + new Vector3 (direction.x + direction.y, 0, direction.y - direction.x) * panSpeed * Time.deltaTime;
		// Clamping keeps the focus within tile indices 0..Width-1 and 0..Length-1; glides from
		// MoveToIndex go through SetFocus without this clamp.
		SetFocus (new Vector3 (Mathf.Clamp (f.x, 0, mapModel.Width - 1), 0, Mathf.Clamp (f.z, 0, mapModel.Length - 1)));
	}

	public void ZoomIn () {
		Camera cam = GetComponent<Camera> ();
		// A smaller orthographic size shows less of the map, so zooming in shrinks it, with
		// minZoom as the floor.
		cam.orthographicSize = Mathf.Max (cam.orthographicSize - zoomSpeed * Time.deltaTime, minZoom);
	}

	public void ZoomOut () {
		Camera cam = GetComponent<Camera> ();
		cam.orthographicSize = Mathf.Min (cam.orthographicSize + zoomSpeed * Time.deltaTime, maxZoom);
	}

	// relative, so a CameraShake offset on top is kept
	private void SetFocus (Vector3 newFocus) {
		transform.position += newFocus - focus;
		focus = newFocus;
	}
}
