/*
 * Checks the game's rules one at a time on real stages: item effects, Compare results, combo
 * chains, column drops after a pair leaves, egg strength, losing, golden balls, clear stars,
 * result saving with unlocks, timers and the stop-watch item. Most tests start a stage with
 * PlayStage and poll the board with WaitFor or short waits until the needed cells exist. They then
 * act through taps or direct GridController calls. The timer test drives TimerManager by hand with
 * explicit time deltas and uses no scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules the game rests on: matching, combos, eggs, drops, golden balls, stars, unlocks, timers.</summary>
public class RulesTests : BoardWorld
{
	static string EggKind(CellItem c)
	{
		// Returns the sprite name of the Egg child, which tells the egg's kind, such as egg_soft,
		// egg_hard or egg_stone.
		return c.transform.FindChild("Egg").GetComponent<UISprite>().spriteName;
	}

	[Fact]
	public void BonusItemsScoreAtATapAndInGameItemsFlashBreakEggsAndClear()
	{
		PlayStage(1);
		// A type 1 item scores 500 at a tap, shown as the digits 5, 0 and 0, and then disappears.
		CellItem bonus = WaitFor(c => c.CType == (CellType)1);
		string view = Tap(bonus);
		Assert.Contains("ScoreDigit(Clone) [pts_5] | ScoreDigit(Clone) [pts_0] | ScoreDigit(Clone) [pts_0] | ScoreDigit(Clone) [pts]", view);
		Assert.Contains(SoundName.SE_BONUS, view);
		Assert.True(bonus == null);
		// A selected pair followed by a nova tap removes all three cells and breaks every egg.
		// Touch is off for about half a second, and drops then resume.
		CellItem nova = WaitFor(c => c.CType == CellType.NOVA_ITEM);
		CellItem[] p = Pair();
		Tap(p[0]);
		Tap(p[1]);
		view = Tap(nova);
		Assert.Contains(SoundName.SE_SUPER_NOVA, view);
		Assert.Contains("Flash [white]", view);
		Assert.True(p[0] == null && p[1] == null && nova == null);
		Assert.True(Board().TrueForAll(c => c.IsEggBreak));
		Assert.False(TouchController.Enable);
		Do("wait 0.5");
		Assert.True(TouchController.Enable);
		int n = Board().Count;
		Do("wait 1");
		Assert.True(Board().Count > n);

		// In stage 2, tapping the bonus item once a type 2 item exists leaves only normal cells
		// within 0.6 s.
		PlayStage(2);
		WaitFor(c => c.CType == (CellType)2);
		Tap(WaitFor(c => c.CType == CellType.BONUS_ITEM));
		Do("wait 0.6");
		Assert.DoesNotContain(Board(), c => c.CType != CellType.NORMAL);
		Assert.Contains(SoundName.SE_BONUS, Host.Played);

		// The destroy item clears the board but for the golden pair, which lands on the bottom row and still wins.
		PlayStage(3);
		// Matches pairs for up to 100 rounds until a golden cell appears.
		for (int i = 0; i < 100 && !Board().Exists(c => c.IsGolden); i++) {
			CellItem[] p3 = Pair();
			if (p3 != null) { Tap(p3[0]); Tap(p3[1]); }
			Do("wait 0.3");
		}
		Tap(WaitFor(c => c.CType == CellType.DESTROY_ITEM));
		Do("wait 0.5");
		List<CellItem> gold = Board();
		Assert.True(gold.Count == 2 && gold.TrueForAll(c => c.IsGolden && c.IsEggBreak));
		Assert.True(TouchController.Enable);
		Do("wait 1");
		// Each golden cell has as many cells below it in its column as its x, so there are no
		// gaps, and it has reached its target position.
		Assert.True(gold.TrueForAll(c => c.GridPosition.x == gold.FindAll(o => o.GridPosition.y == c.GridPosition.y && o.GridPosition.x < c.GridPosition.x).Count && c.transform.localPosition == c.Target));
		Tap(gold[0]);
		Tap(gold[1]);
		Do("wait 2");
		Assert.NotNull(Find(SceneName.STAGE_CLEAR));
	}

	[Fact]
	public void CompareKnowsTheGoldenPairBothPartsOnePartAndAMiss()
	{
		PlayStage(1);
		CellItem a = Board()[0];
		List<CellItem> b = Board();
		foreach (CellItem o in b) {
			if (o == a) continue;
			// The expected result is All for the same head and body, Head for head only, Body for
			// body only and -1 for neither.
			CompareResult expected = o.HeadId == a.HeadId ? (o.BodyId == a.BodyId ? CompareResult.All : CompareResult.Head)
				: o.BodyId == a.BodyId ? CompareResult.Body : (CompareResult)(-1);
			Assert.Equal(expected, a.Compare(o));
		}
		PuzzleController.Instance.ClearGrid();
		// Builds column 0 from four chosen cells. The first two should compare as 0 both ways, the
		// last two share only a body, and the first compares as negative against the third.
		StageContentFlowData[] gold = { new StageContentFlowData(1001, 0, 0, 0, 0, 0), new StageContentFlowData(1002, 0, 0, 1, 0, 0), new StageContentFlowData(0, 5, 0, 2, 0, 0), new StageContentFlowData(0, 5, 0, 3, 0, 0) };
		for (int i = 0; i < 4; i++) GridController.Instance.AddNewKonchi(gold[i], new Point2(0, i));
		Do("wait 1");
		b = Board();
		Assert.True(b[0].Compare(b[1]) == 0 && b[1].Compare(b[0]) == 0);
		Assert.True(b[2].Compare(b[3]) == CompareResult.Body && b[0].Compare(b[2]) < 0);
	}

	[Fact]
	public void AMatchSharingAWaitingCreatureChainsTheComboAndItsPartnerGoes()
	{
		PlayStage(1);
		CellItem a = null, b = null, c = null;
		// Polls for up to 40 half-second waits for three hatched normal cells where the first
		// matches the second and the second matches the third.
		for (int i = 0; i < 40 && c == null; i++) {
			Do("wait 0.5");
			List<CellItem> l = Board().FindAll(x => x.IsEggBreak && x.CType == CellType.NORMAL);
			foreach (CellItem x in l) foreach (CellItem y in l) foreach (CellItem z in l)
				if (c == null && x != y && y != z && x != z && x.Compare(y) > 0 && y.Compare(z) > 0) { a = x; b = y; c = z; }
		}
		Tap(a);
		Tap(b);
		string view = Tap(c);
		// Matching c with b while b still waits from its match with a chains to combo 2. Then a
		// leaves, and b and c wait.
		Assert.Contains("combo_02", view);
		Assert.Contains("[combo_2]", view);
		Assert.True(a == null && Waiting(b) && Waiting(c));
		Assert.Contains(b.name + " " + b.HeadId + "/" + b.BodyId + "", view);
	}

	[Fact]
	public void RemovingTwoInOneColumnPullsTheRestDownOverBoth()
	{
		PlayStage(1);
		// The board is full after 25 s. In each of the first two columns, the cells at x 1 and 2
		// are removed with colliders off, passing the two positions in both argument orders. The
		// top cell falls from x 3 to x 1, leaving x 2 as the first free cell.
		Do("wait 25");
		foreach (int col in new[] { 0, 1 }) {
			List<CellItem> column = Board().FindAll(c => c.GridPosition.y == col);
			column.Sort((p, q) => p.GridPosition.x - q.GridPosition.x);
			CellItem top = column[3];
			column[1].GetComponent<BoxCollider2D>().enabled = false;
			column[2].GetComponent<BoxCollider2D>().enabled = false;
			if (col == 0) GridController.Instance.DeletePairKonchi(column[1].GridPosition, column[2].GridPosition);
			else GridController.Instance.DeletePairKonchi(column[2].GridPosition, column[1].GridPosition);
			Assert.Equal(1, top.GridPosition.x);
			Assert.Equal(2, GridController.Instance.GetAvaiableCells().Find(p => p.y == col).x);
		}
	}

	[Fact]
	public void EggsBreakByKindFromHitsAndFromAMatchBeside()
	{
		// Hard eggs in stage 4 take 20 hits and stone eggs in stage 7 take 40. One hit short
		// leaves the egg whole, and breaking it adds twice its strength, which is 40 for a hard
		// egg.
		foreach (int stage in new[] { 4, 7 }) {
			PlayStage(stage);
			int strength = stage == 4 ? 20 : 40;
			CellItem e = WaitFor(c => !c.IsEggBreak && EggKind(c) == (stage == 4 ? "egg_hard" : "egg_stone"));
			int score = Score;
			e.EggHit(strength - 1);
			Assert.False(e.IsEggBreak);
			e.EggHit(1);
			Assert.True(e.IsEggBreak);
			Assert.Equal(score + strength * 2, Score);
			Assert.Contains(SoundName.SE_BREAK_EGG, Host.Played);
		}
		PlayStage(1);
		CellItem soft = WaitFor(c => !c.IsEggBreak && EggKind(c) == "egg_soft");
		// Nine hits leave a soft egg whole, but a match effect in the next row of the same column
		// breaks it.
		soft.EggHit(9);
		Assert.False(soft.IsEggBreak);
		Point2 p = soft.GridPosition;
		GridController.Instance.BreakEggAroundEffect(new[] { new Point2(p.x > 0 ? p.x - 1 : p.x + 1, p.y) }, 0);
		Assert.True(soft.IsEggBreak);
		Assert.Contains(SoundName.SE_PEEL_EGG, Host.Played);
	}

	[Fact]
	public void AFullBoardLosesOnlyWhenNoPairIsWaiting()
	{
		PlayStage(1);
		// Steps until all 16 cells are filled. A waiting pair holds off the loss, which comes once
		// the pair is gone and the board refills.
		for (int i = 0; i < 200 && Board().Count < 16; i++) Host.Step();
		CellItem[] p = Pair();
		Tap(p[0]);
		Tap(p[1]);
		Do("wait 2.5");
		Assert.Null(Find(SceneName.STAGE_OVER));
		Do("wait 15");
		Assert.NotNull(Find(SceneName.STAGE_OVER));
	}

	[Fact]
	public void GoldenBallsArriveOnceWhenThePairsReachTheTarget()
	{
		PlayStage(1);
		// After four matches, each followed by 3.2 s, and then 10 s more, exactly two golden cells
		// are on the board.
		for (int i = 0; i < 4; i++) {
			CellItem[] p = Pair();
			Tap(p[0]);
			Tap(p[1]);
			Do("wait 3.2");
		}
		Do("wait 10");
		int golden = 0;
		Transform cells = Find("Cells").transform;
		for (int i = 0; i < cells.childCount; i++) {
			if (cells.GetChild(i).GetComponent<CellItem>().IsGolden) golden++;
		}
		Assert.Equal(2, golden);
	}

	[Fact]
	public void ClearPopupStarsFollowTheThresholdsAndTheNextStageIsDeadWhenLockedOrLast()
	{
		GameHost.Boot();
		GameSceneController.StageIndex = 1;
		// 7999 gives one star, 8000 two and 14000 three, and there is no record title without a
		// new high score. Stage 2 is still locked after a fresh boot, so the next button has no
		// FrameButton and is dimmed to 0.7.
		int[] scores = { 7999, 8000, 14000 };
		for (int s = 0; s < 3; s++) {
			SSSceneManager.Instance.PopUp(SceneName.STAGE_CLEAR, new Hashtable { { "player_score", scores[s] }, { "is_new_hiscore", false } });
			string view = Do("wait 2");
			Assert.Contains("Star" + (s + 1) + " [star_on]", view);
			Assert.DoesNotContain("Star" + (s + 2) + " [star_on]", view);
			Assert.DoesNotContain("RecordTitle", view);
			Assert.Null(Find("NextStageButton").GetComponent<FrameButton>());
			Assert.Equal(0.7f, Find("NextStageButton").GetComponentInChildren<UISprite>().alpha, 3);
			SSSceneManager.Instance.Close(false);
			Do("wait 0.1");
		}
		// On stage 10, the last stage, the next button is dead too, and clicking it keeps
		// StageIndex.
		GameSceneController.StageIndex = 10;
		SSSceneManager.Instance.PopUp(SceneName.STAGE_CLEAR, new Hashtable { { "player_score", 1 }, { "is_new_hiscore", false } });
		Assert.DoesNotContain("RecordTitle", Do("wait 0.1"));
		Assert.Null(Find("NextStageButton").GetComponent<FrameButton>());
		Do("click NextStageButton");
		Assert.Equal(10, GameSceneController.StageIndex);
	}

	[Fact]
	public void ResultsKeepTheBestAndUnlockByClearOrByCollection()
	{
		GameHost.Boot();
		GameSceneController.StageIndex = 1;
		// A later score of 100 does not replace the best of 14000, which gives three stars and
		// unlocks stage 2 but not stage 3.
		PlayerDataManager.SaveStageResult(14000);
		PlayerDataManager.SaveStageResult(100);
		Assert.Equal(14000, PlayerPrefs.GetInt("best_1"));
		Assert.Equal(3, PlayerDataManager.LoadStageResult(1).StarNumb);
		Assert.True(PlayerDataManager.LoadStageResult(2).Unlock);
		Assert.False(PlayerDataManager.LoadStageResult(3).Unlock);
		Assert.Equal(3, PlayerDataManager.PlayerStars);
		Assert.Equal(14000, PlayerDataManager.PlayerPoint);
		// Heads 1 to 3 with bodies 1 and 2 do not open stage 6, and adding body 3 does.
		PlayerDataManager.UpdateKonchiCollection(new[] { 1, 2, 3 }, new[] { 1, 2 });
		Assert.DoesNotContain(PlayerDataManager.CheckPlayerData(), r => r.Id == 6);
		PlayerDataManager.UpdateKonchiCollection(new int[0], new[] { 3 });
		List<PlayerStageResultData> open = PlayerDataManager.CheckPlayerData();
		Assert.Equal(new[] { 1, 2, 6 }, open.ConvertAll(r => r.Id).ToArray());
		Assert.True(PlayerDataManager.LoadStageResult(6).Unlock);
	}

	[Fact]
	public void TimersPauseResumeChangeAndSurviveAClearFromATick()
	{
		// Timer a ticks every 10 s. Its first tick comes after 6 s plus 4 s, so the 100 s spent
		// paused do not count. Timer b was never started.
		TimerManager.Init();
		int a = 0, b = 0, once = 0;
		new Timer("a", 10f) { TimerTick = () => a++ }.Start();
		new Timer("b", 10f) { TimerTick = () => b++ };
		TimerManager.Update(6f);
		TimerManager.PauseAll();
		TimerManager.Update(100f);
		TimerManager.ResumeAll();
		Assert.Equal(0, a);
		TimerManager.Update(4f);
		Assert.Equal(1, a);
		Assert.False(TimerManager.IsRunning("b"));
		// Doubling the interval makes it 20 s, so there is no tick after 10 s and the next comes
		// after 20.
		TimerManager.ChangeIntervalByPercent("a", 2f);
		TimerManager.Update(10f);
		Assert.Equal(1, a);
		TimerManager.Update(10f);
		Assert.Equal(2, a);
		// A timer whose tick calls Clear fires once across two updates, and Clear stops a as well.
		new Timer("end", 5f, true) { TimerTick = () => { once++; TimerManager.Clear(); } }.Start();
		TimerManager.Update(5f);
		TimerManager.Update(5f);
		Assert.Equal(1, once);
		Assert.False(TimerManager.IsRunning("a"));
	}

	[Fact]
	public void StopWatchHoldsThePairLongerAndCandyDropsComeWithoutEggs()
	{
		PlayStage(1);
		// Items 2 and 3 are used. The pair still waits after 4 s and is gone by 8.5 s, and every
		// cell but Cell3 is hatched.
		Do("click 2", "click 3");
		CellItem[] p = Pair();
		Tap(p[0]);
		Tap(p[1]);
		Do("wait 4");
		Assert.True(Waiting(p[0]) && Waiting(p[1]));
		Do("wait 4.5");
		Assert.True(p[0] == null);
		Assert.True(Board().TrueForAll(c => c.IsEggBreak || c.name == "Cell3"));
	}
}
