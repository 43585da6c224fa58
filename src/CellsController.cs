using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Creates the creatures on the board and moves them to their cells. A grid cell's Position is a
/// creature's localPosition; creatures are found by their GridPosition.
/// </summary>
public class CellsController : MonoBehaviour
{
	[SerializeField]
	private GameObject m_CellPrefab;

	private static CellsController m_Instance;
	public static CellsController Instance { get { return m_Instance; } }

	/// <summary>
	/// True once AddFirstKonchiWave has created every creature of the first wave.
	/// </summary>
	public bool AddFirstWaveCompleted { get; private set; }

	private List<CellItem> m_Cells = new List<CellItem>();
	private CellItem[] m_FirstWave = new CellItem[0];	// 最初のドロップ(落下待ち)
	private float m_DropSpeed = 3.0f;			// world units per second
	private Vector3 m_ItemScale = Vector3.one;
	private int m_Serial;
	private bool m_IsPaused;
	private bool m_NovaEnding;

	// Ticks (1/100 s) from a nova item's egg break until drops and touch come back.
	private const float NOVA_END_TICKS = 50.0f;

	void Awake()
	{
		m_Instance = this;
	}

	void Update()
	{
		m_Cells.RemoveAll(c => c == null);
		if(m_IsPaused) {
			return;
		}

		float step = m_DropSpeed * Time.deltaTime;
		foreach(CellItem c in m_Cells) {
			// Inactive ones are first-wave creatures still waiting above the board.
			if(!c.gameObject.activeSelf) {
				continue;
			}
			c.transform.localPosition = Vector3.MoveTowards(c.transform.localPosition, c.Target, step);
		}
	}

	/// <summary>
	/// Drop speed of the creatures created from now on.
	/// </summary>
	public void SetDropSpeed(float s)
	{
		m_DropSpeed = s;
	}

	/// <summary>
	/// Drop speed of every creature, the falling ones too (one speed drives them all).
	/// </summary>
	public void ChangeDropSpeed(float s)
	{
		m_DropSpeed = s;
	}

	public void SetNewItemScale(Vector3 v)
	{
		m_ItemScale = v;
	}

	/// <summary>
	/// Drops a new creature from the top of the cell's column into the cell.
	/// </summary>
	public void AddNewKonchi(GridCell cell, StageContentFlowData fd)
	{
		CreateCell(cell, fd);
	}

	/// <summary>
	/// Creates the first wave, one a frame, hidden at the drop points until MoveFirstKonchiWave.
	/// </summary>
	public IEnumerator AddFirstKonchiWave(GridCell[] cells, StageContentFlowData[] fd)
	{
		m_FirstWave = new CellItem[cells.Length];
		for(int i = 0; i < cells.Length; i++) {
			m_FirstWave[i] = CreateCell(cells[i], fd[i]);
			m_FirstWave[i].gameObject.SetActive(false);
			yield return null;
		}
		AddFirstWaveCompleted = true;
	}

	/// <summary>
	/// Lets the i-th creature of the first wave fall (to its cell, which may have moved down).
	/// </summary>
	public IEnumerator MoveFirstKonchiWave(int i)
	{
		if(i < m_FirstWave.Length && m_FirstWave[i] != null) {
			m_FirstWave[i].gameObject.SetActive(true);
		}
		yield break;
	}

	/// <summary>
	/// The creature at from now belongs to to and falls to pos.
	/// </summary>
	public void MoveObject(Point2 from, Point2 to, Vector3 pos)
	{
		CellItem c = Find(from.x, from.y);
		if(c != null) {
			c.GridPosition = new Point2(to.x, to.y);
			c.Target = pos;
		}
	}

	public void EggBreak(int x, int y, int hits)
	{
		CellItem c = Find(x, y);
		if(c != null) {
			c.EggHit(hits);
		}
	}

	/// <summary>
	/// Breaks the egg at once. A nova item starts no coroutine of its own, so the first call of its
	/// effect schedules the restore of drops, touch and the in-game item.
	/// </summary>
	public void ItemEggBreak(int x, int y, int type)
	{
		if(type == (int)CellType.NOVA_ITEM && !m_NovaEnding) {
			m_NovaEnding = true;
			Timer t = new Timer(TagGenerator.Generate(Tag.NOVA_END), NOVA_END_TICKS, true);
			t.TimerTick = OnNovaEnd;
			t.Start();
		}

		CellItem c = Find(x, y);
		if(c != null) {
			c.EggBreak();
		}
	}

	/// <summary>
	/// Collects every bonus item on the board as a tap does.
	/// </summary>
	public void DestroyAllBonusItem()
	{
		foreach(CellItem c in m_Cells.ToArray()) {
			if(!IsLive(c) || !c.gameObject.activeSelf || (int)c.CType < 1 || (int)c.CType > 8) {
				continue;
			}
			int t = (int)c.CType;
			SoundManager.Instance.SE(SoundName.SE_BONUS);
			// Disabled first so the column compaction below never finds it again.
			c.GetComponent<BoxCollider2D>().enabled = false;
			GridController.Instance.DeleteKonchi(c.GridPosition);
			ScoreController.Instance.SetBonusScore(c.transform.localPosition, t);
			Destroy(c.gameObject);
		}
	}

	/// <summary>
	/// Removes every creature but the golden pair, which drops only once a stage; its columns close
	/// up under it.
	/// </summary>
	public void DestroyAll()
	{
		foreach(CellItem c in m_Cells.ToArray()) {
			if(!IsLive(c) || c.IsGolden) {
				continue;
			}
			c.GetComponent<BoxCollider2D>().enabled = false;
			GridController.Instance.DeleteKonchi(c.GridPosition);
			Destroy(c.gameObject);
		}
	}

	public void PauseAllMoving()
	{
		m_IsPaused = true;
	}

	public void ResumeAllMoving()
	{
		m_IsPaused = false;
	}

	CellItem CreateCell(GridCell cell, StageContentFlowData fd)
	{
		GameObject obj = (GameObject)Instantiate(m_CellPrefab);
		obj.name = "Cell" + m_Serial++;
		obj.transform.parent = transform;
		obj.transform.localPosition = GridController.Instance.GetDropPosition(cell.GridPosition.y);
		obj.transform.localScale = m_ItemScale;

		BoxCollider2D box = obj.AddComponent<BoxCollider2D>();
		box.size = new Vector2(1.0f, 1.0f);

		// Candy: creatures dropped while it is active come without an egg.
		SupportItemController sc = SupportItemController.Instance;
		bool candy = sc != null && sc.CheckActive(SupportItemCode.Candy);

		CellItem item = obj.AddComponent<CellItem>();
		item.Set(fd, new Point2(cell.GridPosition.x, cell.GridPosition.y), candy ? 0 : fd.Egg);
		item.Target = cell.Position;
		m_Cells.Add(item);
		return item;
	}

	/// <summary>
	/// A creature whose collider is off is being destroyed this frame (PuzzleController turns the
	/// waiting pair's off too) and no longer holds its cell.
	/// </summary>
	bool IsLive(CellItem c)
	{
		return c != null && c.GetComponent<BoxCollider2D>().enabled;
	}

	CellItem Find(int x, int y)
	{
		foreach(CellItem c in m_Cells) {
			if(IsLive(c) && c.GridPosition.x == x && c.GridPosition.y == y) {
				return c;
			}
		}
		return null;
	}

	void OnNovaEnd()
	{
		m_NovaEnding = false;
		PuzzleController.Instance.ContinueDrop();
		TouchController.Enable = true;
		PuzzleController.Instance.ClearIngameItem();
	}
}
