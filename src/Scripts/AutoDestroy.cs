/*
 * Destroys its own object Delay seconds after start. It can optionally survive scene loads until
 * then.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {

	public float Delay;
	public bool DoNotDestroyOnLoad = true;
	
	// Use this for initialization
	void Start () {
		if (DoNotDestroyOnLoad)
			DontDestroyOnLoad(gameObject);

		Destroy(gameObject, Delay);
	}
}
