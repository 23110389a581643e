/*
 * Picks a map name, loads that map from assets and hands it to MapMain. The steps are spread over
 * separate frames.
 */
using System.Collections;
using UnityEngine;

public class MapLoader : MonoBehaviour
{
    public string mapName = "tileDropMap";

	// Use this for initialization
	void Start ()
	{
	    StartCoroutine(LoadMap());
	}

    IEnumerator LoadMap()
    {
        // A map name already set elsewhere wins. The inspector's mapName is only a fallback.
        if (VolatileOptions.MapName == null)
        {
            VolatileOptions.MapName = mapName;
        }

        // Each yield waits one frame before the next step.
        yield return null;

        MapModel mapModel = MapModel.LoadFromAssets(VolatileOptions.MapName);

		yield return null;
        GetComponent<MapMain>().Load(mapModel);
    }
}
