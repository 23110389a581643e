using UnityEngine;

public class CursorSegments : MonoBehaviour 
{
	// VARS
	////////////

	public GameObject[] Segments;
	
	
	
	// PULSE
	////////////
	
	// animate each segment with an offset for a rotating pulse effect
	private void Start()
	{
		for (int i=0; i<Segments.Length; i++)
		{
			// Phase offsets are i/N of the clip. With 4 segments they are 0, 0.25, 0.5 and 0.75,
			// which spreads the pulse around the ring.
			Segments[i].GetComponent<Animator>().Play("Pulse", -1, 1f / Segments.Length * i);
		}
	}
}
