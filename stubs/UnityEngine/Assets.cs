// Stand-in for the Unity engine: Resources, assets (TextAsset, AudioClip, Texture2D, Sprite), WWW and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using System.Text.Json;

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
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		// Size from a PNG or JPEG header; null for other data.
		internal static Texture2D FromBytes(byte[] b)
		{
			if (b == null) return null;
			if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G') return new Texture2D(BE(b, 16, 4), BE(b, 20, 4));
			if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8) return null;
			for (int i = 2; i + 9 < b.Length && b[i] == 0xFF; i += 2 + BE(b, i + 2, 2))
			{
				int m = b[i + 1];
				if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) return new Texture2D(BE(b, i + 7, 2), BE(b, i + 5, 2));
			}
			return null;
		}

		static int BE(byte[] b, int at, int n)
		{
			int v = 0;
			for (int i = 0; i < n; i++) v = (v << 8) | b[at + i];
			return v;
		}

		// A valid PNG of this size, transparent black.
		public byte[] EncodeToPNG()
		{
			int w = Math.Max(width, 1), h = Math.Max(height, 1);
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true)) z.Write(new byte[(w * 4 + 1) * h]);
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			Chunk(png, "IHDR", new byte[] { (byte)(w >> 24), (byte)(w >> 16), (byte)(w >> 8), (byte)w, (byte)(h >> 24), (byte)(h >> 16), (byte)(h >> 8), (byte)h, 8, 6, 0, 0, 0 });
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] d = new byte[data.Length + 4];
			Encoding.ASCII.GetBytes(type).CopyTo(d, 0);
			data.CopyTo(d, 4);
			uint crc = 0xFFFFFFFF;
			foreach (byte x in d)
			{
				crc ^= x;
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
			}
			crc = ~crc;
			int n = data.Length;
			s.Write(new byte[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n });
			s.Write(d);
			s.Write(new byte[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc });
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
		public bool isDone { get { return true; } }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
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
