using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests : GameTest {

	[Fact]
	public void LevelLoads () {
		Play ("Tutorial1");
		Assert.Equal (16, GameObject.FindGameObjectsWithTag ("Tile").Length);
		Assert.Equal (2, Tile (2, 2).GetElevation ());
		Assert.Equal (2 * TileMain.ElevPerStep, Tile (2, 2).transform.position.y);
		Assert.Equal ("Endzone", Tile (3, 3).tileModel.Accessory);
		Assert.Single (Map.units);
		Assert.Equal (Vector2.zero, Map.cursor.GetComponent<UnitMain> ().GetIndex ());
		Assert.True (Players.IsUsersTurn ());
		Assert.True (Map.cursor.GetComponent<CursorInput> ().GetInputEnabled ());
		Assert.Equal ("7/7", GameObject.Find ("PersistentHP").GetComponent<UnityEngine.UI.Text> ().text);
		Assert.Equal ("HELP ORION REACH THE GLOWING ENDZONE.", GameObject.Find ("TutorialLine1").GetComponent<UnityEngine.UI.Text> ().text);
		NoExceptions ();
	}
}
