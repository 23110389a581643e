using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using D = Pathing.Direction;

// The rules the jobs rest on, related cases together.
public class RuleTests : GameTest {

	/// <summary>
	/// Range is the number of steps Orion may take.
	/// </summary>
	static Dictionary<TileModel, MoveOption> Options (int range) { return Orion.GetMoveOptions (range); }

	[Fact]
	public void MoveOptionsTakeStepsOfOneElevationAroundBlocksAndEnemiesKeepingTheShortestSequence () {
		Play ("Forklift");
		Dictionary<TileModel, MoveOption> options = Options (4);
		Assert.Equal (new[] { D.Right }, options [Tile (1, 0).tileModel].Sequence); // found first by a longer way round
		Assert.Equal (new[] { D.Noop }, options [Tile (0, 0).tileModel].Sequence);
		Assert.True (options.ContainsKey (Tile (2, 2).tileModel));
		Assert.False (Options (8).ContainsKey (Tile (2, 3).tileModel)); // two steps up from (2,2)
		Assert.False (options.ContainsKey (Tile (4, 0).tileModel)); // the Walker's
		NoExceptions ();

		Play ("Box");
		options = Options (5);
		Assert.False (options.ContainsKey (Tile (1, 1).tileModel)); // Block
		Assert.False (options.ContainsKey (Tile (4, 1).tileModel)); // only through the Patroller at (4,0)
		Assert.True (options.ContainsKey (Tile (3, 0).tileModel));
		NoExceptions ();
	}

	[Fact]
	public void LinePatrolReversesAtAnObstacleAndTheChaserHeadsStraightForItsTarget () {
		Play ("Chaser");
		Pathing pathing = Map.pathing;
		// From (2,2) going Down, the Block at (2,1) is in the way, so the patrol turns back and
		// goes Up twice.
		Assert.Equal (new[] { D.Up, D.Up }, pathing.BestLinePatrol (Tile (2, 2).gameObject, D.Down, 2)); // (2,1) is a Block
		Assert.Equal (new[] { D.Left, D.Down }, pathing.BestDirectPathTowardsIndex (Tile (4, 1).gameObject, Vector2.zero, 2)); // (2,1) again
		Keys ("e e d d e"); // Orion to (2,0), on the Chaser's way
		Engine.Run (1f);
		Assert.Equal (new[] { D.Left, D.Down }, pathing.BestDirectPathTowardsIndex (Tile (4, 1).gameObject, Vector2.zero, 4)); // not through Orion
		NoExceptions ();
	}

	[Fact]
	public void LoweredTileFallsWithTheSentryOnIt_ThenItsEmptySideIsPassedOver () {
		Play ("Range");
		Keys ("e e d d w e"); // next to the Sentry at (2,2)
		Engine.Run (1f);
		// Player index 0 is the user.
		Assert.Equal (0, Players.currentPlayerIndex); // moved, not done: still the user's turn
		Keys ("e w e"); // lower the Sentry's tile
		Engine.Run (6f);
		Assert.Equal ("Empty", Tile (2, 2).GetTileType ());
		Assert.True (Tile (2, 2).transform.position.y < -2f);
		Assert.Single (Map.units);
		Assert.Empty (Players.Players [1].Units);
		Assert.True (Players.IsUsersTurn ()); // Orion was done: the turn went round
		Assert.True (Orion.CanMove ());
		Assert.Equal (1, Orion.PrimarySkill.charge);
		NoExceptions ();
	}

	[Fact]
	public void MapModelXmlRoundTrip () {
		MapModel map = MapModel.LoadFromAssets ("Classic");
		// Tiles are stored row by row, 6 per row: row 1, column 3 is index 9.
		Assert.Equal ("Block", map.TileModels [1 * 6 + 3].Type);
		Assert.Equal ("Right", map.UnitModels [3].AIOptions.TurnDirection);
		string xml = map.AsXmlString ();
		// The round trip compares whole XML text, so a lost or reordered field shows up as a
		// difference.
		Assert.Equal (xml, MapModel.LoadFromText (xml).AsXmlString ());
		map.SaveAsFile ("MyClassic"); // a fresh persistent folder: no Resources/Xml/Maps in it yet
		Assert.Equal (xml, MapModel.LoadFromFile ("MyClassic").AsXmlString ());
		NoExceptions ();
	}
}
