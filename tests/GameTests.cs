/*
 * End-to-end tests that drive the whole game through its text host. Each test boots, sends
 * commands such as click, wait, back, drag and dialog through Do, and checks three things: the
 * returned scene view text, the saved player data and the sounds recorded in Host.Played.
 * ScreenTests covers the menus, stage select, stage detail, collection, sharing and touch effects,
 * while PlayTests plays stages on the board. Several tests write saved data before opening a
 * screen, so the order of steps inside a test matters, as the stage-select test shows by reopening
 * the screen after saving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Prime31;
using UnityEngine;
using Xunit;

public class ScreenTests : World
{
	[Fact]
	public void BootShowsTitleWritesStartingDataAndPlaysTitleMusic()
	{
		GameHost.Boot();
		// The view text starts with "==" and the scene name, and popups follow after " > ", as the
		// quit-window checks below show.
		Assert.StartsWith("== TopScene", GameHost.View());
		// A fresh boot is expected to leave stage 1 open and stage 2 locked, with five support
		// item entries and ten stages.
		Assert.True(PlayerDataManager.LoadStageResult(1).Unlock);
		Assert.False(PlayerDataManager.LoadStageResult(2).Unlock);
		Assert.Equal(5, PlayerDataManager.LoadSupportItemData().Count);
		Assert.Equal(10, StageDataManager.NumberStage);
		Assert.Contains(SoundName.BGM_TOP, Host.Played);
		Assert.True(SoundManager.Instance.IsUseBGM && SoundManager.Instance.IsUseSE);
	}

	[Fact]
	public void TitleAnimatesOnClickShopIsNotInThisBuildAndBackAsksToQuit()
	{
		GameHost.Boot();
		// The wait lets the title intro run before the clicks, and both title parts should then be
		// animating.
		Do("wait 1.5", "click Konchi", "click Title");
		Assert.True(Get<Animation>("Konchi").isPlaying && Get<Animation>("Title").isPlaying);
		string view = Do("click ShopButton");
		Assert.StartsWith("== TopScene", view);
		// Opening a scene that is absent from the build keeps the top scene on screen and logs the
		// missing name instead of failing.
		Assert.Contains("log: Scene 'ShopScene' is not in this build", view);
		Assert.StartsWith("== TopScene > QuitWindow", Do("back"));
	}

	[Fact]
	public void QuitPromptSpeaksTheSystemLanguageClosesAndQuits()
	{
		GameHost.Boot();
		Assert.Contains("Notice \"Do you want to quit?\"", Do("back"));
		Assert.Equal("== TopScene", Do("click CloseButton").Split('\n')[0].Trim());
		// Language is switched just before the next back press, and the notice then appears in
		// Japanese, so the text is chosen when the window opens.
		Host.Language = SystemLanguage.Japanese;
		Assert.Contains("アプリを終了します。", Do("back"));
		// Confirming returns "bye" and sets QuitRequested rather than ending the test process.
		Assert.Equal("bye", Do("click OkButton"));
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void SoundButtonTogglesMusicAndEffectsAndSavesIt()
	{
		GameHost.Boot();
		// One press turns both music and effects off and swaps the button sprite. The setting is
		// stored as the string "False" and the music source stops; the second press restores both
		// and restarts the title track.
		Assert.Contains("NormalBack [sound_off]", Do("click SoundButton"));
		Assert.False(SoundManager.Instance.IsUseBGM || SoundManager.Instance.IsUseSE);
		Assert.Equal("False", PlayerPrefsData.GetUseBGM());
		Assert.False(Get<AudioSource>("SoundManager").isPlaying);
		string view = Do("click SoundButton");
		Assert.Contains("NormalBack [sound_on]", view);
		Assert.Contains("sounds: bgm_top", view);
		Assert.Equal("True", PlayerPrefsData.GetUseSE());
	}

	[Fact]
	public void StageSelectShowsTotalsLocksPagesAndNewlyOpenedStages()
	{
		GameHost.Boot();
		string view = Do("click StartButton");
		// A fresh save shows zero stars out of a possible 30, three for each of the ten stages.
		Assert.Contains("StarCounter \"0\"", view);
		Assert.Contains("TotalStar \"30\"", view);
		Assert.Contains("Rocket [rocket]", view);
		// Stage 1 has no Lock child at all, while locked stages 2 and 6 show different lock
		// sprites.
		Assert.Null(Find("1").transform.FindChild("Lock"));
		Assert.Equal("lock", Ultility.GetComponentAtChild<UISprite>(Find("2"), "Lock").spriteName);
		Assert.Equal("lock_2", Ultility.GetComponentAtChild<UISprite>(Find("6"), "Lock").spriteName);
		// Ten stages are split over two pages here.
		Assert.Contains("Page \"2/2\"", Do("click NextButton"));
		Assert.Contains("Page \"1/2\"", Do("click PrevButton"));

		// Saving 9000 for stage 1 gives two stars, since 8000 to 13999 earns two by the clear
		// thresholds in RulesTests, and unlocks stage 2. The screen is reopened so that it reads
		// the new data.
		GameSceneController.StageIndex = 1;
		PlayerDataManager.SaveStageResult(9000);
		Do("click BackButton", "click StartButton");
		Assert.Equal("rocket", Ultility.GetComponentAtChild<UISprite>(Find("2"), "Rocket").spriteName);
		Assert.Null(Find("2").transform.FindChild("Lock"));
		Assert.Equal("clear_star", Find("1").GetComponentInChildren<StageStar>().Stars[1].spriteName);
		Assert.Equal("2", Get<UILabel>("StarCounter").text);
		Assert.StartsWith("== TopScene", Do("back"));
	}

	[Fact]
	public void StageDetailShowsOpenAndLockedStagesAndStartsTheGame()
	{
		GameHost.Boot();
		// An unlocked stage's detail popup shows its name, code, a zero high score and a start
		// button.
		string view = Do("click StartButton", "click 1");
		Assert.Contains("StageName \"はじめまして\"", view);
		Assert.Contains("StageCode \"1\"", view);
		Assert.Contains("HighScore { Score \"0\" }", view);
		Assert.Contains("StartButton (button)", view);
		view = Do("click CloseButton", "click 2");
		// Locked stage 2 shows its clear condition and has no start button.
		Assert.Contains("Condition \"STAGE 1 をクリアする \"", view);
		Assert.DoesNotContain("StartButton", view);
		// Head 1 and body 1 are collected before stage 6 opens, which lights its first key. The
		// view lists three keys, so Key4 must be absent.
		PlayerDataManager.UpdateKonchiCollection(new[] { 1 }, new[] { 1 });
		view = Do("back", "click 6");
		Assert.Contains("Condition \"以下のコンチをすべて集める\"", view);
		Assert.Contains("Key1 { Back [key_konchi_on] | Head <001> | Body <001> }", view);
		Assert.Contains("Key2 { Back [key_konchi_off]", view);
		Assert.DoesNotContain("Key4", view);
		// Starting from the detail popup sets StageIndex to the chosen stage.
		Assert.StartsWith("== GameScene", Do("back", "click 1", "click StartButton"));
		Assert.Equal(1, GameSceneController.StageIndex);
	}

	[Fact]
	public void CollectionCountsPagesAndShowsTheSelectedKonchi()
	{
		GameHost.Boot();
		// Heads 2 and 3 and body 2 are collected, so only id 2 has both parts, matching Current 1.
		// Percent 6 is 1 of 16 (6.25) shown as a whole number.
		PlayerDataManager.UpdateKonchiCollection(new[] { 2, 3 }, new[] { 2 });
		string view = Do("click CollectionButton");
		Assert.Contains("Current \"1\"", view);
		Assert.Contains("Percent \"6\"", view);
		Assert.Contains("Total \"16\"", view);
		Assert.Contains("Page \"2/2\"", Do("click NextButton"));
		// The rarity and name come from the KonchiDetailData entry at index 1, which belongs to id
		// 2, and the selected button gains a Select child.
		view = Do("click 002");
		Assert.Contains("Head <002>", view);
		Assert.Contains("Id \"2\"", view);
		Assert.Contains("Rarity [rarity_" + KonchiDetailData.Load()[1].Rarity + "]", view);
		Assert.Contains("Name \"" + KonchiDetailData.Load()[1].JapName + "\"", view);
		Assert.Contains("002 (button) { Select [select] }", view);
		// Only the head of 003 is collected, so its body shows as 000 and its name as "?", and the
		// mark on 002 is gone.
		view = Do("click 003");
		Assert.Contains("Head <003> | Body <000>", view);
		Assert.Contains("Name \"?\"", view);
		Assert.DoesNotContain("002 (button) {", view);
		Assert.StartsWith("== TopScene", Do("back"));
	}

	[Fact]
	public void ShareSignsInShowsTheMessageAndPostsOrDropsIt()
	{
		GameHost.Boot();
		// Seeding best_1 lets the share text be checked for the stored best score rather than the
		// popup's score of 10.
		PlayerPrefs.SetInt("best_1", 1234);
		SSSceneManager.Instance.PopUp(SceneName.STAGE_CLEAR, new Hashtable { { "player_score", 10 }, { "is_new_hiscore", false } });
		// A failed Twitter login leaves no text input dialog open.
		TwitterAndroid.LoginFails = true;
		Do("click TwitterButton");
		Assert.False(SSTextInput.IsOpen);
		TwitterAndroid.LoginFails = false;
		string view = Do("click FacebookButton");
		Assert.Contains("dialog \"", view);
		Assert.Contains("1234", SSTextInput.Text);
		Assert.Contains("Game link here!", SSTextInput.Text);
		// "dialog ok nice" replaces the prefilled text, so "nice" is what gets posted to Facebook.
		Do("dialog ok nice");
		Assert.Equal(new[] { "nice" }, FacebookAndroid.Posts.ToArray());
		// Cancelling posts nothing, and a later ok with no dialog open is refused without posting.
		Do("click TwitterButton", "dialog cancel");
		Assert.Empty(TwitterAndroid.Posts);
		Assert.Equal("no dialog is open", Do("dialog ok late"));
		Assert.Empty(TwitterAndroid.Posts);
	}

	[Fact]
	public void TouchBurstsStarsAndTheSpinnerTurns()
	{
		GameHost.Boot();
		float angle = Find("Loop").transform.localEulerAngles.z;
		// A press at screen point (320, 480) followed by one step should start the burst and trail
		// emitters and turn the Loop spinner.
		Host.Press(new Vector3(320, 480, 0));
		Host.Step();
		Assert.True(Find("BigStar(Clone)").particleEmitter.emit);
		Assert.True(Find("Trail").particleEmitter.emit);
		Assert.NotEqual(angle, Find("Loop").transform.localEulerAngles.z);
		string view = Do("wait 0.1");
		// The press logs as (0.00, 0.00), so this screen point maps to the world origin here.
		Assert.Contains("touch: star burst at (0.00, 0.00)", view);
		Assert.Contains("spinner: Loop at 347°", view);
		// After release, the trail stops and the burst clone is gone within half a second.
		Host.Release();
		view = Do("wait 0.5");
		Assert.False(Find("Trail").particleEmitter.emit);
		Assert.DoesNotContain("touch:", view);
		Assert.Null(Find("BigStar(Clone)"));
	}
}

/// <summary>
/// Plays stages on the board, checking drops, taps, scoring, eggs, winning, losing, pausing and
/// support items.
/// </summary>
public class PlayTests : BoardWorld
{
	/// <summary>The digit sprites of a score popup.</summary>
	static string Points(int score)
	{
		// For a score of 300 this yields the pts_3, pts_0 and pts_0 sprites in order, joined by "
		// | ", then the trailing pts sprite.
		return string.Join(" | ", System.Array.ConvertAll(score.ToString().ToCharArray(), d => "ScoreDigit(Clone) [pts_" + d + "]")) + " | ScoreDigit(Clone) [pts]";
	}

	[Fact]
	public void GameStartShowsTutorialThenReadyGoThenTheFirstWaveDropsOneByOne()
	{
		GameHost.Boot();
		// The three clicks open stage select, the stage 1 detail and the game, and the stage 1
		// tutorial comes first.
		string view = Do("click StartButton", "click 1", "click StartButton");
		Assert.StartsWith("== GameScene > TutorialWindow", view);
		Assert.Contains("Picture <tutorial_1_ja>", view);
		Assert.Contains("Background <1>", view);
		Assert.Equal(4, GridController.GRID_COL);
		// Nothing drops while IsIniting is true, so the loop steps frames until it clears.
		Assert.Contains("Ready [ready]", Do("click OkButton"));
		Assert.True(PuzzleController.Instance.IsIniting);
		while (PuzzleController.Instance.IsIniting) Host.Step();
		Assert.Contains(SoundName.BGM_GAME, Host.Played);
		// Drops arrive one at a time: the board is empty at first, holds one cell by 0.3 s, four
		// by 1.1 s and six by 3.1 s.
		Assert.Empty(Board());
		Do("wait 0.3");
		Assert.Single(Board());
		Do("wait 0.8");
		Assert.Equal(4, Board().Count);
		Do("wait 2");
		Assert.Equal(6, Board().Count);
	}

	[Fact]
	public void TappingSelectsCancelsMatchesAndRemovesThePairAfterTheWait()
	{
		PlayStage(1);
		CellItem[] p = Pair();
		// A tap marks a cell with " *" after its name and head/body ids. A second tap on the same
		// cell unmarks it, and a third reselects it for the match.
		Assert.Contains(p[0].name + " " + p[0].HeadId + "/" + p[0].BodyId + " *", Tap(p[0]));
		Assert.DoesNotContain(" *", Tap(p[0]));
		Tap(p[0]);
		string view = Tap(p[1]);
		// A match scores 300 when head and body both agree, 200 for body only and 100 otherwise.
		int expected = p[0].Compare(p[1]) == CompareResult.All ? 300 : p[0].Compare(p[1]) == CompareResult.Body ? 200 : 100;
		Assert.Contains(Points(expected), view);
		Assert.Contains("combo_01", view);
		// The first match shows combo 1 and fills the golden meter to half.
		Assert.Contains("FillBar [golden_meter 0.5]", view);
		Assert.True(Waiting(p[0]) && Waiting(p[1]));
		// After three seconds the pair has been destroyed, which Unity's == reports as null. Every
		// remaining cell is then either at x 0 or has a cell at x - 1 in the same column y, so
		// nothing floats.
		Do("wait 3");
		Assert.True(p[0] == null && p[1] == null);
		foreach (CellItem c in Board()) {
			Assert.True(c.GridPosition.x == 0 || Board().Exists(o => o.GridPosition.y == c.GridPosition.y && o.GridPosition.x == c.GridPosition.x - 1));
		}
	}

	[Fact]
	public void EggsTakeTapHitsWithOneSoundPerTouchAndBreakScoringTheirKind()
	{
		PlayStage(1);
		// Each tap on an unbroken egg is worth 10, and the third tap breaks it and adds 20, for 10
		// + 10 + 10 + 20 = 50.
		CellItem egg = Board().Find(c => !c.IsEggBreak);
		string view = Tap(egg);
		Assert.Equal(10, Score);
		Assert.Contains("sounds: hit_egg", view);
		Tap(egg);
		view = Tap(egg);
		Assert.True(egg.IsEggBreak);
		Assert.Equal(10 + 10 + 10 + 20, Score);
		Assert.Contains("peel_egg", view);
		// The test waits for two unbroken eggs before dragging between them. One drag is expected
		// to play hit_egg only once even though it touches both eggs.
		WaitFor(c => !c.IsEggBreak && Board().FindAll(o => !o.IsEggBreak).Count > 1);
		Do("wait 0.5");
		List<CellItem> eggs = Board().FindAll(c => !c.IsEggBreak);
		view = Do("drag " + eggs[0].name + " " + eggs[1].name);
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(view, "hit_egg"));
		// The 50 from the first egg plus at least 20 more from the drag.
		Assert.True(Score >= 50 + 20);
	}

	[Fact]
	public void GoldenBallsWinSaveTheResultAndTheClearPopupCountsUpToItsStars()
	{
		PlayToVictory();
		// PlayToVictory leaves stage 1's best score saved, stage 2 unlocked and at least one
		// collection part recorded.
		int score = PlayerPrefs.GetInt("best_1");
		Assert.True(score > 0);
		Assert.True(PlayerDataManager.LoadStageResult(2).Unlock);
		Assert.True(PlayerDataManager.CountKonchiUnlock() > 0 || PlayerPrefs.GetInt("head_1") + PlayerPrefs.GetInt("body_1") > 0);
		string view = Do("wait 2");
		Assert.Contains("PlayerScore \"" + score + "\"", view);
		Assert.Contains(SoundName.SE_STAGE_CLEAR, Host.Played);
		Assert.Contains("RecordTitle [record]", view);
		// Below 8000 gives one star, below 14000 two, otherwise three.
		int stars = score < 8000 ? 1 : score < 14000 ? 2 : 3;
		Assert.Equal(stars, PlayerDataManager.LoadStageResult(1).StarNumb);
		Assert.Contains("Star" + stars + " [star_on]", view);
		// Stage 2 is open after the win, so the next button carries a FrameButton and moves
		// StageIndex to 2.
		Assert.NotNull(Find("NextStageButton").GetComponent<FrameButton>());
		Assert.StartsWith("== GameScene", Do("click NextStageButton", "wait 0.1"));
		Assert.Equal(2, GameSceneController.StageIndex);
	}

	[Fact]
	public void AFullBoardWithNoPairWaitingLosesAndRetryOrStageSelectLeave()
	{
		PlayStage(1);
		// Without taps, all 16 cells fill within 25 s and the stage-over window opens. Retry
		// restarts at the tutorial with an empty board, and losing again offers stage select.
		Do("wait 25");
		Assert.StartsWith("== GameScene > StageOverWindow", GameHost.View());
		Assert.Equal(16, Board().Count);
		Assert.Contains("game_over", GameHost.View() + string.Join(",", Host.Played));
		Assert.StartsWith("== GameScene > TutorialWindow", Do("click RetryButton", "wait 0.1"));
		Assert.Empty(Board());
		Do("click OkButton", "wait 25", "click StageSelectButton");
		Assert.StartsWith("== StageScene", GameHost.View());
	}

	[Fact]
	public void PauseHoldsDropsAndTimersAndResumeRetryStageSelectLeaveIt()
	{
		PlayStage(1);
		string view = Do("click PauseButton");
		Assert.StartsWith("== GameScene > GamePauseWindow", view);
		Assert.Contains("StageCode \"1\"", view);
		// A click aimed at a cell under the pause window is refused with a message.
		Assert.Equal("4 is covered by GamePauseWindow", Do("click 4"));
		int n = Board().Count;
		// Three paused seconds add no drops while the pause title animates, and after resume one
		// second adds cells. The back key also toggles pause.
		Assert.Contains("PauseTitle [pause_0]", Do("wait 3"));
		Assert.Equal(n, Board().Count);
		Assert.StartsWith("== GameScene", Do("click ResumeButton"));
		Do("wait 1");
		Assert.True(Board().Count > n);
		Assert.StartsWith("== GameScene > GamePauseWindow", Do("back"));
		Do("back", "wait 1");
		Assert.True(Board().Count > n + 1);
		Assert.StartsWith("== GameScene > TutorialWindow", Do("click PauseButton", "click RetryButton", "wait 0.1"));
		Assert.StartsWith("== StageScene", Do("click OkButton", "wait 2", "click PauseButton", "click StageSelectButton"));
	}

	[Fact]
	public void SupportItemsUseOneStartTheirEffectAndKeepTheCountAfterTheGame()
	{
		PlayStage(1);
		// Item 0 starts the Fan effect, its quantity shows 2, and the effect is over by 10.5 s.
		Assert.Contains("0 (button) { Background [si_item_off_01] | OnEffect [si_item_01] | Quantity [num_2]", Do("click 0"));
		Assert.True(SupportItemController.Instance.CheckActive(SupportItemCode.Fan));
		Do("wait 10.5");
		Assert.False(SupportItemController.Instance.CheckActive(SupportItemCode.Fan));
		// Item 1 breaks every egg on the board, item 4 clears the board, and further clicks bring
		// item 4 to zero.
		Do("click 1");
		Assert.True(Board().TrueForAll(c => c.IsEggBreak));
		Do("click 4");
		Assert.Empty(Board());
		Do("click 4", "click 4");
		Assert.Contains("4 (button) { Background [si_item_off_016] | OnEffect [si_item_016] | Quantity [num_0]", Do("click 4"));
		Do("click PauseButton", "click StageSelectButton");
		// Quantities spent during the game are still saved after leaving through stage select.
		List<PlayerSupportItemData> items = PlayerDataManager.LoadSupportItemData();
		Assert.Equal(new[] { 2, 2, 3, 3, 0 }, items.ConvertAll(i => i.Quantity).ToArray());
	}

	[Fact]
	public void QuittingMidGameEndsTheScenesSoTheItemUsedStaysSpent()
	{
		TextWriter output = Console.Out;
		// Scripts a console session that goes through the menus to stage 1, waits four seconds,
		// uses item 4 once and then quits.
		Console.SetIn(new StringReader("click StartButton\nclick 1\nclick StartButton\nclick OkButton\nwait 4\nclick 4\nquit\n"));
		// Output goes into a StringWriter and is restored in finally so that later tests still
		// print.
		Console.SetOut(new StringWriter());
		try {
			GameHost.Main();
		} finally {
			Console.SetOut(output);
		}
		// Quitting mid-game must still save the spent item, leaving item 4 at 2.
		Assert.Equal(2, PlayerDataManager.LoadSupportItemData()[4].Quantity);
	}
}
