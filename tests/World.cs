using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world and its own save folder, and drives the game as a user does.</summary>
public abstract class World : IDisposable
{
	readonly string m_Save = Path.Combine(Path.GetTempPath(), "konchi-test-" + Guid.NewGuid().ToString("N"));

	protected World()
	{
		Host.Reset();
		Host.PersistentDataPath = m_Save;
		Host.Language = SystemLanguage.English;
		UnityEngine.Random.seed = 7;
	}

	public void Dispose()
	{
		Host.Reset();
		if (Directory.Exists(m_Save)) Directory.Delete(m_Save, true);
	}

	/// <summary>Runs the commands as typed and returns the last view.</summary>
	protected static string Do(params string[] commands)
	{
		string view = null;
		foreach (string c in commands) view = GameHost.Command(c);
		return view;
	}

	protected static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	protected static T Get<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>Boots the game, opens stage n (clearing the ones before it) and plays until the first wave has landed.</summary>
	protected static void PlayStage(int n)
	{
		Host.Reset();
		GameHost.Boot();
		for (int i = 1; i < n; i++) {
			GameSceneController.StageIndex = i;
			PlayerDataManager.SaveStageResult(1);
		}
		Do("click StartButton", n > 9 ? "click NextButton" : "show", "click " + n, "click StartButton", n == 1 ? "click OkButton" : "show", "wait 4");
	}
}

/// <summary>Reading and touching the board of a running game.</summary>
public abstract class BoardWorld : World
{
	/// <summary>The creatures on the board that can be touched.</summary>
	protected static List<CellItem> Board()
	{
		List<CellItem> l = new List<CellItem>();
		Transform cells = Find("Cells").transform;
		for (int i = 0; i < cells.childCount; i++) {
			CellItem c = cells.GetChild(i).GetComponent<CellItem>();
			if (c != null && c.gameObject.activeSelf && c.GetComponent<BoxCollider2D>().enabled) l.Add(c);
		}
		return l;
	}

	protected static string Tap(CellItem c)
	{
		return Do("tap " + c.name);
	}

	protected static bool Waiting(CellItem c)
	{
		return c.transform.FindChild("Heart").gameObject.activeSelf;
	}

	/// <summary>Two free creatures with their eggs broken that match.</summary>
	protected static CellItem[] Pair()
	{
		List<CellItem> b = Board().FindAll(c => c.CType == CellType.NORMAL && c.IsEggBreak && !c.IsGolden && !Waiting(c));
		foreach (CellItem a in b)
			foreach (CellItem o in b)
				if (a != o && a.Compare(o) > 0) return new[] { a, o };
		return null;
	}

	protected static int Score
	{
		get { return int.Parse(Get<UILabel>("PlayerScore").text); }
	}

	/// <summary>Waits until a creature the test looks for is on the board.</summary>
	protected static CellItem WaitFor(Predicate<CellItem> match)
	{
		for (int i = 0; i < 100 && !Board().Exists(match); i++) Do("wait 0.1");
		return Board().Find(match);
	}

	/// <summary>Plays stage 1 as a user would until the clear popup opens.</summary>
	protected static void PlayToVictory()
	{
		PlayStage(1);
		for (int i = 0; i < 300 && Find(SceneName.STAGE_CLEAR) == null; i++) {
			List<CellItem> b = Board();
			CellItem ga = b.Find(c => c.HeadId == 1001 && c.IsEggBreak), gb = b.Find(c => c.HeadId == 1002 && c.IsEggBreak);
			CellItem[] p = Pair();
			CellItem egg = b.Find(c => !c.IsEggBreak);
			if (ga != null && gb != null) { Tap(ga); Tap(gb); }
			else if (p != null) { Tap(p[0]); Tap(p[1]); }
			else if (egg != null) Tap(egg);
			Do("wait 0.3");
		}
	}
}
