/*
 * Handles the editor menu's two actions. Both are keyed by the name typed into mapNameInput, which
 * is stored in VolatileOptions.MapName for the editor scene. OpenMap switches to the MapEditor
 * scene only if the named map loads. NewMap checks the name and size, then saves a blank map asset
 * without changing scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class EditorMenu : MonoBehaviour
{
  public InputField mapNameInput;
  public InputField mapWidthInput;
  public InputField mapLengthInput;

  public void OpenMap()
  {
    try
    {
      VolatileOptions.MapName = mapNameInput.text;
      // The loaded map is discarded: this call only tests that the map exists. A
      // FileNotFoundException skips the scene change.
      MapModel.LoadFromAssets(VolatileOptions.MapName);
      Application.LoadLevel("MapEditor");
    }
    catch (FileNotFoundException fnfe)
    {
      Debug.Log("No map exists with that name!");
      Debug.Log(fnfe);
    }
  }

  public void NewMap()
  {
    VolatileOptions.MapName = mapNameInput.text;
    if (VolatileOptions.MapName.Length <= 0)
    {
      Debug.Log("Map name cannot be empty!");
      return;
    }

    MapModel newMap;
    int newWidth;
    // A failed parse leaves 0, which the check below rejects, so text such as "abc" is treated
    // like a missing size.
    int.TryParse(mapWidthInput.text, out newWidth);
    int newLength;
    int.TryParse(mapLengthInput.text, out newLength);
    if (newWidth > 0 && newLength > 0)
    {
      Debug.Log("Creating new map...");
      newMap = MapModel.NewMap(newWidth, newLength);
    }
    else
    {
      Debug.Log("Both width and height must be greater than zero!");
      return;
    }

    newMap.SaveAsAsset(VolatileOptions.MapName);
    Debug.Log("Created! Refresh Resources and restart the Editor to load your new map.");
  }
}
