/*
 * Makes the object drift around its start point forever, taking a new random target each cycle.
 */
using System.Collections;
using UnityEngine;

public class MistSwirl : MonoBehaviour
{
    public float magnitude = 1.0f;
    public float speed = 5;
    public float initialDelay;

    private Vector3 initialPosition;

	// Use this for initialization
	void Start () {
        initialPosition = transform.position;
        StartCoroutine(Swirl());
    }

    IEnumerator Swirl()
    {
        // The random point is scaled by magnitude on x and y and z is dropped. Each target is
        // measured from initialPosition rather than the current position, so the object never
        // wanders further than magnitude away.
        Vector3 r = Random.insideUnitSphere;
        var newPosition = initialPosition + new Vector3(r.x * magnitude, r.y * magnitude, 0);
        StartCoroutine(AnimCoroutines.TranslateSmooth(transform, newPosition, speed));
        // The wait equals the time passed to TranslateSmooth, so each move has its full time
        // before the next one starts.
        yield return new WaitForSeconds(speed);
        StartCoroutine(Swirl());
    }
}
