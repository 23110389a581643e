/*
 * Keeps a shadow sprite placed under a tile, updating only in frames where the tile has moved.
 * SetZOrderFromPosition sets its sorting order and height from grid coordinates.
 */
using UnityEngine;
using System;

public class ShadowMain : MonoBehaviour {

    public GameObject tile;
    public SpriteRenderer spriteRenderer;

    float zOrderOffset;
    Vector3 positionLastTick;

    void LateUpdate() {
        if (!positionLastTick.Equals(tile.transform.position)) {
            // depth is 0 at or above y = 0. At y = -1.5 the shadow shifts 1.5 in x and -1.5 in z,
            // and alpha becomes 1 - 1.5/3 = 0.5, reaching 0 at y = -3.
            float depth = Mathf.Min(tile.transform.position.y, 0f);

            transform.position = new Vector3(tile.transform.position.x - 0.5f - depth, zOrderOffset, tile.transform.position.z + 0.5f + depth);

            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1f + depth / 3f);

            positionLastTick = tile.transform.position;
        }
    }

    public void SetZOrderFromPosition(int x, int z) {
        int sortingOrderOffset = 1000 - (x - z) * 2;

        spriteRenderer.sortingOrder = sortingOrderOffset;
        // Sorting order falls by 2 per step of x - z, e.g. (3, 1) gives 996, and the height offset
        // rises with 2x - z.
        zOrderOffset = 0.054f + 0.0015f * (x * 2 - z);
    }

    public void LoadTheme() {
        spriteRenderer.sprite = MapMain.Instance.tileShadowSprite;
    }
}
