/*
 * Logs a console line for each control of the active InControl device that was pressed this frame,
 * checking face buttons, triggers, bumpers, the D-pad, stick axes and stick buttons in turn. Each
 * check is its own if, so several presses in one frame each log.
 */
using InControl;
using UnityEngine;

public class InputTest : MonoBehaviour {

    void Update() {

        // WasPressed is true only on the frame a control turns pressed, so holding a button logs
        // once.
        if (InputManager.ActiveDevice.Action1.WasPressed) {
            Debug.Log("Action1 pressed");
        }

        if (InputManager.ActiveDevice.Action2.WasPressed) {
            Debug.Log("Action2 pressed");
        }

        if (InputManager.ActiveDevice.Action3.WasPressed) {
            Debug.Log("Action3 pressed");
        }

        if (InputManager.ActiveDevice.Action4.WasPressed) {
            Debug.Log("Action4 pressed");
        }

        // Triggers are analog but use the same WasPressed test as the buttons.
        if (InputManager.ActiveDevice.LeftTrigger.WasPressed) {
            Debug.Log("LeftTrigger pressed");
        }

        if (InputManager.ActiveDevice.RightTrigger.WasPressed) {
            Debug.Log("RightTrigger pressed");
        }

        if (InputManager.ActiveDevice.LeftBumper.WasPressed) {
            Debug.Log("LeftBumper pressed");
        }

        if (InputManager.ActiveDevice.RightBumper.WasPressed) {
            Debug.Log("RightBumper pressed");
        }

        if (InputManager.ActiveDevice.DPadUp.WasPressed) {
            Debug.Log("DPadUp pressed");
        }

        if (InputManager.ActiveDevice.DPadDown.WasPressed) {
            Debug.Log("DPadDown pressed");
        }

        if (InputManager.ActiveDevice.DPadLeft.WasPressed) {
            Debug.Log("DPadLeft pressed");
        }

        if (InputManager.ActiveDevice.DPadRight.WasPressed) {
            Debug.Log("DPadRight pressed");
        }

        // Stick axes are tested the same way, so a push logs its axis once rather than every frame
        // it is held.
        if (InputManager.ActiveDevice.LeftStickX.WasPressed) {
            Debug.Log("LeftStickX pressed");
        }

        if (InputManager.ActiveDevice.LeftStickY.WasPressed) {
            Debug.Log("LeftStickY pressed");
        }

        if (InputManager.ActiveDevice.LeftStickButton.WasPressed) {
            Debug.Log("LeftStickButton pressed");
        }

        if (InputManager.ActiveDevice.RightStickX.WasPressed) {
            Debug.Log("RightStickX pressed");
        }

        if (InputManager.ActiveDevice.RightStickY.WasPressed) {
            Debug.Log("RightStickY pressed");
        }

        // Stick buttons are the clicks of the sticks, separate from their axes above.
        if (InputManager.ActiveDevice.RightStickButton.WasPressed) {
            Debug.Log("RightStickButton pressed");
        }
    }
}
