// Stand-in for NGUI's NGUIMath: bounds of the widgets under a transform from their sizes and positions.
using UnityEngine;

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		Add(relativeTo, content, ref b, ref any);
		return b;
	}

	static void Add(Transform relativeTo, Transform t, ref Bounds b, ref bool any)
	{
		UIWidget w = t.GetComponent<UIWidget>();
		if (w != null && w.enabled)
		{
			for (int i = 0; i < 4; i++)
			{
				Vector3 p = Relative(relativeTo, t, new Vector3((i % 2 - 0.5f) * w.width, (i / 2 - 0.5f) * w.height, 0f));
				if (any) b.Encapsulate(p);
				else b = new Bounds(p, Vector3.zero);
				any = true;
			}
		}
		for (int i = 0; i < t.childCount; i++)
		{
			Transform c = t.GetChild(i);
			if (c.gameObject.activeSelf) Add(relativeTo, c, ref b, ref any);
		}
	}

	// A point of t's space seen from relativeTo (position and scale; rotation is not applied).
	static Vector3 Relative(Transform relativeTo, Transform t, Vector3 p)
	{
		for (; t != null && t != relativeTo; t = t.parent) p = t.localPosition + Vector3.Scale(t.localScale, p);
		return t != null ? p : FromWorld(relativeTo, p);
	}

	static Vector3 FromWorld(Transform t, Vector3 p)
	{
		if (t == null) return p;
		p = FromWorld(t.parent, p) - t.localPosition;
		Vector3 s = t.localScale;
		return new Vector3(s.x != 0f ? p.x / s.x : 0f, s.y != 0f ? p.y / s.y : 0f, s.z != 0f ? p.z / s.z : 0f);
	}
}
