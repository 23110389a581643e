/*
 * Turns on three groups of objects 0.5 seconds apart, then destroys this GameObject 2 seconds
 * after the third group, 3 seconds after Start in all.
 */
using System.Collections;
using UnityEngine;

public class TileRipple : MonoBehaviour
{
    public GameObject[] wave1;
    public GameObject[] wave2;
    public GameObject[] wave3;

    void Start()
    {
        StartCoroutine(Ripple());
    }

    IEnumerator Ripple()
    {
        foreach (var ripple in wave1)
        {
            ripple.SetActive(true);
        }

        yield return new WaitForSeconds(0.5f);
        foreach (var ripple in wave2)
        {
            ripple.SetActive(true);
        }

        yield return new WaitForSeconds(0.5f);
        foreach (var ripple in wave3)
        {
            ripple.SetActive(true);
        }

        Destroy(gameObject, 2.0f);
    }
}
