/*
 * Runs one stage of the matching game: it loads stage data, builds the grid, drops pieces on a
 * timer, and resolves taps into matches, chains, victory or defeat. Start configures the stage and
 * hands the first wave to CellsController. StartGame creates a content timer and a wait timer,
 * reached only by tag through TimerManager, and starts drops once the first wave has landed. A
 * matched pair waits in m_WaitObjects until the wait timer fires or a new match replaces it.
 * IsEndGame blocks later taps, drags and ContinueDrop.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PuzzleController : MonoBehaviour 
{
	static PuzzleController m_Instance;

	[SerializeField]
	GameObject m_SelectFrame;
	[SerializeField]
	UITexture m_Background;
	[SerializeField]
	ReadyGo m_Ready;
	[SerializeField]
	GameObject m_Shield;

	/// <summary>
	/// Holds the name of the in-game item whose effect is running; tapping an item with the same
	/// name is ignored until ClearIngameItem resets it.
	/// </summary>
	string m_CurrentIngameItem = string.Empty;

	StageContentGeneralData m_LvGeneral;			// くっちぃの数、落下速度等
	List<StageContentFlowData> m_LvContent;		// 落下する順番や他などの詳細を記録するデータ
	bool m_HaveGoldenBall;		// ゴールデンボール取得フラグ
	int m_CurrentContent;			// 現在落下しているコンテンツ
	int m_ComboCounter;				// マッチングした数
	/// <summary>
	/// Counts every matched pair. Its ratio to GoldenBall fills the counter bar, and reaching
	/// GoldenBall triggers the golden pieces.
	/// </summary>
	int m_PairCounter;	// タマゴアイテムだけカウントするカウンター 
	
	CompareResult m_MatchingResult;		// くっちぃを比較した結果を格納する
	
  GameObject m_SelectedObject;			// 選んだくっちぃ
  /// <summary>
  /// Holds the two pieces of the last matched pair while the wait timer runs; MatchingPair always
  /// leaves it as [o1, o2].
  /// </summary>
  List<GameObject> m_WaitObjects;		// マッチング待ちのオブジェクトたち
	
	List<int> m_HeadCollect;					// 図鑑登録用Head
	List<int> m_BodyCollect;					// 図鑑登録用Body

	// ストップさせるタイマーのタグ
	string m_ContentTimerTag= "StageContentTimer";
	string m_WaitTimerTag = "WaitTimer";

	public bool IsEndGame { get; private set; }
	public bool IsIniting { get { if(m_Shield != null) { return true; } else { return false; } } }
	public static PuzzleController Instance { get { return m_Instance; } }

	void Start() 
	{
		TimerManager.Clear();
		m_SelectedObject = null;	// 比較用オブジェクトを初期化
		m_WaitObjects = new List<GameObject>(2);
		m_Instance = this;
		m_HeadCollect = new List<int>();
		m_BodyCollect = new List<int>();
		m_SelectFrame.SetActive(false);
		m_PairCounter = 0; 
		IsEndGame = false;
		// SetStage must run before CreateFirstWave, since it loads m_LvContent and builds the grid
		// the wave is placed on.
		SetStage(GameSceneController.StageIndex);
		CreateFirstWave();
	}

	void FixedUpdate()
	{
		TimerManager.Update(Time.fixedDeltaTime * 100.0f);
	}

	/// <summary>
	/// シールドの削除
	/// </summary>
	void DeleteShield()
	{
		Destroy(m_Shield);
	}

	/// <summary>
	/// 最初のドロップを生成するためのメソッド
	/// </summary>
	void CreateFirstWave()
	{
		int fw= m_LvGeneral.FirstWave;
		StageContentFlowData[] conts = new StageContentFlowData[fw];
		m_LvContent.CopyTo(0, conts, 0, fw);	// 落下を格納
		Point2[] gs = new Point2[fw];			// 落下位置
		// Each cell is marked used right after it is chosen, so the next choice sees it taken. Two
		// entries for an empty column 0 get rows 0 and 1.
		for(int i = 0; i < fw; i++) {
			gs[i] = ChooseDropPosition(m_LvContent[i].DropLine);
			GridController.Instance.SetCellUsed(gs[i]);
		}

		GridController.Instance.AddFirstKonchiWave(conts, gs);
	}

	/// <summary>
	/// 勝利時実行メソッド
	/// (Different method by mode)
	/// </summary>
	void SetVictory(GameObject o1, GameObject o2)
	{
		SoundManager.Instance.SE(SoundName.SE_GOLDEN_BALL);
		PlayerDataManager.UpdateKonchiCollection(m_HeadCollect.ToArray(), m_BodyCollect.ToArray());

		o1.GetComponent<CellItem>().ShowHeartBack();
		o2.GetComponent<CellItem>().ShowHeartBack();
		ScoreController.Instance.SetVictoryScore(o1, o2);

		HideSelectFrame();
		// Stopping the content timer and setting IsEndGame ends drops and input for good;
		// ContinueDrop also checks IsEndGame.
		TimerManager.StopTimer(m_ContentTimerTag);
		IsEndGame = true;
	}

	/// <summary>
	/// 敗北時実行メソッド
	/// (Different method by mode)
	/// </summary>
	void SetDefeat()
	{
		HideSelectFrame();
		TimerManager.StopTimer(m_ContentTimerTag);
		IsEndGame = true;
		SSSceneManager.Instance.PopUp(SceneName.STAGE_OVER, null);
	}

	/// <summary>
	/// 同じくっちぃだった場合の処理
	/// (Different method by mode)
	/// </summary>
	void MatchingPair(GameObject o1, GameObject o2, CompareResult res)
	{
		TimerManager.StopTimer(m_WaitTimerTag);
		HideSelectFrame();			// 選択フレーム削除

		CellItem cItem1 = o1.GetComponent<CellItem>();
		cItem1.StopAllTimer();
		cItem1.ShowHeartBack();

		CellItem cItem2 = o2.GetComponent<CellItem>();
		cItem2.StopAllTimer();
		cItem2.ShowHeartBack();

		// 図鑑用の記入処理
		switch(res)
		{
			case CompareResult.Head:
				CollectKonchi(cItem1.HeadId, 0);
				break;
			case CompareResult.Body:
				CollectKonchi(0, cItem1.BodyId);
				break;
			case CompareResult.All:
				CollectKonchi(cItem1.HeadId, cItem1.BodyId);
				break;
		}

		// Chain rule: if either new piece is one of the waiting pair, the other waiting piece is
		// removed, the combo grows, and the list becomes [o1, o2]. Otherwise the combo restarts at
		// 1 and the whole old pair is removed. Effects run before any removal, so the old cells
		// still count as used for egg breaking.
		if(m_WaitObjects.Count != 0)
		{
			if(o1.Equals(m_WaitObjects[0])) {
				m_ComboCounter++;
				m_PairCounter++;
				MatchingEffect(cItem1, cItem2);
				DeleteWaitKonchi(false);
				m_WaitObjects.Add(o2);
			} else if(o2.Equals(m_WaitObjects[0])) {
				m_ComboCounter++;
				m_PairCounter++;
				MatchingEffect(cItem1, cItem2);
				DeleteWaitKonchi(false);
				m_WaitObjects.Insert(0, o1);
			} else if(o1.Equals(m_WaitObjects[1])) {
				m_ComboCounter++;
				m_PairCounter++;
				MatchingEffect(cItem1, cItem2);
				DeleteWaitKonchi(true);
				m_WaitObjects.Add(o2);
			} else if(o2.Equals(m_WaitObjects[1])) {
				m_ComboCounter++;
				m_PairCounter++;
				MatchingEffect(cItem1, cItem2);
				DeleteWaitKonchi(true);
				m_WaitObjects.Insert(0, o1);
			} else {
				m_ComboCounter = 1;
				m_PairCounter++;
				MatchingEffect(cItem1, cItem2);
				DeleteAllWaitKonchi();
				m_WaitObjects.Add(o1);
				m_WaitObjects.Add(o2);
			}
		} else {
			m_ComboCounter = 1;
			m_PairCounter++;
			MatchingEffect(cItem1, cItem2);
			DeleteAllWaitKonchi();
			m_WaitObjects.Add(o1);
			m_WaitObjects.Add(o2);
		}

		// o2 stays selected with its frame hidden. Tapping it shows the frame again, and tapping
		// another piece compares against it, which is how a chain continues.
		m_SelectedObject = o2;
		StartWaitTimer();
	}

	/// <summary>
	/// マッチングしたときファンクション
	/// これはくっちぃにくっちぃを繋げたときの処理
	/// </summary>
	void MatchingEffect()
	{
		CellItem c1 = m_WaitObjects[0].GetComponent<CellItem>();
		CellItem c2 = m_WaitObjects[1].GetComponent<CellItem>();
		GridController.Instance.BreakEggAroundEffect(
				new Point2[2]{c1.GridPosition, c2.GridPosition}, m_ComboCounter);
		CounterController.Instance.Set((float)m_PairCounter / m_LvGeneral.GoldenBall);
		ScoreController.Instance.SetMatchingScore(m_WaitObjects[1].transform.localPosition, m_ComboCounter, m_MatchingResult);
	}

	/// <summary>
	/// マッチングしたときファンクション
	/// 指定した2つのセルについての処理
	/// </summary>
	void MatchingEffect(CellItem c1, CellItem c2)
	{
		GridController.Instance.BreakEggAroundEffect(
				new Point2[2]{c1.GridPosition, c2.GridPosition}, m_ComboCounter);
		// Counter fill is the pair count over the golden threshold, e.g. 3 pairs of 10 gives 0.3.
		CounterController.Instance.Set((float)m_PairCounter / m_LvGeneral.GoldenBall);
		ScoreController.Instance.SetMatchingScore(c2.transform.localPosition, m_ComboCounter, m_MatchingResult);
	}

	void UnmatchingPair(GameObject o1, GameObject o2)
	{
		HideSelectFrame();
		o1.GetComponent<CellItem>().UnmatchingBlink();
		o2.GetComponent<CellItem>().UnmatchingBlink();
		m_SelectedObject = null;
	}

	/// <summary>
	/// 待機タイマー開始
	/// </summary>
	void StartWaitTimer()
	{
		TimerManager.StartTimer(m_WaitTimerTag);
		m_WaitObjects[0].GetComponent<CellItem>().StartWaitToBlink();
		m_WaitObjects[1].GetComponent<CellItem>().StartWaitToBlink();
	}

	/// <summary>
	/// 待機タイマー破棄
	/// </summary>
	void StopWaitTimer()
	{
		TimerManager.StopTimer(m_WaitTimerTag);
		m_WaitObjects[0].GetComponent<CellItem>().StopAllTimer();
		m_WaitObjects[1].GetComponent<CellItem>().StopAllTimer();
	}

	/// <summary>
	/// IngameItemなら効果を発動させる
	/// </summary>
	bool CheckIngameItem(GameObject o)
	{
		int t = (int)o.GetComponent<CellItem>().CType;

		// Types 1 to 8 are bonus pieces collected on tap and types above 100 are in-game items.
		// Anything else, including 9 to 100, returns false so OnTap goes on to matching.
		if(t > 0 && t < 9) {		// ボーナスアイテムの場合
			SoundManager.Instance.SE(SoundName.SE_BONUS);
			CellItem c = o.GetComponent<CellItem>();
			GridController.Instance.DeleteKonchi(c.GridPosition);
			ScoreController.Instance.SetBonusScore(o.transform.localPosition, t);
			Destroy(o);
			return true;
		} else if(t > 100) {	// IngameItemの場合
			if(o.name.Equals(m_CurrentIngameItem)) {	// 同じ場合は削除しない
				return true;
			}

			m_CurrentIngameItem = o.name;

			// A nova item also removes the waiting pair and clears the selection before its
			// effect.
			if(t == (int)CellType.NOVA_ITEM) {	// 2つめ + 3つめ
				HideSelectFrame();
				DeleteAllWaitKonchi();
				m_SelectedObject = null;
			}

			SoundManager.Instance.SE(SoundName.SE_SUPER_NOVA);
			HideSelectFrame();
			
			GridController.Instance.IngameItemEffect(t);
			CellItem c = o.GetComponent<CellItem>();
			GridController.Instance.DeleteKonchi(c.GridPosition);
			Destroy(o);

			EffectController.Instance.StartFlash();
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// くっちぃを選択するためのメソッド
	/// </summary>
	/// <param name="dl">LV drop line</param>
	Point2 ChooseDropPosition(int dl)
	{
		List<Point2> a = GridController.Instance.GetAvaiableCells();

		// Null means every column is full; OnStageContentTimer treats that as a possible defeat.
		if(a.Count == 0) {
			return null;
		} else if(a.Count == 1) {
			return a[0];
		}

		// ドロップ地点を指定する
		if(dl != -1) {
			while(true) {
				for(int i = 0; i < a.Count; i++) {
					if(a[i].y == dl) {
						return a[i];
					}
				}

				dl++;
				if(dl >= GridController.GRID_COL) {
					dl = 0;
				}
			}
		}
			
		// With dl -1 a free cell is picked at random; each draw replaces the previous one, so one
		// uniform pick is kept.
		int rnd = UnityEngine.Random.Range(0, a.Count);
		for(int i = 1; i < a.Count; i++) {
		  rnd = UnityEngine.Random.Range(0, a.Count);
		}
		return a[rnd];
	}

	/// <summary>
	/// 開始演出から実行される待機タイマースタート用コルーチン(早い落下対策)
	/// </summary>
	IEnumerator StartContentTimer()
	{
		// Polls every 0.2 s so drops start only once the first wave has finished landing.
		while(!CellsController.Instance.AddFirstWaveCompleted) {
 			yield return new WaitForSeconds(0.2f);	// くっちぃ全落下待機
		}
		TimerManager.StartTimer(m_ContentTimerTag);
	}

	/// <summary>
	/// くっちぃの選択フレームを表示する
	/// </summary>
	/// <param name="o">選択した対象のオブジェクト</param>
	void ShowSelectFrame(GameObject o)
	{
		SoundManager.Instance.SE(SoundName.SE_SELECT);
		// Parenting the frame to the piece makes it follow the piece. Scale is set after
		// reparenting because localScale is relative to the new parent.
		m_SelectFrame.transform.parent = o.transform;
		m_SelectFrame.transform.position = o.transform.position;
		m_SelectFrame.transform.localPosition = new Vector3(0.0f, 0.0f, -3.0f);
		m_SelectFrame.transform.localScale = GridController.Instance.FrameScale;
		m_SelectFrame.SetActive(true);
	}

	/// <summary>
	/// くっちぃの選択フレームを削除する
	/// </summary>
	void HideSelectFrame()
	{
		// Reparenting back before hiding keeps the frame from being destroyed along with the piece
		// it was attached to.
		m_SelectFrame.transform.parent = gameObject.transform;
		m_SelectFrame.SetActive(false);
	}

	/// <summary>
	/// 比較に使ったm_WaitObjectsのすべてのくっちぃを削除する
	/// </summary>
	void DeleteAllWaitKonchi()
	{
		// Acts only on a full pair; with 0 or 1 waiting pieces it does nothing.
		if(m_WaitObjects.Count != 2) {
			return;
		}

		TimerManager.StopTimer(m_WaitTimerTag);
		if(m_SelectedObject != null) {
			if(m_SelectedObject.Equals(m_WaitObjects[0]) || m_SelectedObject.Equals(m_WaitObjects[1])) {
				HideSelectFrame();
				m_SelectedObject = null;
			}
		}

		// Colliders are turned off at once because Destroy takes effect at frame end, so touches
		// this frame cannot hit the dying pieces.
		m_WaitObjects[0].GetComponent<BoxCollider2D>().enabled = false;
		m_WaitObjects[1].GetComponent<BoxCollider2D>().enabled = false;
		CellItem c1 = m_WaitObjects[0].GetComponent<CellItem>();
		CellItem c2 = m_WaitObjects[1].GetComponent<CellItem>();
		c1.StopAllTimer();
		c2.StopAllTimer();

		GridController.Instance.DeletePairKonchi(c1.GridPosition, c2.GridPosition);
		Destroy(m_WaitObjects[0]);
		Destroy(m_WaitObjects[1]);
		m_WaitObjects.Clear();
	}

	/// <summary>
	/// 単体くっちぃを削除する
	/// </summary>
	/// <param name="isTop">先頭のくっちぃを消すかどうか</param>
	void DeleteWaitKonchi(bool isTop)
	{
		if(m_WaitObjects.Count == 0) {
			return;
		}

		CellItem cellItem = m_WaitObjects[isTop ? 0 : 1].GetComponent<CellItem>();
		cellItem.StopAllTimer();
		GridController.Instance.DeleteKonchi(cellItem.GridPosition);
		Destroy(m_WaitObjects[isTop ? 0 : 1]);
		m_WaitObjects.RemoveAt(isTop ? 0 : 1);
	}

	/// <summary>
	/// 条件に従ってくっちぃを落とすタイマーイベント
	/// </summary>
	void OnStageContentTimer()
	{
		// Once content runs out only the golden-ball check runs; it may insert two more entries,
		// which later ticks then drop.
		if(m_CurrentContent >= m_LvContent.Count) {  // コンテント枯渇時
			CheckGoldenBallReq();
			return;
		}

		// The first FirstWave ticks release pieces already spawned by CreateFirstWave instead of
		// spawning new ones.
		if(m_CurrentContent < m_LvGeneral.FirstWave) {		// 最初のドロップを落とす時
			StartCoroutine(
					CellsController.Instance.MoveFirstKonchiWave(m_CurrentContent));

			m_CurrentContent++;
			CheckStageTimerInterval();
			return;
		}

		Point2 p = ChooseDropPosition(m_LvContent[m_CurrentContent].DropLine);

		// No free cell means defeat only when no pair is waiting, because a waiting pair will be
		// removed and free its cells. The index is not advanced, so the same entry is retried on
		// the next tick.
		if(p == null) {		// ドロップ地点が枯渇している場合
			if(!TimerManager.IsRunning(m_WaitTimerTag)) {
				SetDefeat();
			}
			return;
		}

		GridController.Instance.AddNewKonchi(
				m_LvContent[m_CurrentContent], 
				p);

		m_CurrentContent++;
		CheckGoldenBallReq();
	}

	/// <summary>
	/// 待機用タイマーバインドのイベント
	/// </summary>
	void OnWaitComboTimer()
	{
		DeleteAllWaitKonchi();
	}

	/// <summary>
	/// ロストタイムを防ぐためのタイマー時間減少を管理するメソッド
	/// </summary>
	void CheckStageTimerInterval()
	{
		// Runs once, right after the last first-wave piece: the interval becomes InitInterval less
		// (FirstWave - 1) steps, e.g. 100 - 4 × 10 = 60 for FirstWave 5 and step 10.
		if(m_CurrentContent == m_LvGeneral.FirstWave) {
			float intv = m_LvGeneral.InitInterval - (m_LvGeneral.FirstWave - 1) * m_LvGeneral.IntervalBecomesShort;
			TimerManager.ChangeInterval(m_ContentTimerTag, intv);
		}
	}

	/// <summary>
	/// GoldenBallの判定を行う
	/// </summary>
	void CheckGoldenBallReq()
	{
		// Fires once per stage. Inserting ns2 and then ns at the same index puts GOLDEN_A first,
		// so the two golden pieces drop on the next two ticks.
		if(m_PairCounter >= m_LvGeneral.GoldenBall && !m_HaveGoldenBall) {
			StageContentFlowData ns = new StageContentFlowData(CellItem.GOLDEN_A, 0, m_LvGeneral.GoldenBallEggA, -1, 0, 0);
			StageContentFlowData ns2 = new StageContentFlowData(CellItem.GOLDEN_B, 0, m_LvGeneral.GoldenBallEggB, -1, 0, 0);
			m_LvContent.Insert(m_CurrentContent, ns2);
			m_LvContent.Insert(m_CurrentContent, ns);
			m_PairCounter++;
			m_HaveGoldenBall = true;
		}
	}

	/// <summary>
	/// くっちぃ図鑑用のオブジェクトを記入するメソッド
	/// 重複するデータは取り込まない
	/// </summary>
	void CollectKonchi(int hId, int bId)
	{
		// Id 0 means no part (Head-only and Body-only matches pass 0 for the other), and ids
		// already recorded are skipped.
		if(hId > 0) {	// Konchi has Head
			int a = -1;
			for(int i = 0; i < m_HeadCollect.Count; i++) {
				if(m_HeadCollect[i] == hId) {
					a = i; 
					break;
				}
			}
			if(a == -1) {
				m_HeadCollect.Add(hId);
			}
		}

		if(bId > 0) {	// Konchi has Body
			int a = -1;
			for(int i = 0; i < m_BodyCollect.Count; i++) {
				if(m_BodyCollect[i] == bId) {
					a = i; 
					break;
				}
			}
			if(a == -1) {
				m_BodyCollect.Add(bId);
			}
		}
	}

	/// <summary>
	/// ポーズ
	/// </summary>
	public void PauseGame()
	{
		TimerManager.PauseAll();
		CellsController.Instance.PauseAllMoving();
	}

	/// <summary>
	/// ポーズ解除
	/// </summary>
	public void ResumeGame()
	{
		TimerManager.ResumeAll();
		CellsController.Instance.ResumeAllMoving();
	}

	/// <summary>
	/// マップのリセット 
	/// </summary>
	public void ResetGame()
	{
		Destroy(m_SelectFrame);
		SSSceneManager.Instance.Reset();
	}

	/// <summary>
	/// 次のステージへいく
	/// </summary>
	public void NextStage()
	{
		GameSceneController.StageIndex++;
		SSSceneManager.Instance.Reset();
	}

	/// <summary>
  /// マッチング開始処理
  /// </summary>
  public void StartGame()
  {
		DeleteShield();
    // The timers are not kept here; every later call reaches them by tag through TimerManager. The
    // content timer is started only by StartContentTimer.
    Timer st = new Timer(m_ContentTimerTag, 25.0f);
		st.TimerTick = OnStageContentTimer;
    Timer wt = new Timer(m_WaitTimerTag, 300.0f);
		wt.TimerTick = OnWaitComboTimer;

		StartCoroutine(StartContentTimer());
  }
	
	/// <summary>
	/// 現在のステージのデータを設定する
	/// </summary>
	/// <param name="i">Stage index</param>
	public void SetStage(int i)
	{
		this.m_LvGeneral = StageDataManager.GetStageContentGeneral(i);
		this.m_LvContent = StageDataManager.GetStageContentFlow(i);
		StageDescriptionData sd = StageDataManager.GetStageDescription(i);

    m_Background.mainTexture = Resources.Load<Texture2D>("Background/" + sd.BGId.ToString());			// 背景選択

		this.m_CurrentContent = 0;
		// The grid must exist before FrameScale is read, because CreateGrid is what sets it.
		GridController.Instance.CreateStage((int)sd.GridSize);	// 格子作成
		m_SelectFrame.transform.localScale = GridController.Instance.FrameScale;	// 格子作成終了後、選択フレームのスケール設定

		// Show tutorial
		if(sd.Tutorial > 0) {
			SSSceneManager.Instance.PopUp(SceneName.TUTORIAL, sd.Tutorial);
		} else {
			PlayReadyAnimation();
		}	
	}
	
	public void ClearIngameItem()
	{
		m_CurrentIngameItem = string.Empty;	
	}

	public void PlayReadyAnimation()
	{
		m_Ready.Play();
		CounterController.Instance.FillBarOff(); // 関係ないけどここにこれ置いた。
	}

	/// <summary>
	/// 要注意コールパターンあり。
	/// でもなくてもいいデータなので、ドロップ停止
	/// </summary>
	public void PauseDrop()
	{
		TimerManager.StopTimer(m_ContentTimerTag);
	}

	/// <summary>
	/// 要注意コールパターンあり。
	/// ゲーム終了していなければ、ドロップ再開
	/// </summary>
	public void ContinueDrop()
	{
		// After the game ends this does nothing, so item coroutines that finish later cannot
		// restart drops.
		if(!IsEndGame) {
			TimerManager.StartTimer(m_ContentTimerTag);
		}
	}

	/// <summary>
	/// ロケット発動時のイベント
	/// </summary>
	public void ChangeDropSpeed()
	{
		// Drop speed falls to a quarter and the content interval is scaled by 2.0; ResetDropSpeed
		// applies 0.5, the inverse.
		CellsController.Instance.ChangeDropSpeed(m_LvGeneral.DropSpeed * 0.25f);
		TimerManager.ChangeIntervalByPercent(m_ContentTimerTag, 2.0f);
	}

	/// <summary>
	/// ロケット解除時のイベント
	/// </summary>
	public void ResetDropSpeed()
	{
		CellsController.Instance.ChangeDropSpeed(m_LvGeneral.DropSpeed);
		TimerManager.ChangeIntervalByPercent(m_ContentTimerTag, 0.5f);
	}

	/// <summary>
	/// タイマの調整など
	/// </summary>
	public void ChangeTimerInterval()
	{
    TimerManager.ChangeInterval(m_WaitTimerTag, 800.0f);
	}

	/// <summary>
	/// タイマの調整など
	/// </summary>
	public void ResetTimerInterval()
	{
    TimerManager.ChangeInterval(m_WaitTimerTag, 300.0f);
	}

	/// <summary>
	/// グリッド内のすべてのCellを削除し、データをリセット
	/// </summary>
	public void ClearGrid()
	{
		HideSelectFrame();
		m_WaitObjects.Clear();
		m_SelectedObject = null;

		TimerManager.StopTimer(m_WaitTimerTag);
		CellsController.Instance.DestroyAll();
	}

	public void OnDrag(GameObject o)
	{
		if(IsEndGame) {
			return;
		}
		CellItem cType = o.GetComponent<CellItem>();
		if(!cType.IsEggBreak) {
			if(cType.TapBreak()) {
				ScoreController.Instance.SetBreakEggScore(o.transform.localPosition, BreakEggType.TAP_EGG);
			}
			return;
		}
	}

	/// <summary>
	/// くっちぃをタップしたときに実行するメソッド(外部からTouchControllerで呼ばれる)
	/// </summary>
	/// <param name="o">Click object</param>
	public void OnTap(GameObject o) 
	{
		if(IsEndGame) {
			return;
		}
		CellItem cType = o.GetComponent<CellItem>();
		// A piece still in its egg is tapped to break it and cannot be selected.
		if(!cType.IsEggBreak) {
			if(cType.TapBreak()) {
				ScoreController.Instance.SetBreakEggScore(o.transform.localPosition, BreakEggType.TAP_EGG);
			}
			return;
		}

		if(CheckIngameItem(o)) {
			return;		// ingame itemだったら比較処理しない
		}
		if(m_SelectedObject == null) {		// First Touch
			m_SelectedObject = o;	
			ShowSelectFrame(o);
		} else {
			if(o.Equals(m_SelectedObject))	// 同じくっちぃを触ったら、Selectedを削除する
			{
				// Tapping the selected piece cancels it if the frame shows; if the frame was
				// hidden after a match, the tap shows it again.
				if(m_SelectFrame.activeSelf) {
					SoundManager.Instance.SE(SoundName.SE_CANCEL);
					HideSelectFrame();
					m_SelectedObject = null;
				} else {
			    ShowSelectFrame(o);
				}
			} else {
				if(m_WaitObjects.Count == 0) {
					CellItem c1 = m_SelectedObject.GetComponent<CellItem>();
					CellItem c2 = o.GetComponent<CellItem>();
					m_MatchingResult = c1.Compare(c2);
					// Compare decides the outcome: positive is a match (head, body or all), zero
					// is victory, and negative is a mismatch.
					if(m_MatchingResult > 0) {
						MatchingPair(m_SelectedObject, o, m_MatchingResult);
					} else if(m_MatchingResult == 0) {
						SetVictory(m_SelectedObject, o);
					} else {
						UnmatchingPair(m_SelectedObject, o);
					}
				} else {	// 2回目以降のマッチング
					// Tapping one waiting piece and then the other only moves the selection, so a
					// pair never matches itself.
					if(m_SelectedObject.Equals(m_WaitObjects[0]) && o.Equals(m_WaitObjects[1])) {
						m_SelectedObject = o;
						ShowSelectFrame(o);
						return;
					} else if(m_SelectedObject.Equals(m_WaitObjects[1]) && o.Equals(m_WaitObjects[0])) {
						m_SelectedObject = o;
						ShowSelectFrame(o);
						return;
					}
					CellItem c1 = m_SelectedObject.GetComponent<CellItem>();
					CellItem c2 = o.GetComponent<CellItem>();
					m_MatchingResult = c1.Compare(c2);
					if(m_MatchingResult > 0) {
						MatchingPair(m_SelectedObject, o, m_MatchingResult);
					} else if(m_MatchingResult == 0) {
						SetVictory(m_SelectedObject, o);
					} else {
						// With a pair waiting, a mismatch just moves the selection to the new
						// piece instead of blinking.
						m_SelectedObject = o;
						ShowSelectFrame(o);
					}
				}
			}
		}
	}
}
