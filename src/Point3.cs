/// <summary>
/// A grid coordinate with a count (z), e.g. the hits dealt to the egg at (x, y).
/// </summary>
public class Point3
{
	public int x;
	public int y;
	public int z;

	public Point3(int x, int y, int z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}
}
