/// <summary>
/// One cell of a maze grid; X grows to the right and Y downward. Each wall is kept on both cells
/// it separates.
/// </summary>
public class MazeCell
{
	public int X;
	public int Y;
	public bool IsIdentifier;

	public bool WallUp;
	public bool WallRight;
	public bool WallDown;
	public bool WallLeft;

	public MazeCell(int x, int y)
	{
		X = x;
		Y = y;
	}

	/// <summary>
	/// Whether a move from one cell to the other is blocked: cells that are not side by side
	/// are always blocked. Mazes have one wall layout, which useHidden reads as well.
	/// </summary>
	public static bool WallBetween(MazeCell from, MazeCell to, bool useHidden)
	{
		int dx = to.X - from.X;
		int dy = to.Y - from.Y;
		if (dx == 1 && dy == 0)
		{
			return from.WallRight;
		}
		if (dx == -1 && dy == 0)
		{
			return from.WallLeft;
		}
		if (dx == 0 && dy == 1)
		{
			return from.WallDown;
		}
		if (dx == 0 && dy == -1)
		{
			return from.WallUp;
		}
		return true;
	}
}
