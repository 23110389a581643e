/*
 * Turns the attached tile into a holo tile. On Awake it gives the tile a fresh plain model with no
 * accessory, then initialises and animates it. SetAsTargeted resumes or stops the hover effect and
 * sets the Cursor accessory or none before calling AddAccessory each time.
 */
using UnityEngine;

[RequireComponent (typeof (TileMain))]
public class HoloTile : MonoBehaviour {

    void Awake() {
        TileMain tileMain = GetComponent<TileMain>();
        tileMain.tileModel = new TileModel();

        tileMain.tileModel.Type = "Tile";
        tileMain.tileModel.Accessory = "None";

        tileMain.Init();
        tileMain.AnimateAsHoloTile();
    }

    public void SetAsTargeted(bool isTargeted) {
        if (isTargeted) {
            GetComponent<HoverEffect>().Resume();

            TileMain tileMain = GetComponent<TileMain>();
            tileMain.tileModel.Accessory = "Cursor";
            tileMain.AddAccessory();
        } else {
            GetComponent<HoverEffect>().Stop();

            TileMain tileMain = GetComponent<TileMain>();
            tileMain.tileModel.Accessory = "None";
            tileMain.AddAccessory();
        }
    }
}
