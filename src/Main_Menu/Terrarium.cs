/*
 * Animates one level globe: a looping selection ring, an optional alpha pulse, and whether its
 * Button accepts clicks. SetAsSelected(false) stops the coroutine stored in animation and resets
 * the ring to hidden at full opacity. The pulse loop restarts itself while isPulsing is set and
 * clears pulse when it ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Terrarium : MonoBehaviour 
{
	public Image SelectedRing;

	private bool isUnlocked = false;
	private bool isPulsing = false;
	IEnumerator pulse;
	IEnumerator animation;

	public void SetAsSelected(bool selected)
	{
		if(selected) 
		{
			animation = EnterAnimateAsSelected();
			StartCoroutine(animation);
		}
		else
		{
			if(animation != null) 
			{
				StopCoroutine(animation);
			}
			SelectedRing.color = new Color(1f, 1f, 1f, 1f);
			SelectedRing.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
		}
	}

	public void SetAsUnlocked(bool unlocked)
	{
		isUnlocked = unlocked;
		GetComponent<Button>().interactable = isUnlocked;
	}

	/// <summary>
	/// Flashes the ring at full size and fades it over 0.5 seconds. It then starts the repeating
	/// AnimateAsSelected loop.
	/// </summary>
	IEnumerator EnterAnimateAsSelected() 
	{	
		SelectedRing.color = new Color(1f, 1f, 1f, 1f);
		SelectedRing.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		animation = AnimCoroutines.Alpha(SelectedRing, 0f, 0.5f);
		yield return StartCoroutine(animation); 

		animation = AnimateAsSelected();
		StartCoroutine(animation);
	}

	/// <summary>
	/// Each cycle grows the ring from zero to full scale over 0.5 seconds, fades it over 0.5
	/// seconds and hides it. It then starts the next cycle as a new coroutine.
	/// </summary>
	IEnumerator AnimateAsSelected()
	{
		SelectedRing.color = new Color(1f, 1f, 1f, 1f);
		SelectedRing.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);

		animation = AnimCoroutines.ScaleSmooth(SelectedRing.transform, new Vector3(1f, 1f, 1f), 0.5f);
		yield return StartCoroutine(animation);

		animation = AnimCoroutines.Alpha(SelectedRing, 0f, 0.5f);
		yield return StartCoroutine(animation);
		SelectedRing.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);

		animation = AnimateAsSelected();
		StartCoroutine(animation);
	}

	/// <summary>
	/// The null check keeps a single pulse loop. A call while a loop is running only sets isPulsing
	/// again.
	/// </summary>
	public void StartPulsingIfUnlocked() 
	{
		if(isUnlocked) 
		{
			isPulsing = true;
			if(pulse == null) 
			{
				pulse = Pulse();
				StartCoroutine(pulse);
			}
		}
	}

	public void StopPulsing() 
	{
		isPulsing = false;
	}

	/// <summary>
	/// Dims to 0.2 and back, taking 0.5 seconds each way. StopPulsing takes effect only when the
	/// current cycle ends.
	/// </summary>
	IEnumerator Pulse() 
	{
		yield return StartCoroutine(AnimCoroutines.Alpha(gameObject.GetComponent<Image>(), 0.2f, 0.5f));
		yield return StartCoroutine(AnimCoroutines.Alpha(gameObject.GetComponent<Image>(), 1f, 0.5f));
		if(isPulsing) 
		{
			pulse = Pulse();
			StartCoroutine(pulse);
		}
		else 
		{
			pulse = null;
		}
	}
}
