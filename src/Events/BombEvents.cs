/*
 * Static delegate hooks raised when the bomb is solved or detonated.
 */
using UnityEngine;

namespace Assets.Scripts.Events
{
	public class BombEvents
	{
		public delegate void BombSolvedEvent();
		public static BombSolvedEvent OnBombSolved;

		public delegate void BombDetonatedEvent();
		public static BombDetonatedEvent OnBombDetonated;
	}
}
