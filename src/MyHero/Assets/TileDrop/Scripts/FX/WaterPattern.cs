/*
 * Moves a sprite's alpha back and forth between minAlpha and maxAlpha each frame. It does the same
 * to its x and y scale between 1 and scaleMagnitude.
 */
using UnityEngine;

public class WaterPattern : MonoBehaviour {

    public SpriteRenderer spriteRenderer;

    public float minAlpha = 0.5f;
    public float maxAlpha = 1;
    public float speed = 0.5f;
    float scaleMagnitude = 1.1f;
    public float scaleXSpeed = 0.02f;
    public float scaleYSpeed = 0.03f;

    int alphaDirection = -1;
    int scaleXDirection = 1;
    int scaleYDirection = 1;

    void Update()
    {
        // The direction flips only once a value has already passed a bound, so the value can
        // overshoot by up to one frame's step before turning back.
        if (spriteRenderer.color.a > maxAlpha)
        {
            alphaDirection = -1;
        }
        else if (spriteRenderer.color.a < minAlpha)
        {
            alphaDirection = 1;
        }
        spriteRenderer.color += new Color(0, 0, 0, Time.deltaTime * speed * alphaDirection);


        // X and Y turn around on their own, at different speeds. With the defaults, x takes
        // 0.1/0.02 = 5 s per sweep and y takes about 3.3 s, so the stretch keeps drifting out of
        // phase.
        if (transform.localScale.x > scaleMagnitude)
        {
            scaleXDirection = -1;
        }
        else if (transform.localScale.x < 1)
        {
            scaleXDirection = 1;
        }
        if (transform.localScale.y > scaleMagnitude)
        {
            scaleYDirection = -1;
        }
        else if (transform.localScale.y < 1)
        {
            scaleYDirection = 1;
        }
        transform.localScale += new Vector3(Time.deltaTime * scaleXSpeed * scaleXDirection, Time.deltaTime * scaleYSpeed * scaleYDirection, 0);
    }
}
