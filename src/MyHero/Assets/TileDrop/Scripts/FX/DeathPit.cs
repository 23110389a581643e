/*
 * When a collider tagged "Tile" enters this trigger, that tile's TileMain is told to stop falling.
 * The tagged object must carry a TileMain.
 */
using UnityEngine;

public class DeathPit : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Tile"))
        {
            other.gameObject.GetComponent<TileMain>().StopFalling();
        }
    }
}
