/// <summary>
/// A grid coordinate: x is the row, y the column.
/// </summary>
public class Point2
{
	public int x;
	public int y;

	public Point2(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
