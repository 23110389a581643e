/*
 * Describes a map as XML-serializable data: grid size, starting camera cell, tileset, tutorial
 * name, and arrays of tile and unit records. Maps are saved to or loaded from the persistent data
 * folder, the project's Resources folder, or a raw string, always through XmlSerializer with the
 * root element named Map. NewMap(width, length) builds a blank grid in code, while NewMap() reads
 * the bundled newMap asset.
 */
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System;

[XmlRoot("Map")]
public class MapModel {

	public string Tileset;
	public string Tutorial;

	//What's the size of the map
	public int Width;
	public int Length;

	//Where does the camera start
	public int CameraX;
	public int CameraZ;

	/// <summary>
	/// Serialized as a Tiles element holding one Tile element per entry; UnitModels below follows
	/// the same pattern with Units and Unit.
	/// </summary>
	[XmlArray("Tiles")]
	[XmlArrayItem("Tile")]
	public TileModel[] TileModels;

	[XmlArray("Units")]
	[XmlArrayItem("Unit")]
	public UnitModel[] UnitModels;

	/// <summary>
	/// Writes to persistentDataPath/Resources/Xml/Maps/&lt;filename&gt;.xml, creating the folder
	/// first; FileMode.Create overwrites any existing file.
	/// </summary>
	public void SaveAsFile(string filename) {
		XmlSerializer serializer = new XmlSerializer(typeof(MapModel));
		Directory.CreateDirectory(Path.Combine(UnityEngine.Application.persistentDataPath, "Resources/Xml/Maps"));
		using (FileStream stream = new FileStream(Path.Combine(UnityEngine.Application.persistentDataPath, "Resources/Xml/Maps/" + filename + ".xml"), FileMode.Create)) {
			serializer.Serialize(stream, this);
		}
	}

	/// <summary>
	/// Writes under Application.dataPath into the folder that LoadFromAssets reads through
	/// Resources.Load.
	/// </summary>
	public void SaveAsAsset(string filename) {
		XmlSerializer serializer = new XmlSerializer(typeof(MapModel));
		using (FileStream stream = new FileStream(Path.Combine(UnityEngine.Application.dataPath, "Resources/Xml/Maps/" + filename + ".xml"), FileMode.Create)) {
			serializer.Serialize(stream, this);
		}
	}

	public string AsXmlString() {
		var serializer = new XmlSerializer(typeof(MapModel));
		using (StringWriter writer = new StringWriter()) {
			serializer.Serialize(writer, this);
			return writer.ToString();
		}
	}

	public static MapModel LoadFromFile(string filename) {
		XmlSerializer serializer = new XmlSerializer(typeof(MapModel));
		string path = Path.Combine(UnityEngine.Application.persistentDataPath, "Resources/Xml/Maps/" + filename + ".xml");
		if (!File.Exists(path)) throw new FileNotFoundException(path);
		using (FileStream reader = new FileStream(path, FileMode.Open)) {
			using (var file = new XmlTextReader(reader)) {
				// With no resolver, the reader does not fetch external DTDs or entities named in
				// the XML; the other two loaders set the same.
				file.XmlResolver = null;
				return serializer.Deserialize(file) as MapModel;
			}
		}
	}

	public static MapModel LoadFromAssets(string filename) {
		XmlSerializer serializer = new XmlSerializer(typeof(MapModel));
		UnityEngine.Debug.Log(filename);
		// Resources.Load takes a path relative to a Resources folder without the .xml extension
		// and returns null when nothing matches.
		UnityEngine.TextAsset asset = (UnityEngine.TextAsset)UnityEngine.Resources.Load("Xml/Maps/" + filename);
		if (asset == null) throw new FileNotFoundException("Xml/Maps/" + filename);
		UnityEngine.Debug.Log(asset);
		using (MemoryStream reader = new MemoryStream(asset.bytes)) {
			using (var file = new XmlTextReader(reader)) {
				file.XmlResolver = null;
				return serializer.Deserialize(file) as MapModel;
			}
		}
	}

	public static MapModel LoadFromText(string text) {
		XmlSerializer serializer = new XmlSerializer(typeof(MapModel));
		using (var file = new XmlTextReader(new StringReader(text))) {
			file.XmlResolver = null;
			return serializer.Deserialize(file) as MapModel;
		}
	}

	public static MapModel NewMap() {
		return LoadFromAssets("newMap");
	}

	public static MapModel NewMap(int width, int length) {
		MapModel mm = new MapModel();
		mm.Tileset = "Default";
		mm.Tutorial = "None";
		mm.Width = width;
		mm.Length = length;
		mm.CameraX = 0;
		mm.CameraZ = 0;
		// Tiles are stored column by column at index x * length + z; for width 3 and length 4,
		// tile (2, 1) lands at index 9.
		mm.TileModels = new TileModel[width * length];
		for (int i = 0; i < width; i++) {
			for (int j = 0; j < length; j++) {
				TileModel tileModel = new TileModel();
				tileModel.PosX = i;
				tileModel.PosZ = j;
				tileModel.Elevation = -999;
				tileModel.Type = "Empty";
				tileModel.Accessory = "None";
				mm.TileModels[i*length+j] = tileModel;
			}
		}

		// Every new map starts with exactly one unit, an Orion for player 0 at cell (0, 0) with 7
		// HP.
		mm.UnitModels = new UnitModel[1];

		UnitModel unitModel = new UnitModel();
		unitModel.PosX = 0;
		unitModel.PosZ = 0;
		unitModel.Name = "Orion";
		unitModel.Type = "Orion";
		unitModel.PlayerNumber = 0;
		unitModel.HPCap = 7;
		unitModel.HP = 7;
		unitModel.Damage = 1;

		mm.UnitModels[0] = unitModel;
		return mm;
	}
}
