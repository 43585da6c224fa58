// Stand-in for the SS scene manager: one screen and a stack of popups, each an additively loaded scene root named after its scene.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SSSceneManager : MonoBehaviour
{
	class Entry
	{
		public string name;
		public GameObject root;
		public SSController controller;
		public Action<GameObject> onClosed;
	}

	public static SSSceneManager Instance;

	Entry m_Screen;
	List<Entry> m_PopUps = new List<Entry>();
	Dictionary<string, GameObject> m_Cache = new Dictionary<string, GameObject>();
	List<KeyValuePair<SSController, int>> m_ToShow = new List<KeyValuePair<SSController, int>>();

	public string CurrentScreen
	{
		get { return m_Screen != null ? m_Screen.name : null; }
	}

	public List<string> PopUps
	{
		get { return m_PopUps.ConvertAll(e => e.name); }
	}

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		int frame = Time.frameCount;
		List<KeyValuePair<SSController, int>> due = m_ToShow.FindAll(s => s.Value < frame);
		m_ToShow.RemoveAll(s => s.Value < frame);
		foreach (KeyValuePair<SSController, int> s in due)
		{
			if (s.Key != null && s.Key.gameObject.activeInHierarchy) s.Key.OnShow();
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			SSController top = Top();
			if (top != null) top.OnKeyBack();
		}
	}

	public void Screen(string name)
	{
		if (!InBuild(name)) return;
		CloseAll();
		if (m_Screen != null) Leave(m_Screen);
		m_Screen = Show(name, null);
	}

	public void PopUp(string name, object data = null, Action<GameObject> onShown = null, Action<GameObject> onClosed = null)
	{
		if (!InBuild(name) || m_PopUps.Exists(e => e.name == name)) return;
		Entry entry = Show(name, data);
		if (entry == null) return;
		entry.onClosed = onClosed;
		m_PopUps.Add(entry);
		if (onShown != null) onShown(entry.root);
	}

	// Closes the top popup; what is then on top gets OnFocusBack.
	public void Close(bool immediate)
	{
		if (m_PopUps.Count == 0) return;
		Entry entry = m_PopUps[m_PopUps.Count - 1];
		m_PopUps.RemoveAt(m_PopUps.Count - 1);
		Leave(entry);
		SSController top = Top();
		if (top != null) top.OnFocusBack();
	}

	// Closes the popups and loads the current screen anew.
	public void Reset()
	{
		CloseAll();
		if (m_Screen == null) return;
		string name = m_Screen.name;
		GameObject old = m_Screen.root;
		if (old != null)
		{
			old.SetActive(false);
			Destroy(old);
		}
		m_Cache.Remove(name);
		StartCoroutine(Reload(name, old));
	}

	// The new scene loads once the old one is gone, as a level load does.
	IEnumerator Reload(string name, GameObject old)
	{
		while (old != null) yield return null;
		m_Screen = Show(name, null);
	}

	SSController Top()
	{
		if (m_PopUps.Count > 0) return m_PopUps[m_PopUps.Count - 1].controller;
		return m_Screen != null ? m_Screen.controller : null;
	}

	bool InBuild(string name)
	{
		if (Application.CanStreamedLevelBeLoaded(name)) return true;
		Debug.LogError("Scene '" + name + "' is not in this build");
		return false;
	}

	void CloseAll()
	{
		for (int i = m_PopUps.Count - 1; i >= 0; i--)
		{
			Entry entry = m_PopUps[i];
			m_PopUps.RemoveAt(i);
			Leave(entry);
		}
	}

	Entry Show(string name, object data)
	{
		GameObject root;
		if (m_Cache.TryGetValue(name, out root) && root != null)
		{
			root.SetActive(true);
		}
		else
		{
			// This stub's LoadLevelAdditive builds the scene within the call, so Find sees the
			// root at once; in Unity, additively loaded objects appear only at the next frame.
			Application.LoadLevelAdditive(name);
			root = GameObject.Find(name);
			if (root == null)
			{
				Debug.LogError("Scene '" + name + "' has no root object named after it");
				return null;
			}
			m_Cache[name] = root;
		}
		Entry entry = new Entry { name = name, root = root, controller = root.GetComponent<SSController>() };
		if (entry.controller != null)
		{
			entry.controller.OnSet(data);
			m_ToShow.Add(new KeyValuePair<SSController, int>(entry.controller, Time.frameCount));
		}
		return entry;
	}

	void Leave(Entry entry)
	{
		if (entry.root != null)
		{
			entry.root.SetActive(false);
			if (entry.controller == null || !entry.controller.IsCache)
			{
				Destroy(entry.root);
				m_Cache.Remove(entry.name);
			}
		}
		if (entry.onClosed != null) entry.onClosed(entry.root);
	}
}
