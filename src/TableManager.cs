/*
 * Static layout helper holding one set of measurements. Init stores the grid counts and measures
 * the item prefab and the container with NGUIMath. GetItemPos turns an index into a local
 * position, and GetRowOffset and GetColOffset count how many items fit on screen. Init must run
 * first, and every later call uses the values from the most recent Init.
 */
using UnityEngine;

public class TableManager {
	
	private static float yOffset = 0;
	private static float xOffset = 0;
	private static int cols;
	private static int rows;
	private static int columns;
	private static int rowsSet;
	private static Bounds[,] bounds;
	private static Bounds[] boundsRows;
	private static Bounds[] boundsCols;
	private static Bounds b;
	private static Bounds mBounds;
	private static UIPanel mPanel;
	
	public static void Init(GameObject itemObj, int column, int row, int itemCount, Transform mTrans, UIPanel panel)
	{
		columns = column;
		rowsSet = row;
		// With columns greater than 0, itemCount 10 and columns 3 give cols 4 and rows 3; with
		// columns 0, cols is 1 and rows is itemCount.
		cols = (columns > 0 ) ? itemCount/columns + 1 : 1;
		rows = (columns > 0) ? columns : itemCount;
		bounds = new Bounds[cols,rows];
		boundsRows = new Bounds[rows];
		boundsCols = new Bounds[cols];
		b = NGUIMath.CalculateRelativeWidgetBounds(itemObj.transform);
		mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans, mTrans);
		mPanel = panel;
	}

	public static Bounds GetItemBounds()
	{
		return b;
	}
	
	public static Vector3 GetItemPos(GameObject item, int index, Vector2 itemPadding, UITable.Direction direction, ListDirection listDirection)
	{
		int x = 0;
		int y = 0;
		
		Transform mItemTrans = item.transform;
		Vector3 localScale = mItemTrans.localScale;
		// A copy of the shared bounds is scaled, so the scale is applied once for each item.
		Bounds b = GetItemBounds();
		b.min = Vector3.Scale(b.min, localScale);
		b.max = Vector3.Scale(b.max, localScale);
		
		// A default Bounds sits at the origin with zero size, so the encapsulated bounds always
		// include the origin. They keep growing with each item until Init reallocates the arrays.
		boundsRows[0].Encapsulate(b);
		boundsCols[0].Encapsulate(b);
		Bounds rowBounds = boundsRows[0];
		Bounds colBounds = boundsCols[0];
		
		// Vertical lists fill rows of `columns`, so index 7 with columns 3 gives x 1, y 2.
		// Horizontal lists fill columns of rowsSet, so index 7 with rowsSet 2 gives x 3, y 1.
		// Either divisor must be nonzero.
		if (listDirection == ListDirection.Vertical)
		{
			x = index % columns;
			y = index / columns;
		}
		else
		{
			x = index / rowsSet;
			y = index % rowsSet;
		}
		
		// Each step spans one cell's width or height plus padding on both sides.
		xOffset = (rowBounds.max.x - rowBounds.min.x + itemPadding.x * 2f) * x;
		yOffset = (colBounds.size.y + itemPadding.y * 2f) * y;
		
		Vector3 itemPos = mItemTrans.localPosition;
		itemPos.x = xOffset + (b.extents.x - b.center.x);
		itemPos.x += b.min.x - rowBounds.min.x + itemPadding.x;
		
		// For Down tables the y offset is negated so that rows go downward from the table origin.
		if (direction == UITable.Direction.Down)
		{
			itemPos.y = -yOffset - (b.extents.y + b.center.y);
			itemPos.y += ((b.max.y - b.min.y) - (colBounds.max.y - colBounds.min.y)) * 0.5f - itemPadding.y;
		}
		else
		{
			itemPos.y = yOffset + (b.extents.y - b.center.y);
			itemPos.y -= ((b.max.y - b.min.y) - (colBounds.max.y - colBounds.min.y)) * 0.5f - itemPadding.y;
		}
		
		return itemPos;
	}
	public static int GetRowOffset(float itemPadding, Vector3 topLeft, Vector3 bottomRight)
	{
		// Screen height divided by the item step, truncated: height 800 with max.y 90 and padding
		// 10 gives 800/200 = 4.
		return (int)(Screen.height / ((b.max.y+itemPadding)*2));
	}
	
	public static int GetColOffset(float itemPadding, Vector3 topLeft, Vector3 bottomRight)
	{
		return (int)(Screen.width / ((b.max.x+itemPadding)*2));
	}
}
