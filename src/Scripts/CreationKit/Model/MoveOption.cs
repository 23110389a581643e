/*
 * Pairs the steps taken to reach a tile with the range still left; the default is a lone Noop step
 * with zero left.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoveOption {

	public List<Pathing.Direction> Sequence;
	public int MovesLeft;

	public MoveOption() {
		Sequence = new List<Pathing.Direction>();
		Sequence.Add(Pathing.Direction.Noop);
		MovesLeft = 0;
	}

	public MoveOption(List<Pathing.Direction> sequence, int movesLeft) {
		Sequence = sequence;
		MovesLeft = movesLeft;
	}
}
