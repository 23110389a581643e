/*
 * Copies the inspector's demo flag into VolatileOptions.IsDemo when the component starts.
 */
using UnityEngine;

public class DemoToggle : MonoBehaviour {
	public bool IsDemoMode;

	void Start () {
		VolatileOptions.IsDemo = IsDemoMode;
	}
}
