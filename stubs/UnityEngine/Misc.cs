// Stand-in for the Unity engine: camera, colliders and ray tests, audio, animation and device stand-ins.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Orthographic view of the whole screen: orthographicSize is half the screen height in world units.
	public sealed class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;

		/// <summary>
		/// Returns the first enabled camera on an active object, whatever its tag. Unity returns
		/// the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Host.All<Camera>()) if (c.m_Enabled && c.gameObject.activeInHierarchy) return c;
				return null;
			}
		}

		float Unit { get { return orthographicSize * 2 / Screen.height; } }

		/// <summary>
		/// The orthographic flag and the camera's rotation are ignored, so the mapping is always
		/// that of an unrotated orthographic view. Unity projects by the camera's actual settings.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * Unit, c.y + (p.y - Screen.height / 2f) * Unit, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / Unit + Screen.width / 2f, (w.y - c.y) / Unit + Screen.height / 2f, w.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward); }
	}

	public class Collider : Behaviour { }
	public sealed class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
	public class Collider2D : Behaviour { }
	public sealed class BoxCollider2D : Collider2D { public Vector2 offset, size = Vector2.one; }

	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			var hits = new List<RaycastHit>();
			foreach (BoxCollider b in Host.All<BoxCollider>())
			{
				if (!b.m_Enabled || !b.gameObject.activeInHierarchy) continue;
				Vector3 s = b.transform.lossyScale, c = b.transform.position + Vector3.Scale(b.center, s), h = Vector3.Scale(b.size, s) * 0.5f;
				float t0 = 0, t1 = distance;
				for (int i = 0; i < 3 && t0 <= t1; i++)
				{
					float o = ray.origin[i], d = ray.direction[i], lo = c[i] - Math.Abs(h[i]), hi = c[i] + Math.Abs(h[i]);
					if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) t0 = t1 + 1; continue; }
					float a = (lo - o) / d, e = (hi - o) / d;
					t0 = Math.Max(t0, Math.Min(a, e));
					t1 = Math.Min(t1, Math.Max(a, e));
				}
				if (t0 <= t1) hits.Add(new RaycastHit { collider = b, distance = t0, point = ray.GetPoint(t0) });
			}
			// Hits are sorted nearest first, an order Unity does not promise for RaycastAll. Only
			// BoxColliders are tested, as axis-aligned boxes with rotation ignored.
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits.ToArray();
		}
	}

	public static class Physics2D
	{
		public static Collider2D OverlapPoint(Vector2 point)
		{
			foreach (BoxCollider2D b in Host.All<BoxCollider2D>())
			{
				if (!b.m_Enabled || !b.gameObject.activeInHierarchy) continue;
				Vector3 s = b.transform.lossyScale, c = b.transform.position + Vector3.Scale(b.offset, s), h = Vector3.Scale(b.size, s) * 0.5f;
				if (Math.Abs(point.x - c.x) <= Math.Abs(h.x) && Math.Abs(point.y - c.y) <= Math.Abs(h.y)) return b;
			}
			return null;
		}
	}

	// No sound device: a source keeps its state and Host.Played lists the clips played.
	public sealed class AudioSource : Behaviour
	{
		bool m_Playing;
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop;
		public bool isPlaying { get { return m_Playing; } }

		public void Play() { m_Playing = true; if (clip != null) Host.Played.Add(clip.name); }
		public void Stop() { m_Playing = false; }
		public void Pause() { m_Playing = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { if (clip != null) Host.Played.Add(clip.name); }
	}

	public sealed class AudioListener : Behaviour { }

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public sealed class AnimationClip : Object
	{
		internal List<AnimationEvent> m_Events = new List<AnimationEvent>();
		public float length;
		public void AddEvent(AnimationEvent evt)
		{
			int i = m_Events.FindLastIndex(e => e.time <= evt.time);
			m_Events.Insert(i + 1, evt);
		}
	}

	// Plays its clip in simulated time, sending each event as a message when its time is reached.
	public sealed class Animation : Behaviour
	{
		bool m_Playing;
		float m_Time;
		int m_Next;
		public AnimationClip clip;
		public bool isPlaying { get { return m_Playing; } }

		public bool Play()
		{
			if (clip == null || !gameObject.activeInHierarchy) return false;
			m_Playing = true;
			m_Time = 0;
			m_Next = 0;
			return true;
		}
		public void Stop() { m_Playing = false; }

		internal void Tick()
		{
			if (!m_Playing) return;
			m_Time += Time.deltaTime;
			while (m_Playing && m_Next < clip.m_Events.Count && clip.m_Events[m_Next].time <= m_Time + 1e-4f)
				gameObject.SendMessage(clip.m_Events[m_Next++].functionName);
			if (m_Time >= clip.length) m_Playing = false;
		}
	}

	public class ParticleEmitter : Component { public bool emit; }

	public class AndroidJavaClass
	{
		string m_Name;
		public AndroidJavaClass(string className) { m_Name = className; }
		public void CallStatic(string methodName, params object[] args)
		{
			Host.AndroidCalls.Add(m_Name + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
	}
}
