/*
 * Scales the set to 1.6 or back to 1 over 0.2 seconds. A new request stops the running one first,
 * so the two never fight over the scale.
 */
using UnityEngine;

public class TerrariumSet : MonoBehaviour 
{
	Coroutine zoomCoroutine = null;
	
	public void ZoomTerrariumSet() 
	{
		AnimateZoom(new Vector3(1.6f, 1.6f, 1.6f));
	}

	public void UnzoomTerrariumSet() 
	{
		AnimateZoom(new Vector3(1f, 1f, 1f));
	}	

	void AnimateZoom(Vector3 scale)
	{
		if(zoomCoroutine != null) 
		{
			StopCoroutine(zoomCoroutine);
		}		
		zoomCoroutine = StartCoroutine(AnimCoroutines.ScaleSmooth(gameObject.transform, scale, 0.2f));
	}
}
