/*
 * Keeps one sound player across scene loads: the first instance survives loads and any later copy
 * destroys itself. The static play methods do nothing while no instance exists, so callers need no
 * null checks of their own.
 */
using UnityEngine;

public class SoundSystem : MonoBehaviour {

	public AudioSource ButtonSound;
	public AudioSource ButtonHighlightSound;
	public AudioSource TutorialLineSound;
	public AudioSource UnitHitSound;

	public static SoundSystem Instance { get; private set; }

	void Awake () {
		if (Instance != null) {
			Destroy (gameObject);
		} else {
			Instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}

	public static void PlayButtonSound () {
		if (Instance != null) Instance.ButtonSound.Play ();
	}

	public static void PlayButtonHighlightSound () {
		if (Instance != null) Instance.ButtonHighlightSound.Play ();
	}

	public static void PlayTutorialLineSound () {
		if (Instance != null) Instance.TutorialLineSound.Play ();
	}

	public static void PlayUnitHitSound () {
		if (Instance != null) Instance.UnitHitSound.Play ();
	}
}
