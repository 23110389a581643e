/*
 * Makes a sprite swell again and again: it moves along z, fades in and out, and grows and shrinks.
 * It starts a new pulse every delay seconds.
 */
using System;
using System.Collections;
using UnityEngine;

public class Ripple : MonoBehaviour {

    public SpriteRenderer spriteRenderer;

    public float delay = 5.0f;
    public float magnitude = 3f;
    public float speed = 4;

    private Vector3 initialPosition;

    // Use this for initialization
    void Start () {
        initialPosition = transform.position;
        StartCoroutine(Swell());
    }

    IEnumerator Swell()
    {
        // Each pulse snaps back to the start so offsets never build up.
        transform.position = initialPosition;
        // The absolute x of a random point in the unit sphere lies in 0 to 1, so the z offset lies
        // in 0 to -magnitude. With the default magnitude of 3, the offset is between 0 and -3.
        float randomMagnitude = Mathf.Abs(UnityEngine.Random.insideUnitSphere.x);
        var newPosition = initialPosition + new Vector3(0, 0, -(randomMagnitude * magnitude));
        StartCoroutine(AnimCoroutines.TranslateSmooth(transform, newPosition, speed));

        // Fade-out starts from fade-in's completion callback. With the default speed of 4, each
        // half takes 2, for 4 in all.
        StartCoroutine(AnimCoroutines.Alpha(spriteRenderer, 1, speed / 2, () =>
        {
            StartCoroutine(AnimCoroutines.Alpha(spriteRenderer, 0, speed / 2));
        }));

        StartCoroutine(AnimCoroutines.Scale(transform, new Vector3(1.1f, 1.1f, 1.1f), speed / 2, () =>
        {
            StartCoroutine(AnimCoroutines.Scale(transform, new Vector3(1f, 1f, 1f), speed / 2));
        }));

        // The next pulse waits only on delay. If delay is shorter than speed, the new pulse's
        // coroutines run while the last pulse's are still going.
        yield return new WaitForSeconds(delay);
        StartCoroutine(Swell());
    }
}
