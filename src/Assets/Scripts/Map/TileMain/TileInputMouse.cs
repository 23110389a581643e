/*
 * Defines a component whose Start and Update methods have no body.
 */
using UnityEngine;

public class TileInputMouse : MonoBehaviour {

    void Start() {
        
    }
    

    void Update() {

    }
}
