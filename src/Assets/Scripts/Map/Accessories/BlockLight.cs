/*
 * Starts the Pulsing animation at a random point, so separate lights do not pulse in step.
 */
using UnityEngine;

public class BlockLight : MonoBehaviour {
    
    void Start() {
        GetComponent<Animator>().Play("Pulsing", -1, UnityEngine.Random.Range(0f, 1f));
    }
}
