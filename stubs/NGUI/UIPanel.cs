// Stand-in for NGUI's UIPanel and UIDrawCall.Clipping: the panel keeps its depth and clip region.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int depth;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 clipRange;
	public Vector2 clipSoftness;
}

public class UIDrawCall
{
	public enum Clipping
	{
		None,
		HardClip,
		AlphaClip,
		SoftClip,
	}
}
