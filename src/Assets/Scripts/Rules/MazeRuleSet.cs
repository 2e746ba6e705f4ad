using System.Collections.Generic;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// The mazes of the manual; a module takes one at random and shows its identifiers.
	/// </summary>
	public class MazeRuleSet : AbstractRuleSet
	{
		public List<Maze> Mazes = new List<Maze>();

		public Maze GetRandomMaze()
		{
			return Mazes[UnityEngine.Random.Range(0, Mazes.Count)];
		}
	}
}
