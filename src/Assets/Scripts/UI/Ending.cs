/*
 * Drives the ending: the camera zooms out, the beam object is activated, and the tile is handed to
 * physics with a sound. The credits then fade in, after which a click or the Action1, Action2 or
 * menu button fades them out and loads the main menu. readyForInput is only true between the
 * credits finishing their fade and the first accepted press, so AnimateOut cannot start twice.
 */
using UnityEngine;
using System.Collections;
using InControl;

public class Ending : MonoBehaviour {
    public Camera MainCamera;
    public GameObject BeamDown;
    public GameObject Tile;
    public AudioSource LowerTileSound;
    public CanvasGroup Credits;

    bool readyForInput;

    float zoomOutSpeed = 0.001f;
    float zoomOutSpeedAccel = 0.02f;
    float zoomOutSpeedMax = 1f;
    float zoomOutAmount = 10f;

    void Start() {
        Credits.alpha = 0f;
        StartCoroutine(AnimateIn());
    }

    IEnumerator AnimateIn() {
        // zoomOutSpeed grows by 0.02 per frame up to 1, so the zoom rate ramps to one unit per
        // second. The size is only checked once per frame, so it can end slightly past 10.
        while(MainCamera.orthographicSize < zoomOutAmount) {
            MainCamera.orthographicSize += zoomOutSpeed * Time.deltaTime;
            zoomOutSpeed = Mathf.Min(zoomOutSpeed + zoomOutSpeedAccel, zoomOutSpeedMax);
            
            yield return null;
        }
        
        yield return new WaitForSeconds(0.5f);

        BeamDown.SetActive(true);
        
        yield return new WaitForSeconds(0.5f);

        LowerTileSound.Play();
        // Making the rigidbody non-kinematic lets gravity take the tile, timed with the lowering
        // sound.
        Tile.GetComponent<Rigidbody>().isKinematic = false;

        yield return new WaitForSeconds(3f);
        
        yield return StartCoroutine(AnimCoroutines.Alpha(Credits, 1f, 1f));

        readyForInput = true;
    }

    void Update() {
        if (!readyForInput) {
            return;
        }

        if (Input.GetMouseButtonDown(0) || InputManager.ActiveDevice.Action1.WasPressed || InputManager.ActiveDevice.Action2.WasPressed || InputManager.ActiveDevice.MenuWasPressed) {
            readyForInput = false;
            StartCoroutine(AnimateOut());
        }
    }

    IEnumerator AnimateOut() {
        yield return StartCoroutine(AnimCoroutines.Alpha(Credits, 0f, 1f));

        VolatileOptions.HasSeenStartScreen = false;

        AsyncOperation load = Application.LoadLevelAsync("MainMenu");

        // Yielding on the async load keeps this coroutine alive until the main menu scene has
        // loaded.
        yield return load;
    }
}
