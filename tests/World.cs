using System;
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

	/// <summary>Boots the game and plays into stage 1 until the first wave has landed.</summary>
	protected static void PlayStage1()
	{
		GameHost.Boot();
		Do("click StartButton", "click 1", "click StartButton", "click OkButton", "wait 4");
	}
}
