/*
 * Groups a player's name, control type and unit objects; Units stays null until the first AddUnit
 * creates it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player {

	public enum ControlType { Player, AI }

	public string Name;

	public ControlType Type;

	public List<GameObject> Units;

	public Player () {}

	public void AddUnit(GameObject unit) {

		if (Units == null) {
			Units = new List<GameObject>();
		}
		Units.Add(unit);
	}
}
