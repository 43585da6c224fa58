/*
 * Builds the stage's square grid of slots, tracks which slots hold a piece, and passes grid events
 * on to CellsController. CreateStage sets the shared static sizes and calls CreateGrid, which
 * computes each cell's world position and one drop point per column. Point2.x is the row and y the
 * column. A column fills from row 0 up, GetAvaiableCells offers its lowest free row, and
 * DeleteKonchi closes gaps by moving later pieces to lower rows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 格子の生成や、各セルを管理する格子制御クラス
/// </summary>
public class GridController : MonoBehaviour 
{
	[HideInInspector]
	public Vector3 FrameScale; 			// 選択フレームのスケール

	private Vector2 GRID_SIZE = new Vector2(0.9f, 1.1f);	// 格子サイズ
	public static int GRID_COL;									// 格子数列
	public static int GRID_ROW;									// 格子数行

	private List<Point2> m_AvailableCells;
	private GridCell[,] m_GridCells;		// 各セルの情報を格納
	private Vector3[] m_DropPositions;	// 落下ポイント
	private static GridController m_Instance;

	public static GridController Instance { get { return m_Instance; } }	// 自身のインスタンス返却

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		// Only the first instance becomes the singleton.
		if(m_Instance == null) {
			m_Instance = this;
		}

		m_AvailableCells = new List<Point2>();
	}

	/// <summary>
	/// 格子の生成
	/// </summary>
	public void CreateStage(int s)
	{
		CellsController.Instance.SetDropSpeed(3.0f);

		// Only 44, 55, 66 and 77 build a grid; any other code leaves the previous grid and sizes
		// in place.
		switch(s)
		{
			case 44:
				GRID_COL = 4;
				GRID_ROW = 4;	
				CreateGrid(4);
				break;
			case 55:
				GRID_COL = 5;
				GRID_ROW = 5;	
				CreateGrid(5);
				break;
			case 66:
				GRID_COL = 6;
				GRID_ROW = 6;	
				CreateGrid(6);
				break;
			case 77:
				GRID_COL = 7;
				GRID_ROW = 7;	
				CreateGrid(7);
				break;
		}
	}

	/// <summary>
	/// セルの生成を行うメソッド(CellsControllerからCellsCreationを呼び出す)
	/// </summary>
	/// <param name="fdt">Flow data table.</param>
	/// <param name="g">Gridの座標</param>
	public void AddNewKonchi(StageContentFlowData fdt, Point2 g) 
	{
		if(m_GridCells[g.x, g.y].IsUsed) {
			return;
		} 

		m_GridCells[g.x, g.y].IsUsed = true;
		CellsController.Instance.AddNewKonchi(m_GridCells[g.x, g.y], fdt);
	}

	/// <summary>
	/// Unlike AddNewKonchi this neither tests nor sets IsUsed, so callers mark the cells first, as
	/// CreateFirstWave does.
	/// </summary>
	public void AddFirstKonchiWave(StageContentFlowData[] fd, Point2[] g)
	{
		GridCell[] gs = new GridCell[g.Length];
		for(int i = 0; i < gs.Length; i++) {
			gs[i] = m_GridCells[g[i].x, g[i].y];
		}

		StartCoroutine(
				CellsController.Instance.AddFirstKonchiWave(gs, fd));
	}

	/// <summary>
	/// 指定部分のNo.Useをtrueに
	/// </summary>
	public void SetCellUsed(Point2 g)
	{
		m_GridCells[g.x, g.y].IsUsed = true;
	}

	/// <summary>
	/// 指定部分のNo.Useをfalseに
	/// </summary>
	public void SetCellUnused(Point2 g)
	{
		m_GridCells[g.x, g.y].IsUsed = false;
	}

	/// <summary>
	/// ペアくっちぃを削除し、それ以降のセルを左詰めして移動させる
	/// </summary>
	public void DeletePairKonchi(Point2 p1, Point2 p2)
{
		if(p1.y != p2.y) {		// 行数が違うとき
			DeleteKonchi(p1);
			DeleteKonchi(p2);
		} 
		else if(p1.x < p2.x) {
			// Same column: the higher piece is only marked free, so the single compaction for the
			// lower piece skips it. Example: rows 0-4 used, pair at rows 1 and 3: row 2 moves to
			// 1, row 4 moves to 2.
			m_GridCells[p2.x, p2.y].IsUsed = false;
			DeleteKonchi(p1);
		}
		else if(p1.x > p2.x) {
			m_GridCells[p1.x, p1.y].IsUsed = false;
			DeleteKonchi(p2);
		}
	}

	/// <summary>
	/// くっちぃを削除し、それ以降のセルを左詰めして移動させる
	/// </summary>
	public void DeleteKonchi(Point2 g)
	{
		m_GridCells[g.x, g.y].IsUsed = false;
		// liv is the next row to fill, and each occupied row above g moves there. Example: rows
		// 0-2 used, delete row 0: row 1 moves to 0, row 2 to 1.
		int liv = g.x;
		CellsController cc = CellsController.Instance;

		for(int gi = g.x + 1; gi < GRID_ROW; gi++) {
			if(m_GridCells[gi, g.y].IsUsed) {
				cc.MoveObject(new Point2(gi, g.y), new Point2(liv, g.y), m_GridCells[liv, g.y].Position);
				m_GridCells[gi, g.y].IsUsed = false;
				m_GridCells[liv, g.y].IsUsed = true;
				liv++;
			} else {
				continue;	
			}
		}
	}

	/// <summary>
	/// 指定した地点の周囲にいるタマゴ枠を壊すメソッド(隣接判定)
	/// </summary>
	public void BreakEggAroundEffect(Point2[] g, int cb)
	{
		// Entries are (row, column, count), where the count is how many of the given points touch
		// that cell.
		List<Point3> lst = new List<Point3>(); 
		Point2 ne;

		for(int i = 0; i < g.Length; i++) {
			ne = new Point2(g[i].x + 1, g[i].y);
			if(ne.x < GRID_ROW && m_GridCells[ne.x, ne.y].IsUsed) {
				CheckAround(ref lst, ne);
			}

			ne.x = g[i].x - 1;
			ne.y = g[i].y;
			if(ne.x > -1 && m_GridCells[ne.x, ne.y].IsUsed) {
				CheckAround(ref lst, ne);
			}

			ne.x = g[i].x;
			ne.y = g[i].y + 1;
			if(ne.y < GRID_COL && m_GridCells[ne.x, ne.y].IsUsed) {
				CheckAround(ref lst, ne);
			}

			ne.x = g[i].x;
			ne.y = g[i].y - 1;
			if(ne.y > -1 && m_GridCells[ne.x, ne.y].IsUsed) {
				CheckAround(ref lst, ne);
			}
		}
		foreach(Point3 e in lst) {
			// Adds 10 per combo step, so a cell touching both pair pieces at combo 2 breaks with 2
			// + 20 = 22.
			e.z+= 10 * cb;
			CellsController.Instance.EggBreak(e.x, e.y, e.z);
		}
	}

	/// <summary>
	/// アイテムを破壊するメソッド
	/// </summary>
  /// <param name="type">アイテムの種類</param>
	public void IngameItemEffect(int type)
	{
		// Drops and touch stay off while items break; the coroutines below restore both after a
		// delay.
		PuzzleController.Instance.PauseDrop();
		TouchController.Enable = false;

		CellsController cc = CellsController.Instance;
		for(int i = 0; i < GRID_ROW; i++) {
			for(int i2 = 0; i2 < GRID_COL; i2++) {
				if(m_GridCells[i, i2].IsUsed) {
					cc.ItemEggBreak(i, i2, type);
				}
			}
		}

		if(type == (int)CellType.BONUS_ITEM) {
			StartCoroutine(DestroyAllBonusItem());
		} else if(type == (int)CellType.DESTROY_ITEM) {
			StartCoroutine(DestroyAllItem());
		}
	}

	/// <summary>
	/// 指定列の落下地点のVector3座標を返す
	/// </summary>
	public Vector3 GetDropPosition(int c)
	{
		return m_DropPositions[c];
	}

	/// <summary>
	/// 指定位置のGridCell座標を返す
	/// </summary>
	public Vector3 GetCellPosition(Point2 g) 
	{
		return m_GridCells[g.x, g.y].Position;
	}

	/// <summary>
	/// Returns at most one point per column, its lowest free row; full columns are left out. The
	/// list is reused, so the next call overwrites it.
	/// </summary>
	public List<Point2> GetAvaiableCells() 
	{
		m_AvailableCells.Clear();

		for(int c = 0; c < GRID_COL; c++) {
			for(int r = 0; r < GRID_ROW; r++) {
				if(!m_GridCells[r, c].IsUsed) {
					m_AvailableCells.Add(new Point2(r, c));	
					break;
				}
			}
		}

		return m_AvailableCells;
	}

	/// <summary>
	/// 指定したリストに指定した座標が含まれているかチェックし、
	/// なければリストに追加する
	/// </summary>
	/// <param name="lst">List.</param>
	/// <param name="p">P.</param>
	void CheckAround(ref List<Point3> lst, Point2 p)
	{
		for(int i = 0; i < lst.Count; i++) {
			if(lst[i].x == p.x && lst[i].y == p.y) {
				lst[i].z++;
				return;
			}
		}

		lst.Add(new Point3(p.x, p.y, 1));
	}

	/// <summary>
	/// 格子のサイズの種類によって格子を生成し、
	/// GridCellを初期化するメソッド
	/// </summary>
	/// <param name="size"></param>
	void CreateGrid(int size)
	{
		GridSizeData gts = LoadXml.LoadXmlFromResource<GridSizeData>("Data/Grid/Grid" + size.ToString());	// 各フィールドサイズ情報の読み込み

		FrameScale = new Vector3(gts.SelectFrameScale, gts.SelectFrameScale, 1.0f);					// 選択フレームScaleの反映	
		CellsController.Instance.SetNewItemScale(new Vector3(gts.ItemScale, gts.ItemScale, 1.0f)); // 新規選択用アイテムScaleの反映

		float offset = gts.Offset;						// 列と列の間のオフセット値
		// The fixed 0.9 span is shared among the columns (0.18 each for 5), and Offset is added to
		// every column step.
		float cSiz = GRID_SIZE.x / GRID_COL;	// 各セルのサイズ
		float ny = gts.StartY;								// 一段分ずらしたY座標
		m_GridCells = new GridCell[GRID_ROW, GRID_COL];	// 各GridCellを初期化

		// GridCells初期化処理( x = GRID_COL, y = GRID_ROW )
		for(int y = 0; y < GRID_ROW; y++)
		{
			for(int x = 0; x < GRID_COL; x++)
			{
				m_GridCells[y, x] = new GridCell() { 
					GridPosition = new Point2(y, x), 
					Position = new Vector3(gts.StartX + (cSiz + offset) * x, ny, 5.0f),
				};
			}

			ny += gts.BoundHeight;
		}

		// DropPosisions初期化処理(列の落下地点のみ格納したリスト)
		m_DropPositions = new Vector3[GRID_COL];

		// ny is already one row past the last, so this extra step leaves a gap row. Example:
		// StartY 0, BoundHeight 1, 4 rows: cells at y 0-3, drop points at y 5.
		ny += gts.BoundHeight;
		for(int i = 0; i < GRID_COL; i++) 
		{
			m_DropPositions[i] = new Vector3(gts.StartX + (cSiz + offset) * i, ny, 5.0f);
		}
	}

	/// <summary>
	/// フィールド上の全ボーナスアイテムを破壊するコルーチン
	/// </summary>
	/// <returns>WaitForSeconds</returns>
	IEnumerator DestroyAllBonusItem() 
	{
		// Clearing the current item at the end lets an item with the same name trigger again.
		yield return new WaitForSeconds(0.5f);

		CellsController.Instance.DestroyAllBonusItem();
		PuzzleController.Instance.ContinueDrop();
		
		TouchController.Enable = true;
		PuzzleController.Instance.ClearIngameItem();
	}

	/// <summary>
	/// フィールド上の全アイテムを破壊するコルーチン
	/// </summary>
	/// <returns>WaitForSeconds</returns>
	IEnumerator DestroyAllItem() 
	{
		yield return new WaitForSeconds(0.4f);

		PuzzleController.Instance.ClearGrid();
		PuzzleController.Instance.ContinueDrop();
		
		TouchController.Enable = true;
		PuzzleController.Instance.ClearIngameItem();
	}
}
