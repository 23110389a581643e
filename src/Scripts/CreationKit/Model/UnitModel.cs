/*
 * Holds one unit's position, name, type, owner, HP, damage and optional AI settings for XML maps.
 */
using System.Xml.Serialization;
using System;

public class UnitModel {

	//Standard Constants
	public int PosX;
	public int PosZ;

	public string Name;
	public string Type;

	public AIOptions AIOptions;

	public int PlayerNumber;
	public int HPCap;
	public int HP;
	public int Damage;

	public UnitModel() { }
}
