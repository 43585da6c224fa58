// Stand-in for NGUI's UIGrid and UITable: the grid lays out its active children by cell size; the table keeps its settings.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;	// 0: one row
	public bool repositionNow;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		int n = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			int x = maxPerLine > 0 ? n % maxPerLine : n;
			int y = maxPerLine > 0 ? n / maxPerLine : 0;
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
			n++;
		}
	}
}

public class UITable : MonoBehaviour
{
	public enum Direction
	{
		Down,
		Up,
	}

	public int columns;
	public Vector2 padding;
	public Direction direction = Direction.Down;
}
