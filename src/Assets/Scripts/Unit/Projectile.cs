/*
 * Moves a projectile in a straight line to where its target stood when fired, at 4 units per
 * second, and applies the damage on arrival. While it flies, it spawns an after-image at ground
 * height every 0.2 s. Each after-image is given the target point and the scale passed to ShootAt.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {

    public GameObject afterImagePrefab;
    public Vector3 afterImageScale;

    Vector3 targetPosition;
    bool afterImageOn;

    float speed = 4f;

    float afterImageInterval = 0.2f;
    float afterImageCounter;
    
    void Update() {
        afterImageCounter += Time.deltaTime;
        
        // The counter keeps counting while after-images are off, so the first one after firing can
        // appear on the next frame.
        if (afterImageCounter > afterImageInterval && afterImageOn) {
            afterImageCounter = 0f;

            GameObject afterImageClone = (GameObject) Instantiate(afterImagePrefab, new Vector3(gameObject.transform.position.x, 0f, gameObject.transform.position.z), gameObject.transform.rotation);

            afterImageClone.GetComponent<AfterImage>().Init(targetPosition, afterImageScale);
        }
    }

    public void ShootAt(GameObject target, int damage, Vector3 unitScale) {
        afterImageScale = unitScale;

        // The position is captured once, so a target that moves afterwards is not followed.
        targetPosition = target.transform.position;

        afterImageOn = true;

        StartCoroutine(AnimCoroutines.Translate(gameObject.transform, targetPosition, Vector3.Distance(gameObject.transform.position, targetPosition) / speed, () => {
            target.GetComponent<UnitMain>().TakeDamage(damage);
            afterImageOn = false;
        }));

        // Past 12 units the 3 s lifetime ends before arrival at 4 units per second, and the damage
        // callback does not run.
        Destroy(gameObject, 3f);
    }
}
