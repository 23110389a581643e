/*
 * Backs the map editor's buttons. It shows the map name picked in the editor menu, rebuilds a
 * MapModel from the live map and saves it under that name, returns to the menu, and forwards
 * elevation and environment toggles to the MapMain singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapEditorMain : MonoBehaviour
{
  public Text mapNameText;

  bool environmentOn = true;

  void Start()
  {
    mapNameText.text = VolatileOptions.MapName;
  }

  public void SaveMap()
  {
    var toolMap = GameObject.FindGameObjectWithTag("Map").GetComponent<MapMain>();
    MapModel map = toolMap.RecreateMapFromCurrentComponents();
    Debug.Log("Saving XML map: " + map.AsXmlString());
    map.SaveAsAsset(VolatileOptions.MapName);
  }

  public void Quit()
  {
    Application.LoadLevel("EditorMenu");
  }

  public void RandomizeElevation()
  {
    MapMain.Instance.RandomizeElevation();
  }

  public void ToggleEnvironment()
  {
    environmentOn = !environmentOn;
    MapMain.Instance.environment.SetActive(environmentOn);
  }
}
