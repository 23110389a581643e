// Stands in for InControl's InControlInputModule: Action1 submits (clicks) the EventSystem's selected Button.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace InControl {
	public class InControlInputModule : MonoBehaviour {
		internal void Process () {
			if (!InputManager.ActiveDevice.Action1.WasPressed || EventSystem.current == null)
				return;
			GameObject selected = EventSystem.current.currentSelectedGameObject;
			Button button = selected ? selected.GetComponent<Button> () : null;
			if (button && button.interactable && selected.activeInHierarchy)
				button.onClick.Invoke ();
		}
	}
}
