using UnityEngine;

/// <summary>
/// Class that contains an object on a grid
/// </summary>
public class GridCell 
{
	/// <summary>
	/// True while a creature occupies or is reserved for this cell.
	/// </summary>
	public bool IsUsed;					// 使われたか
	/// <summary>
	/// Stored as (row, col) in the same order as the grid array index.
	/// </summary>
	public Point2 GridPosition;	// 格子座標
	public Vector3 Position;		// 座標(x, y)
}
