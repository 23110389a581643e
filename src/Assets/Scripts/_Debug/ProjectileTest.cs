/*
 * Every two seconds, spawns the projectile prefab 1 up and 3 along z, then shoots it back at this
 * object for zero damage. This object therefore needs a UnitMain.
 */
using UnityEngine;

public class ProjectileTest : MonoBehaviour {

    public GameObject projectile;

    float lastShot;
    float rate = 2f;

    void Start() {
        lastShot = Time.time;
    }

	void Update() {
        // Time is compared against lastShot, so the first shot comes two seconds after Start.
        if (Time.time - lastShot > rate) {
            ShootProjectile();
            lastShot = Time.time;
        }
    }

    void ShootProjectile() {
        GameObject bulletClone = (GameObject) Instantiate(projectile, gameObject.transform.position + new Vector3(0f, 1f, 3f), Quaternion.identity);
        bulletClone.GetComponent<Projectile>().ShootAt(gameObject, 0, new Vector3(1f,1f,1f));
    }
}
