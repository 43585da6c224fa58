// Stand-in for NGUI's UIScrollView and SpringPanel: the scroll view moves its own transform; the spring eases a transform to a point.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	Vector3 m_Start;

	void Awake()
	{
		m_Start = transform.localPosition;
	}

	public void ResetPosition()
	{
		transform.localPosition = m_Start;
	}

	public void MoveRelative(Vector3 relative)
	{
		// Only the transform moves; NGUI also shifts the panel's clip region the other way, for
		// which RestrictWithinBounds accounts by measuring from m_Start.
		transform.localPosition = transform.localPosition + relative;
	}

	// Keeps the content over the panel's clip region, which stays where it was at the start.
	public bool RestrictWithinBounds(bool instant)
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (panel == null || panel.clipping == UIDrawCall.Clipping.None) return false;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
		Vector3 pos = transform.localPosition;
		Vector4 c = panel.clipRange;
		float cx = c.x + m_Start.x - pos.x;
		float cy = c.y + m_Start.y - pos.y;
		Vector3 d = new Vector3(Fit(b.min.x, b.max.x, cx - c.z / 2f, cx + c.z / 2f, true), Fit(b.min.y, b.max.y, cy - c.w / 2f, cy + c.w / 2f, false), 0f);
		if (Mathf.Abs(d.x) < 0.001f && Mathf.Abs(d.y) < 0.001f) return false;
		if (instant) transform.localPosition = pos + d;
		else SpringPanel.Begin(gameObject, pos + d, 13f);
		return true;
	}

	static float Fit(float min, float max, float viewMin, float viewMax, bool alignMin)
	{
		if (max - min <= viewMax - viewMin) return alignMin ? viewMin - min : viewMax - max;
		if (min > viewMin) return viewMin - min;
		if (max < viewMax) return viewMax - max;
		return 0f;
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target;
	public float strength = 10f;
	public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 pos = transform.localPosition;
		Vector3 d = target - pos;
		float k = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		Vector3 rest = d * (1f - k);
		if (rest.x * rest.x + rest.y * rest.y + rest.z * rest.z > 1e-6f)
		{
			transform.localPosition = pos + d * k;
			return;
		}
		transform.localPosition = target;
		enabled = false;
		if (onFinished != null) onFinished();
	}
}
