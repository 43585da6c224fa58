// Stand-in for NGUI's Localization: reads `key = value` lines from the Resources text "Localization".
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
	static Localization s_Instance;
	Dictionary<string, string> m_Values = new Dictionary<string, string>();

	static Localization()
	{
		// Host.Reset drops the instance so the next use rereads the file, a hook NGUI lacks.
		Host.Resetting += () => s_Instance = null;
	}

	public static Localization instance
	{
		get
		{
			if (s_Instance == null) s_Instance = new Localization();
			return s_Instance;
		}
	}

	Localization()
	{
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		if (asset == null) return;
		foreach (string line in asset.text.Split('\n'))
		{
			int i = line.IndexOf('=');
			if (i <= 0 || line.StartsWith("//")) continue;
			m_Values[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim().Replace("\\n", "\n");
		}
	}

	public string Get(string key)
	{
		string value;
		return m_Values.TryGetValue(key, out value) ? value : key;
	}
}
