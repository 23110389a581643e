/*
 * Holds the level names in one public static array. Other code reaches entries by index, so
 * inserting a name shifts every later index.
 */
using UnityEngine;


public static class LevelManager {

	public static string[] Levels = {
		"Tutorial1",
		"Range",
		"RaisePath",
		"Chaser",
		"Reraise",
		"Box",
		"ThreeRow",
		"Forklift",
		"Ziggurat",
		"N",
		"Parallel",
		"Cozy",
		"Classic",
		"Fingers",
		"Spiral",
		"Windows",
		"Islands",
		"Skull",
		"Honeycomb",
		"RoundHouse",
		"Epilogue"
	};
}
