// Part of the start (the console host): tile, holo tile, accessory, ripple and environment prefabs, and each tileset's placeholder art.
using UnityEngine;

public static partial class Prefabs {

	/// <summary>
	/// All three are assigned only inside the callback passed to Engine.BuildAssets.
	/// </summary>
	public static GameObject Tile, EditorTile, HoloTile;

	public static void RegisterTiles () {
		Engine.BuildAssets (() => {
			// One ripple object is built and shared by both tile prefabs.
			GameObject ripple = TileRipple ();
			Tile = BuildTile<TileMain> ("Tile", ripple);
			EditorTile = BuildTile<EditorTileMain> ("EditorTile", ripple);

			HoloTile = Build.Object ("HoloTile");
			HoloTile.tag = "HoloTile";
			HoloTile.AddComponent<TileMain> ().tileRenderer = HoloTile.AddComponent<MeshRenderer> ();
			HoloTile.AddComponent<HoverEffect> ();
			HoloTile.AddComponent<HoloTile> ();

			foreach (string type in TileModel.AccessoryTypes) {
				// "None" gets no prefab. Every other accessory type is registered under
				// Accessories/<type>, and only BlockLight also gets an Animator and a BlockLight
				// component.
				if (type != "None") {
					GameObject accessory = Build.Object (type);
					accessory.AddComponent<AccessoryMain> ().thisRenderer = accessory.AddComponent<SpriteRenderer> ();
					if (type == "BlockLight") {
						accessory.AddComponent<Animator> ();
						accessory.AddComponent<BlockLight> ();
					}
					Resources.Register ("Accessories/" + type, accessory);
				}
			}

			// A single Environment object is registered for every tileset, so all tilesets load
			// the same one. Each tileset also gets its own empty shadow sprite and one Material
			// per tile type, named after the type.
			GameObject environment = Environment ();
			foreach (string tileset in Tilesets) {
				Resources.Register ("Tilesets/" + tileset + "/Environment", environment);
				Resources.Register ("Tilesets/" + tileset + "/TileShadow", new Sprite ());
				foreach (string type in TileModel.TileTypes) {
					Resources.Register ("Tilesets/" + tileset + "/Materials/" + type, new Material (type));
				}
			}
		});
	}

	static GameObject BuildTile<T> (string name, GameObject ripple) where T : TileMain {
		GameObject tile = Build.Object (name);
		tile.tag = "Tile";
		T tileMain = tile.AddComponent<T> ();
		tileMain.tileRenderer = tile.AddComponent<MeshRenderer> ();
		tileMain.ripple = ripple;
		BoxCollider box = tile.AddComponent<BoxCollider> ();
		// The box is one elevation step tall and shifted down by half a step, so its top face lies
		// at the tile's origin. If ElevPerStep were 0.5, the box would span y -0.5 to 0.
		box.center = new Vector3 (0, -TileMain.ElevPerStep / 2f, 0);
		box.size = new Vector3 (1, TileMain.ElevPerStep, 1);
		tileMain.body = tile.AddComponent<Rigidbody> ();
		// The body is kinematic and has no gravity, so the tile moves only when code moves it.
		tileMain.body.isKinematic = true;
		tileMain.body.useGravity = false;
		ShadowMain shadow = Build.Add<ShadowMain> ("Shadow", tile.transform);
		// The shadow is a child object that also keeps a reference back to its tile.
		shadow.tile = tile;
		shadow.spriteRenderer = shadow.gameObject.AddComponent<SpriteRenderer> ();
		tileMain.shadow = shadow;
		return tile;
	}

	static GameObject TileRipple () {
		TileRipple tileRipple = Build.Add<TileRipple> ("TileRipple");
		tileRipple.wave1 = Waves ("Wave1", tileRipple.transform);
		tileRipple.wave2 = Waves ("Wave2", tileRipple.transform);
		tileRipple.wave3 = Waves ("Wave3", tileRipple.transform);
		return tileRipple.gameObject;
	}

	static GameObject[] Waves (string name, Transform parent) {
		// Each wave array holds one inactive SpriteRenderer object under the ripple.
		GameObject wave = Build.Add<SpriteRenderer> (name, parent).gameObject;
		wave.SetActive (false);
		return new GameObject[] { wave };
	}

	// Waterline (where a falling unit drowns) and, lower, the DeathPit (where a falling tile stops), both under the whole map
	static GameObject Environment () {
		GameObject environment = Build.Object ("Environment");
		BoxCollider waterline = Build.Add<BoxCollider> ("Waterline", environment.transform);
		waterline.gameObject.tag = "Waterline";
		waterline.isTrigger = true;
		// Waterline is centred at y -3 with height 4, so it spans -5 to -1. DeathPit is centred at
		// -12 with height 10, spanning -17 to -7, which leaves a gap between -7 and -5. Both are
		// 500 by 500 triggers.
		waterline.transform.localPosition = new Vector3 (0, -3, 0);
		waterline.size = new Vector3 (500, 4, 500);
		BoxCollider deathPit = Build.Add<BoxCollider> ("DeathPit", environment.transform);
		deathPit.gameObject.AddComponent<DeathPit> ();
		deathPit.isTrigger = true;
		deathPit.transform.localPosition = new Vector3 (0, -12, 0);
		deathPit.size = new Vector3 (500, 10, 500);

		WaterPattern pattern = Build.Add<WaterPattern> ("WaterPattern", environment.transform);
		pattern.spriteRenderer = pattern.gameObject.AddComponent<SpriteRenderer> ();
		Ripple ripple = Build.Add<Ripple> ("Ripple", environment.transform);
		ripple.spriteRenderer = ripple.gameObject.AddComponent<SpriteRenderer> ();
		Build.Add<MistSwirl> ("MistSwirl", environment.transform);
		return environment;
	}
}
