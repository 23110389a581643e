/*
 * On Start, loads the map named in VolatileOptions.MapName from assets and hands it to the MapMain
 * on this GameObject.
 */
using UnityEngine;

public class EditorMapLoader : MonoBehaviour {

    // Use this for initialization
    void Start () {
        MapModel mapModel = MapModel.LoadFromAssets(VolatileOptions.MapName);
        GetComponent<MapMain>().Load(mapModel);
    }
}
