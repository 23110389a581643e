/*
 * Runs the base tile initialisation, then switches off the model's ability to fall.
 */
using UnityEngine;

public class EditorTileMain : TileMain {

    public override void Init() {
        base.Init();
        tileModel.CanFall(false);
    }
}
