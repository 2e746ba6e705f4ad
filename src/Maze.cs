using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// A square grid of cells indexed [x][y], with walls and two identifier cells.
/// </summary>
public class Maze
{
	protected static readonly int SVG_CELL_SIZE = 40;
	protected static readonly int SVG_MARGIN = 10;

	public List<List<MazeCell>> CellGrid { get; protected set; }

	public Maze(int size)
	{
		CellGrid = new List<List<MazeCell>>();
		for (int x = 0; x < size; x++)
		{
			List<MazeCell> column = new List<MazeCell>();
			for (int y = 0; y < size; y++)
			{
				column.Add(new MazeCell(x, y));
			}
			CellGrid.Add(column);
		}
	}

	public MazeCell GetCell(int x, int y)
	{
		return CellGrid[x][y];
	}

	/// <summary>
	/// The maze as the manual draws it: grid dots, walls as thick lines and circles on the
	/// identifier cells.
	/// </summary>
	public string ToSVG()
	{
		int size = CellGrid.Count;
		int c = SVG_CELL_SIZE;
		int m = SVG_MARGIN;
		int total = size * c + 2 * m;
		StringBuilder svg = new StringBuilder();
		svg.AppendFormat(CultureInfo.InvariantCulture, "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{0}\" height=\"{0}\" viewBox=\"0 0 {0} {0}\">\n", total);
		svg.AppendFormat(CultureInfo.InvariantCulture, "<rect x=\"{0}\" y=\"{0}\" width=\"{1}\" height=\"{1}\" fill=\"none\" stroke=\"black\" stroke-width=\"4\"/>\n", m, size * c);
		for (int x = 0; x < size; x++)
		{
			for (int y = 0; y < size; y++)
			{
				MazeCell cell = CellGrid[x][y];
				int left = m + x * c;
				int top = m + y * c;
				svg.AppendFormat(CultureInfo.InvariantCulture, "<circle cx=\"{0}\" cy=\"{1}\" r=\"2\" fill=\"gray\"/>\n", left + c / 2, top + c / 2);
				if (cell.IsIdentifier)
				{
					svg.AppendFormat(CultureInfo.InvariantCulture, "<circle cx=\"{0}\" cy=\"{1}\" r=\"{2}\" fill=\"none\" stroke=\"green\" stroke-width=\"3\"/>\n", left + c / 2, top + c / 2, c / 3);
				}
				// Each inner wall is drawn once, from the cell on its left or above.
				if (cell.WallRight && x < size - 1)
				{
					AppendLine(svg, left + c, top, left + c, top + c);
				}
				if (cell.WallDown && y < size - 1)
				{
					AppendLine(svg, left, top + c, left + c, top + c);
				}
			}
		}
		svg.Append("</svg>\n");
		return svg.ToString();
	}

	protected static void AppendLine(StringBuilder svg, int x1, int y1, int x2, int y2)
	{
		svg.AppendFormat(CultureInfo.InvariantCulture, "<line x1=\"{0}\" y1=\"{1}\" x2=\"{2}\" y2=\"{3}\" stroke=\"black\" stroke-width=\"4\" stroke-linecap=\"round\"/>\n", x1, y1, x2, y2);
	}
}
