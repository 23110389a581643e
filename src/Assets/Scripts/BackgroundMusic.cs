/*
 * Keeps one background-music player alive across scene loads. It fades the music in from silence
 * when first created and later changes themes: fade out, load the new clip from Resources, fade
 * back in. Static fields hold the active theme and whether it counts as minor.
 */
using UnityEngine;
using System.Collections;

public class BackgroundMusic : MonoBehaviour {

	public AudioSource AudioSource;
	private float fadeInSpeed = 0.2f;
	private float transitionSpeed = 0.8f;
	private IEnumerator fadeCoroutine;

	public static bool CurrentThemeIsMinor = true;
	private static string[] majorThemes = {"Green", "Teal", "Default"};
	private static string currentTheme = "BlackWhite";

	public static BackgroundMusic Instance { get; private set; } 

	/// <summary>
	/// A later copy destroys itself, so only the first instance fades in. At 0.2 volume per second,
	/// that fade reaches full volume in about five seconds.
	/// </summary>
	void Awake() {
		if (Instance != null) {
			Destroy(gameObject);
		} else {
			Instance = this;
			FadeInMusic();	
		} 		

		DontDestroyOnLoad(gameObject);
	}

	void FadeInMusic() {
		AudioSource.volume = 0f;

		fadeCoroutine = FadeIn(fadeInSpeed);
		StartCoroutine(fadeCoroutine);
	}


	IEnumerator FadeIn(float speed) {
		while (AudioSource.volume < 1f) {
			AudioSource.volume = Mathf.Min(AudioSource.volume + speed * Time.deltaTime, 1.0f);
			yield return null;
		}

		yield return null;
	}

	IEnumerator FadeOut(float speed) {
		while (AudioSource.volume > 0f) {
			AudioSource.volume = Mathf.Max(AudioSource.volume - speed * Time.deltaTime, 0.0f);
			yield return null;
		}

		yield return null;
	}

	/// <summary>
	/// Run this through StartCoroutine. An unchanged theme exits at once. If the clip fails to
	/// load, the old clip keeps playing through the fade out and back in.
	/// </summary>
	public IEnumerator SwitchToTheme(string theme) {
		if (theme == currentTheme) yield break;
		ResourceRequest request = Resources.LoadAsync<AudioClip>("Music/CPTTheme_" + theme);
		yield return request;

		// Stops any fade still running so two coroutines never write the volume at the same time.
		if (fadeCoroutine != null) StopCoroutine(fadeCoroutine);

		fadeCoroutine = FadeOut(transitionSpeed);
		yield return StartCoroutine(fadeCoroutine);
		fadeCoroutine = null;

		AudioClip clip = request.asset as AudioClip;
		if (clip != null) {
			currentTheme = theme;
			// Any theme not listed in majorThemes counts as minor.
			CurrentThemeIsMinor = System.Array.IndexOf(majorThemes, theme) == -1;
			AudioSource.clip = clip;
			AudioSource.Play();
		}

		if (fadeCoroutine != null) StopCoroutine(fadeCoroutine);

		fadeCoroutine = FadeIn(transitionSpeed);
		yield return StartCoroutine(fadeCoroutine);
		fadeCoroutine = null;

		yield return null;
	}

}
