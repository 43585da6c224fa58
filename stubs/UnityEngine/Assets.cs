// Stand-in for the Unity engine: Resources, assets (TextAsset, AudioClip, Texture2D, Sprite), WWW and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string full = Path.Combine(Host.ResourcesPath, path), dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
			{
				Object o = Make(f, type);
				if (o != null) return o;
			}
			return null;
		}

		public static Object[] LoadAll(string path, Type type)
		{
			var r = new List<Object>();
			string dir = Path.Combine(Host.ResourcesPath, path);
			if (!Directory.Exists(dir)) return r.ToArray();
			string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string f in files)
			{
				Object o = Make(f, type);
				if (o != null) r.Add(o);
			}
			return r.ToArray();
		}

		// The asset a file gives by its extension, or null when it is not of the type asked for.
		static Object Make(string file, Type type)
		{
			Object o;
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".txt": case ".xml": case ".json": case ".bytes": case ".csv":
					o = new TextAsset(File.ReadAllText(file)); break;
				case ".wav": case ".ogg": case ".mp3":
					// An empty clip: no samples or length are read from the file, unlike Unity.
					o = new AudioClip(); break;
				case ".png": case ".jpg": case ".jpeg":
					Texture2D t = Texture2D.FromBytes(File.ReadAllBytes(file)) ?? new Texture2D(0, 0);
					t.name = Path.GetFileNameWithoutExtension(file);
					o = type == typeof(Sprite) ? new Sprite { texture = t } : (Object)t; break;
				default: return null;
			}
			o.name = Path.GetFileNameWithoutExtension(file);
			return type.IsInstanceOfType(o) ? o : null;
		}
	}

	public class TextAsset : Object
	{
		/// <summary>
		/// Only the text is kept, and .bytes files are read as text; Unity's TextAsset also offers
		/// the raw bytes.
		/// </summary>
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public sealed class AudioClip : Object { }

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		byte[] m_Pixels;	// RGBA, top row first

		public Texture2D(int width, int height) { this.width = width; this.height = height; m_Pixels = new byte[width * height * 4]; }

		// Decoded by StbImageSharp (PNG, JPEG); null for data that is not a picture.
		internal static Texture2D FromBytes(byte[] b)
		{
			if (b == null) return null;
			try
			{
				ImageResult r = ImageResult.FromMemory(b, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
				return new Texture2D(0, 0) { width = r.Width, height = r.Height, m_Pixels = r.Data };
			}
			catch (Exception) { return null; }
		}

		// Its pixels, written by StbImageWriteSharp.
		public byte[] EncodeToPNG()
		{
			var png = new MemoryStream();
			new ImageWriter().WritePng(m_Pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
			return png.ToArray();
		}
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
	}

	// Loads at once (file:// or http(s)://); yielding it resumes the coroutine next frame.
	public sealed class WWW : IDisposable
	{
		static HttpClient s_Http;
		public WWW(string url)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					string path = url.Substring(7);
					if (File.Exists(path)) bytes = File.ReadAllBytes(path);
					else error = "Couldn't open file " + path;
				}
				else if (url.StartsWith("http://") || url.StartsWith("https://"))
				{
					if (s_Http == null) s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
					bytes = s_Http.GetByteArrayAsync(url).GetAwaiter().GetResult();
				}
				else error = "<url> malformed";
			}
			catch (Exception e) { error = e.Message; }
		}

		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		/// <summary>
		/// Always true, since the constructor has already loaded; in Unity, isDone stays false
		/// until the download ends.
		/// </summary>
		public bool isDone { get { return true; } }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
		/// <summary>
		/// Decoded anew on each read, and null when the bytes are no picture; Unity's WWW gives a
		/// small question-mark texture instead.
		/// </summary>
		public Texture2D texture { get { return Texture2D.FromBytes(bytes); } }
		public void Dispose() { }
	}

	// Kept in PlayerPrefs.json under the persistent data folder, written on each change.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> s_Data;

		static Dictionary<string, string> Data
		{
			get
			{
				if (s_Data == null)
				{
					string f = FilePath;
					s_Data = File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(f)) : new Dictionary<string, string>();
				}
				return s_Data;
			}
		}

		static string FilePath { get { return Path.Combine(Host.PersistentDataPath, "PlayerPrefs.json"); } }

		static string Get(string key, string kind)
		{
			string v;
			return Data.TryGetValue(key, out v) && v.StartsWith(kind) ? v.Substring(2) : null;
		}

		static void Set(string key, string value) { Data[key] = value; Save(); }

		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, "i:"); return v == null ? defaultValue : int.Parse(v); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, "s:") ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, "i:" + value); }
		public static void SetString(string key, string value) { Set(key, "s:" + value); }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteAll() { Data.Clear(); Save(); }

		public static void Save()
		{
			Directory.CreateDirectory(Host.PersistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
		}
	}
}
