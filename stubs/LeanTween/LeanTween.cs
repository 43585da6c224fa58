// Stand-in for LeanTween (and iTween.Hash for its options): linear tweens of a value, local position or scale, driven every frame.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
	linear,
}

public static class LeanTween
{
	enum Kind { Value, Move, Scale }

	class Tween
	{
		public Kind kind;
		public GameObject go;
		public string method;
		public Vector3 from, to;
		public float time, elapsed;
		public Hashtable options;
	}

	class Driver : MonoBehaviour
	{
		void Update()
		{
			Tick();
		}
	}

	static List<Tween> s_Tweens = new List<Tween>();
	static Driver s_Driver;

	/// <summary>
	/// This stub ignores maxSimultaneousTweens and only creates the driver object, unlike
	/// LeanTween, which sizes its tween pool from it.
	/// </summary>
	public static void init(int maxSimultaneousTweens)
	{
		Add(null);
	}

	public static void value(GameObject go, string onUpdateMethod, float from, float to, float time, Hashtable optional = null)
	{
		Add(new Tween { kind = Kind.Value, go = go, method = onUpdateMethod, from = new Vector3(from, 0f, 0f), to = new Vector3(to, 0f, 0f), time = time, options = optional });
	}

	public static void moveLocal(GameObject go, Vector3 to, float time, Hashtable optional = null)
	{
		Add(new Tween { kind = Kind.Move, go = go, from = go.transform.localPosition, to = to, time = time, options = optional });
	}

	public static void scale(GameObject go, Vector3 to, float time, Hashtable optional = null)
	{
		Add(new Tween { kind = Kind.Scale, go = go, from = go.transform.localScale, to = to, time = time, options = optional });
	}

	static void Add(Tween tween)
	{
		if (s_Driver == null)
		{
			s_Tweens.Clear();
			s_Driver = new GameObject("LeanTween").AddComponent<Driver>();
		}
		if (tween != null) s_Tweens.Add(tween);
	}

	// Tweens added by a callback start on the next frame.
	static void Tick()
	{
		foreach (Tween tw in s_Tweens.ToArray())
		{
			if (tw.go == null)
			{
				s_Tweens.Remove(tw);
				continue;
			}
			tw.elapsed += Time.deltaTime;
			bool done = tw.elapsed >= tw.time;
			// This stub interpolates linearly and reads only the onComplete keys of the options,
			// unlike LeanTween, which applies an ease option.
			Vector3 v = done ? tw.to : tw.from + (tw.to - tw.from) * (tw.elapsed / tw.time);
			if (tw.kind == Kind.Value) tw.go.SendMessage(tw.method, v.x, SendMessageOptions.DontRequireReceiver);
			else if (tw.kind == Kind.Move) tw.go.transform.localPosition = v;
			else tw.go.transform.localScale = v;
			if (!done) continue;
			s_Tweens.Remove(tw);
			string onComplete = tw.options != null ? tw.options["onComplete"] as string : null;
			if (onComplete == null) continue;
			object t = tw.options["onCompleteTarget"];
			GameObject target = t != null ? t as GameObject : tw.go;
			if (target != null) target.SendMessage(onComplete, tw.options["onCompleteParam"], SendMessageOptions.DontRequireReceiver);
		}
	}
}

public static class iTween
{
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}
}
