using UnityEngine;
using System;

/// <summary>
/// One creature on the board (or a bonus / in-game item): its parts, its egg and its blinking.
/// </summary>
public class CellItem : MonoBehaviour
{
	public const int GOLDEN_A = 1001;
	public const int GOLDEN_B = 1002;

	// Egg strength in hits, on the scale of GridController.BreakEggAroundEffect (adjacent count +
	// 10 x combo): one match beside a soft egg breaks it, a hard one needs combo 2, stone combo 4.
	private static readonly int[] EGG_STRENGTH = { 0, 10, 20, 40 };
	private static readonly string[] EGG_SPRITE = { null, "egg_soft", "egg_hard", "egg_stone" };
	private static readonly BreakEggType[] EGG_SCORE = {
		BreakEggType.TAP_EGG, BreakEggType.BREAK_EGG_SOFT, BreakEggType.BREAK_EGG_HARD, BreakEggType.BREAK_EGG_STONE };
	private const int TAP_HITS = 4;						// soft 3 taps, hard 5, stone 10
	private const float WAIT_BLINK_TICKS = 150.0f;		// a waiting pair blinks after 1.5 s
	private const float BLINK_TICKS = 10.0f;			// one toggle every 0.1 s
	private const int UNMATCH_BLINKS = 6;				// toggles on a miss
	private const float DIM_ALPHA = 0.3f;

	public int HeadId { get; private set; }
	public int BodyId { get; private set; }
	public CellType CType { get; private set; }
	public bool IsGolden { get { return HeadId == GOLDEN_A || HeadId == GOLDEN_B; } }
	public Point2 GridPosition { get; set; }
	/// <summary>
	/// The localPosition CellsController moves it to.
	/// </summary>
	public Vector3 Target { get; set; }
	/// <summary>
	/// True with no egg or a broken one.
	/// </summary>
	public bool IsEggBreak { get { return m_EggHits >= EGG_STRENGTH[m_Egg]; } }

	private int m_Egg;			// 0 none, 1 soft, 2 hard, 3 stone
	private int m_EggHits;
	private bool m_Touched;		// already hit during the current touch
	private string m_BlinkTag;
	private int m_BlinkCount;	// toggles left; below zero blinks until stopped
	private bool m_IsDim;

	private UITexture m_Head;
	private UITexture m_Body;
	private UISprite m_EggSprite;

	void Update()
	{
		if(!Input.GetMouseButton(0)) {
			m_Touched = false;
		}
	}

	void OnDestroy()
	{
		if(m_BlinkTag != null) {
			TimerManager.StopTimer(m_BlinkTag);
		}
	}

	/// <summary>
	/// Called once by CellsController right after the creature is made.
	/// </summary>
	public void Set(StageContentFlowData fd, Point2 g, int egg)
	{
		HeadId = fd.HeadId;
		BodyId = fd.BodyId;
		CType = (CellType)fd.CellType;
		GridPosition = g;
		m_Egg = Mathf.Clamp(egg, 0, 3);
		m_BlinkTag = TagGenerator.Generate(Tag.CELL_BLINK);

		m_Head = transform.Find("Head").GetComponent<UITexture>();
		m_Body = transform.Find("Body").GetComponent<UITexture>();
		m_EggSprite = transform.Find("Egg").GetComponent<UISprite>();

		// Items show only their sprite on the Egg child.
		bool item = CType != CellType.NORMAL;
		m_Head.mainTexture = LoadPart("Head", item ? 0 : HeadId);
		m_Body.mainTexture = LoadPart("Body", item ? 0 : BodyId);
		ShowEgg();
	}

	/// <summary>
	/// Golden A with golden B is zero; a part id of 0 matches nothing.
	/// </summary>
	public CompareResult Compare(CellItem o)
	{
		if((HeadId == GOLDEN_A && o.HeadId == GOLDEN_B) || (HeadId == GOLDEN_B && o.HeadId == GOLDEN_A)) {
			return CompareResult.Golden;
		}

		bool head = HeadId != 0 && HeadId == o.HeadId;
		bool body = BodyId != 0 && BodyId == o.BodyId;
		if(head && body) {
			return CompareResult.All;
		} else if(head) {
			return CompareResult.Head;
		} else if(body) {
			return CompareResult.Body;
		}
		return CompareResult.Miss;
	}

	/// <summary>
	/// A tap or drag on the egg; counts once per creature per touch.
	/// </summary>
	public bool TapBreak()
	{
		if(IsEggBreak || m_Touched) {
			return false;
		}
		m_Touched = true;

		// One hit sound per touch; the touch controller allows it again on release.
		if(GameSceneController.AllowHitSound) {
			SoundManager.Instance.SE(SoundName.SE_HIT_EGG);
			GameSceneController.AllowHitSound = false;
		}
		EggHit(TAP_HITS);
		return true;
	}

	/// <summary>
	/// Damage to the egg; breaking it plays its sound and scores by its kind.
	/// </summary>
	public void EggHit(int hits)
	{
		if(IsEggBreak) {
			return;
		}

		m_EggHits += hits;
		if(IsEggBreak) {
			SoundManager.Instance.SE(m_Egg == 1 ? SoundName.SE_PEEL_EGG : SoundName.SE_BREAK_EGG);
			ScoreController.Instance.SetBreakEggScore(transform.localPosition, EGG_SCORE[m_Egg]);
			ShowEgg();
		}
	}

	/// <summary>
	/// Breaks the egg outright.
	/// </summary>
	public void EggBreak()
	{
		EggHit(EGG_STRENGTH[m_Egg]);
	}

	public void ShowHeartBack()
	{
		transform.Find("Heart").gameObject.SetActive(true);
	}

	public void UnmatchingBlink()
	{
		StartBlinkTimer(BLINK_TICKS, false, Blink);
		m_BlinkCount = UNMATCH_BLINKS;
	}

	/// <summary>
	/// The waiting pair blinks after a while, until StopAllTimer.
	/// </summary>
	public void StartWaitToBlink()
	{
		StartBlinkTimer(WAIT_BLINK_TICKS, true, delegate() {
			StartBlinkTimer(BLINK_TICKS, false, Blink);
			m_BlinkCount = -1;
		});
	}

	public void StopAllTimer()
	{
		TimerManager.StopTimer(m_BlinkTag);
		SetDim(false);
	}

	void StartBlinkTimer(float ticks, bool once, Action tick)
	{
		SetDim(false);
		Timer t = new Timer(m_BlinkTag, ticks, once);
		t.TimerTick = tick;
		t.Start();
	}

	void Blink()
	{
		SetDim(!m_IsDim);
		if(m_BlinkCount > 0 && --m_BlinkCount == 0) {
			StopAllTimer();
		}
	}

	void SetDim(bool dim)
	{
		m_IsDim = dim;
		float a = dim ? DIM_ALPHA : 1.0f;
		m_Head.alpha = a;
		m_Body.alpha = a;
		m_EggSprite.alpha = a;
	}

	void ShowEgg()
	{
		string s = !IsEggBreak ? EGG_SPRITE[m_Egg] : (CType != CellType.NORMAL ? "item_" + (int)CType : null);
		m_EggSprite.gameObject.SetActive(s != null);
		if(s != null) {
			m_EggSprite.spriteName = s;
		}
	}

	static Texture LoadPart(string part, int id)
	{
		return id == 0 ? null : Resources.Load<Texture2D>("Konchi/" + part + "/" + Ultility.GetSpriteName(id));
	}
}
