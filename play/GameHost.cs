// The host program: starts the game as the Unity player would, runs the frames and hands typed commands on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class GameHost
{
	static int m_Played;
	static int m_Logs;
	static List<Vector3> m_Bursts = new List<Vector3>();

	public static void Main()
	{
		Boot();
		Console.WriteLine(View());
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null) {
			Console.WriteLine(Command(line));
		}
		Host.EndScenes();
	}

	/// <summary>Loads BaseScene, then shows the first screen.</summary>
	public static void Boot()
	{
		Scenes.Register();
		m_Played = m_Logs = 0;
		m_Bursts.Clear();
		Application.LoadLevelAdditive(SceneName.BASE);
		SSSceneManager.Instance.Screen(Config.FIRST_LOAD_SCENE);
		Host.Run(0.1f);
	}

	/// <summary>Runs one typed command and returns the text view (or what went wrong).</summary>
	public static string Command(string line)
	{
		try {
			return Run(line);
		} catch (ArgumentException e) {
			return e.Message;
		}
	}

	static string Run(string line)
	{
		string[] a = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return View();
		switch (a[0] + "/" + a.Length) {
			case "click/2": Click(a[1]); break;
			case "tap/2": Drag(a[1], a[1]); break;
			case "drag/3": Drag(a[1], a[2]); break;
			case "back/1": Host.PressKey(KeyCode.Escape); Host.Run(0.1f); break;
			case "wait/2": Host.Run(float.Parse(a[1], CultureInfo.InvariantCulture)); break;
			case "dialog/2":
			case "dialog/3":
				if (!SSTextInput.IsOpen) return "no dialog is open";
				if (a[1] == "ok") SSTextInput.Ok(a.Length > 2 ? a[2] : SSTextInput.Text); else SSTextInput.Cancel();
				Host.Run(0.1f);
				break;
			case "show/1": break;
			case "quit/1": Host.QuitRequested = true; return "bye";
			default: return "commands: click NAME | tap NAME | drag NAME NAME | back | wait SECONDS | dialog ok TEXT | dialog cancel | show | quit";
		}
		return Host.QuitRequested ? "bye" : View();
	}

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) throw new ArgumentException("no active object named " + name);
		return go;
	}

	public static void Click(string name)
	{
		UICamera.Notify(Uncovered(name), "OnClick", null);
		Host.Run(0.1f);
	}

	/// <summary>What a click reaches: with a popup open, only the topmost popup's objects, as its backing catches touches.</summary>
	static GameObject Uncovered(string name)
	{
		List<string> popups = SSSceneManager.Instance.PopUps;
		if (popups.Count == 0) return Find(name);
		string top = popups[popups.Count - 1];
		GameObject go = Under(Host.Roots.Find(r => r.name == top && r.activeSelf).transform, name);
		if (go != null) return go;
		Find(name);
		throw new ArgumentException(name + " is covered by " + top);
	}

	static GameObject Under(Transform t, string name)
	{
		if (t.name == name) return t.gameObject;
		for (int i = 0; i < t.childCount; i++) {
			GameObject go = t.GetChild(i).gameObject.activeSelf ? Under(t.GetChild(i), name) : null;
			if (go != null) return go;
		}
		return null;
	}

	/// <summary>A touch through Input: pressed on the first creature, moved over the board to the second, released.</summary>
	public static void Drag(string from, string to)
	{
		Camera cam = Find("GameCamera").GetComponent<Camera>();
		Vector3 a = cam.WorldToScreenPoint(Find(from).transform.position);
		Vector3 b = cam.WorldToScreenPoint(Find(to).transform.position);
		Host.Press(a);
		Host.Step();
		for (int i = 1; from != to && i <= 8; i++) {
			Host.Move(a + (b - a) * (i / 8f));
			Host.Step();
		}
		Host.Release();
		Host.Run(0.1f);
	}

	/// <summary>The open screen and popups, what their active objects show, the board, and the sounds played.</summary>
	public static string View()
	{
		StringBuilder sb = new StringBuilder();
		List<string> open = new List<string>(SSSceneManager.Instance.PopUps);
		open.Insert(0, SSSceneManager.Instance.CurrentScreen);
		sb.AppendLine("== " + string.Join(" > ", open));
		foreach (string name in open) {
			GameObject root = Host.Roots.Find(r => r.name == name && r.activeSelf);
			if (root != null) sb.AppendLine(string.Join(Environment.NewLine, Walk(root.transform)));
		}
		if (m_Bursts.Count > 0) sb.AppendLine("touch: star burst at " + string.Join(", ", m_Bursts.ConvertAll(p => "(" + p.x.ToString("0.00", CultureInfo.InvariantCulture) + ", " + p.y.ToString("0.00", CultureInfo.InvariantCulture) + ")")));
		GameObject loop = GameObject.Find("Loop");
		if (loop != null) sb.AppendLine("spinner: Loop at " + ((loop.transform.localEulerAngles.z % 360 + 360) % 360).ToString("0", CultureInfo.InvariantCulture) + "°");
		if (SSTextInput.IsOpen) sb.AppendLine("dialog \"" + SSTextInput.Title + "\": " + SSTextInput.Text);
		if (Host.Played.Count > m_Played) sb.AppendLine("sounds: " + string.Join(", ", Host.Played.GetRange(m_Played, Host.Played.Count - m_Played)));
		foreach (string l in Host.Logs.GetRange(m_Logs, Host.Logs.Count - m_Logs)) sb.AppendLine("log: " + l);
		m_Played = Host.Played.Count;
		m_Logs = Host.Logs.Count;
		m_Bursts.Clear();
		return sb.ToString().TrimEnd();
	}

	/// <summary>An object's lines: shown when it shows something or holds something that does; short ones on one line.</summary>
	static List<string> Walk(Transform t)
	{
		string own = t.name;
		UILabel label = t.GetComponent<UILabel>();
		if (label != null) own += " \"" + label.text + "\"";
		UISprite sprite = t.GetComponent<UISprite>();
		if (sprite != null) own += " [" + sprite.spriteName + (sprite.fillAmount < 1f ? " " + sprite.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "") + "]";
		UITexture tex = t.GetComponent<UITexture>();
		if (tex != null) own += " <" + (tex.mainTexture != null ? tex.mainTexture.name : "-") + ">";
		if (t.GetComponent<UIButtonMessage>() != null) own += " (button)";
		List<string> kids = new List<string>();
		bool flat = true;
		if (t.GetComponent<CellsController>() != null) {
			kids = Board(t);
			flat = false;
		} else {
			for (int i = 0; i < t.childCount; i++) {
				if (!t.GetChild(i).gameObject.activeSelf) continue;
				List<string> k = Walk(t.GetChild(i));
				flat &= k.Count < 2;
				kids.AddRange(k);
			}
		}
		if (kids.Count == 0) return own != t.name ? new List<string> { own } : kids;
		string line = own + " { " + string.Join(" | ", kids) + " }";
		if (flat && line.Length <= 130) return new List<string> { line };
		List<string> lines = new List<string> { own };
		foreach (string k in kids) lines.Add("  " + k);
		return lines;
	}

	static List<string> Board(Transform cells)
	{
		List<string> lines = new List<string>();
		int rows = GridController.GRID_ROW, cols = GridController.GRID_COL;
		string[,] grid = new string[rows, cols];
		for (int i = 0; i < cells.childCount; i++) {
			CellItem c = cells.GetChild(i).GetComponent<CellItem>();
			if (c == null || c.GridPosition == null || !c.gameObject.activeSelf) continue;
			string s = c.name + (c.CType != 0 ? " " + c.CType : " " + c.HeadId + "/" + c.BodyId) + (c.IsEggBreak ? "" : " egg") + (c.transform.FindChild("SelectFrame") ? " *" : "");
			grid[c.GridPosition.x, c.GridPosition.y] = s;
		}
		for (int r = rows - 1; r >= 0; r--) {
			string[] line = new string[cols];
			for (int c = 0; c < cols; c++) line[c] = (grid[r, c] ?? ".").PadRight(16);
			lines.Add("row " + r + ": " + string.Join("|", line).TrimEnd());
		}
		return lines;
	}

	/// <summary>A star burst's own short life, as a Unity particle prefab destroys itself once its particles are out; the view tells where it landed.</summary>
	public class StarBurst : MonoBehaviour
	{
		public float Life = 0.5f;

		IEnumerator Start()
		{
			m_Bursts.Add(transform.position);
			yield return new WaitForSeconds(Life);
			Destroy(gameObject);
		}
	}
}
