/*
 * Holds a unit's AI movement settings as strings, serialized within UnitModel.
 */
using System.Xml.Serialization;

public class AIOptions {

	//Standard Constants
	public string PatrolType;
	public string InitialDirection;
	public string TurnDirection;

	public AIOptions () {}
}
