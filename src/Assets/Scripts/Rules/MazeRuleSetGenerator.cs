/*
 * Produces the manual's mazes, either by parsing DEFAULT_MAZES or by carving NUM_MAZES random
 * ones. Each wall is stored on both cells beside it, so RemoveWall clears the matching pair and a
 * maze reads the same from either side. For random mazes, the identifier cells come from one
 * shuffled list of all MAZE_SIZE squared cells, taken two per maze, so no cell repeats between
 * mazes. This needs NUM_MAZES * 2 to be at most MAZE_SIZE * MAZE_SIZE.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// Perfect mazes (exactly one path between any two cells). No two mazes put an identifier on
	/// the same cell, so the identifiers tell the maze.
	/// </summary>
	public class MazeRuleSetGenerator : AbstractRuleSetGenerator
	{
		public static readonly int MAZE_SIZE = 6;
		public static readonly int NUM_MAZES = 9;

		protected const int UP = 1;
		protected const int RIGHT = 2;
		protected const int DOWN = 4;
		protected const int LEFT = 8;

		/// <summary>
		/// Rows from the top, a hex digit of wall bits per cell from the left (1 up, 2 right,
		/// 4 down, 8 left), then the two identifier cells as x, y.
		/// </summary>
		protected static readonly string[] DEFAULT_MAZES = new string[]
		{
			"979157 C56C53 B93956 C6A853 956E92 C5556E 3 3 0 3",
			"D51397 956AC3 853C56 ABA953 AAAC7A C6C556 5 4 3 4",
			"9513D3 C7AC56 956D53 855556 C3D153 D456D6 0 4 2 5",
			"B93953 86C6BA C5392E 956E83 C5396A D546D6 4 1 1 4",
			"955553 C3957A BAA97A AC683A A956AA C457C6 3 2 3 1",
			"955153 C3BABA BC2A86 856AC3 A97ABA EC56C6 2 4 0 2",
			"D1553B 96BD46 C3A953 92C6BA AC792A C556C6 4 0 4 2",
			"955393 A956AA AC53AA C3BAAA BEAAEA C54456 1 5 0 5",
			"93B953 AC687A 8556BA A9556A AC553A C557C6 2 2 4 5",
		};

		protected override AbstractRuleSet CreateRules(bool useDefault)
		{
			MazeRuleSet rules = new MazeRuleSet();
			if (useDefault)
			{
				foreach (string data in DEFAULT_MAZES)
				{
					rules.Mazes.Add(ParseMaze(data));
				}
				return rules;
			}

			List<int> identifierCells = new List<int>();
			for (int i = 0; i < MAZE_SIZE * MAZE_SIZE; i++)
			{
				identifierCells.Add(i);
			}
			Shuffle(identifierCells);
			for (int i = 0; i < NUM_MAZES; i++)
			{
				Maze maze = CarveMaze();
				for (int j = 0; j < 2; j++)
				{
					// Maze i takes entries 2i and 2i+1; a cell index c is column c % MAZE_SIZE and
					// row c / MAZE_SIZE, so 14 is x 2, y 2.
					int cell = identifierCells[i * 2 + j];
					maze.GetCell(cell % MAZE_SIZE, cell / MAZE_SIZE).IsIdentifier = true;
				}
				rules.Mazes.Add(maze);
			}
			return rules;
		}

		protected static Maze ParseMaze(string data)
		{
			string[] parts = data.Split(' ');
			Maze maze = new Maze(MAZE_SIZE);
			for (int y = 0; y < MAZE_SIZE; y++)
			{
				for (int x = 0; x < MAZE_SIZE; x++)
				{
					// Each row string holds one hex digit per cell, and parts[y][x] is row y,
					// column x.
					int walls = System.Convert.ToInt32(parts[y][x].ToString(), 16);
					MazeCell cell = maze.GetCell(x, y);
					cell.WallUp = (walls & UP) != 0;
					cell.WallRight = (walls & RIGHT) != 0;
					cell.WallDown = (walls & DOWN) != 0;
					cell.WallLeft = (walls & LEFT) != 0;
				}
			}
			// parts[6] to parts[9] hold the two identifier cells as x, y pairs.
			maze.GetCell(int.Parse(parts[MAZE_SIZE]), int.Parse(parts[MAZE_SIZE + 1])).IsIdentifier = true;
			maze.GetCell(int.Parse(parts[MAZE_SIZE + 2]), int.Parse(parts[MAZE_SIZE + 3])).IsIdentifier = true;
			return maze;
		}

		/// <summary>
		/// Starts with every wall up and knocks walls down along a random depth-first walk.
		/// </summary>
		protected Maze CarveMaze()
		{
			Maze maze = new Maze(MAZE_SIZE);
			foreach (List<MazeCell> column in maze.CellGrid)
			{
				foreach (MazeCell cell in column)
				{
					cell.WallUp = cell.WallRight = cell.WallDown = cell.WallLeft = true;
				}
			}

			HashSet<MazeCell> visited = new HashSet<MazeCell>();
			Stack<MazeCell> path = new Stack<MazeCell>();
			MazeCell start = maze.GetCell(rand.Next(MAZE_SIZE), rand.Next(MAZE_SIZE));
			visited.Add(start);
			path.Push(start);
			// Each step moves to a random unvisited neighbour and opens the wall between the two
			// cells; a cell with no unvisited neighbour is popped. Every cell is entered exactly
			// once from a visited cell, so all cells end up connected by exactly one path.
			while (path.Count > 0)
			{
				MazeCell cell = path.Peek();
				List<MazeCell> neighbours = new List<MazeCell>();
				if (cell.Y > 0) neighbours.Add(maze.GetCell(cell.X, cell.Y - 1));
				if (cell.X < MAZE_SIZE - 1) neighbours.Add(maze.GetCell(cell.X + 1, cell.Y));
				if (cell.Y < MAZE_SIZE - 1) neighbours.Add(maze.GetCell(cell.X, cell.Y + 1));
				if (cell.X > 0) neighbours.Add(maze.GetCell(cell.X - 1, cell.Y));
				// Dropping visited neighbours keeps carving from opening a wall into cells already
				// joined, which would create a loop.
				neighbours.RemoveAll(visited.Contains);
				if (neighbours.Count == 0)
				{
					path.Pop();
					continue;
				}
				MazeCell next = neighbours[rand.Next(neighbours.Count)];
				RemoveWall(cell, next);
				visited.Add(next);
				path.Push(next);
			}
			return maze;
		}

		/// <summary>
		/// Expects adjacent cells and picks the side from X first, then Y; for example, b to the
		/// right of a clears a's right wall and b's left wall.
		/// </summary>
		protected static void RemoveWall(MazeCell a, MazeCell b)
		{
			if (b.X > a.X)
			{
				a.WallRight = b.WallLeft = false;
			}
			else if (b.X < a.X)
			{
				a.WallLeft = b.WallRight = false;
			}
			else if (b.Y > a.Y)
			{
				a.WallDown = b.WallUp = false;
			}
			else
			{
				// The remaining case is b above a, with the smaller Y, since rows count down from
				// the top.
				a.WallUp = b.WallDown = false;
			}
		}
	}
}
