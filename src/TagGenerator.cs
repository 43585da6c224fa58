/// <summary>
/// Makes a new timer tag at each call, so timers of the same kind never replace each other.
/// </summary>
public static class TagGenerator
{
	private static int m_Count;

	public static string Generate(Tag tag)
	{
		m_Count++;
		return tag.ToString() + "_" + m_Count;
	}
}
