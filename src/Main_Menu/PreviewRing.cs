/*
 * Loops a pulse. The scale snaps to 0.9 and the ring to full opacity, then it grows over 1.5
 * seconds. After 1 second the ring fades over 0.6 seconds and the cycle restarts.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreviewRing : MonoBehaviour 
{
	public Image Ring;

	// Use this for initialization
	void Start () 
	{
		Pulse();
	}
	
	public void Pulse() 
	{
		gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
		Ring.color = new Color(Ring.color.r, Ring.color.g, Ring.color.b, 1f);
		StartCoroutine(AnimCoroutines.ScaleSmooth(gameObject.transform, new Vector3(1f, 1f, 1f), 1.5f));

		StartCoroutine(AnimCoroutines.Pause(1f, delegate 
		{
			StartCoroutine(AnimCoroutines.Alpha(Ring, 0f, 0.6f, delegate 
			{
				Pulse();
			}));
		}));
	}
}
