/*
 * Describes one map cell: grid position, elevation, type and accessory strings, plus static string
 * lists that group tile types by rule. The three private gameplay flags start true and change only
 * through the one-argument Can* overloads. XmlSerializer does not write them because they are
 * private.
 */
using System.Xml.Serialization;
using System;

public class TileModel {

	public static string[] TileTypes = new string[] { "Empty", "Tile", "Block" };
	public static string[] UnelevatableTiles = new string[] { "Empty", "Block" };
	public static string[] InfallableTiles = new string[] { "Block" };
	public static string[] ImpassableTiles = new string[] { "Empty", "Block" };
	public static string[] AccessoryTypes = new string[] { "None", "Endzone", "Tree", "Flag", "BlockLight", "Cursor", "RangeDot" };

	//Standard Constants
	public int PosX;
	public int PosZ;
	public int Elevation;
	public string Type;
	public string Accessory;

	//Gameplay Conditions subject to change
	private bool canElevate = true;
	private bool canFall = true;
	private bool canTraverse = true;

	public TileModel () {}

	public bool CanElevate() {
		return canElevate;
	}

	public void CanElevate(bool c) {
		canElevate = c;
	}

	public bool CanFall() {
		return canFall;
	}

	public void CanFall(bool c) {
		canFall = c;
	}

	public bool CanTraverse() {
		return canTraverse;
	}

	public void CanTraverse(bool c) {
		canTraverse = c;
	}
}
