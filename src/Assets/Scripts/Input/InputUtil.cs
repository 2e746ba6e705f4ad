/*
 * Maps a two-axis input reading to a single Direction, or to None when neither axis passes the
 * threshold.
 */
using BombGame;
using UnityEngine;

namespace Assets.Scripts.Input
{
	public class InputUtil
	{

        protected static float DIRECTION_SELECTION_THRESHOLD = 0.5f;

		public static Direction GetDirection(float selectionVertical, float selectionHorizontal)
		{
			// Vertical wins over horizontal: (0.8, 0.9) yields Up, and exactly 0.5 yields None
			// because every test is strict.
			if (selectionVertical > DIRECTION_SELECTION_THRESHOLD) { return Direction.Up; }
			if (selectionVertical < -DIRECTION_SELECTION_THRESHOLD) { return Direction.Down; }
			if (selectionHorizontal > DIRECTION_SELECTION_THRESHOLD) { return Direction.Right; }
			if (selectionHorizontal < -DIRECTION_SELECTION_THRESHOLD) { return Direction.Left; }
			return Direction.None;
		}
	}
}
