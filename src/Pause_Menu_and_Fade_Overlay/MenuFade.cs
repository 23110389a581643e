/*
 * Fades a menu in as soon as it is created: first the background to its authored alpha, then the
 * group to full. On request it fades the menu out in reverse order and destroys it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MenuFade : MonoBehaviour 
{
	public Image Background;
	public CanvasGroup Group;
	public float FadeSpeed = 0.2f;
	/// <summary>
	/// Read in Awake before the background is set to 0, so the fade-in knows which alpha to return
	/// to.
	/// </summary>
	private float originalBackgroundAlpha = 1f;

	void Awake()
	{
		originalBackgroundAlpha = Background.color.a;
		Background.color = new Color(Background.color.r, Background.color.g, Background.color.b, 0f);
		Group.alpha = 0f;
		StartCoroutine(Co_In());
	}

	IEnumerator Co_In()
	{
		yield return StartCoroutine(AnimCoroutines.Alpha(Background, originalBackgroundAlpha, FadeSpeed));
		yield return StartCoroutine(AnimCoroutines.Alpha(Group, 1f, FadeSpeed));
	}
	
	IEnumerator Co_Out()
	{
		yield return StartCoroutine(AnimCoroutines.Alpha(Group, 0f, FadeSpeed));
		yield return StartCoroutine(AnimCoroutines.Alpha(Background, 0f, FadeSpeed));
	}

	/// <summary>
	/// Input is cut before the fade starts. After fading, both the group's object and this object
	/// are destroyed.
	/// </summary>
	public IEnumerator Co_OutAndClose()
	{
		Group.blocksRaycasts = false;
		Group.interactable = false;
		
		yield return StartCoroutine(Co_Out());
		
		Destroy(Group.gameObject);
		Destroy(gameObject);
	}
}
