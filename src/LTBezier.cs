/*
 * Evaluates a cubic Bezier curve at even distances along its length. The constructor samples the
 * curve into a running arc-length table. point then turns a length fraction into a curve parameter
 * with map and evaluates it with bezierPoint.
 */
using UnityEngine;

public class LTBezier
{
	public float length;
	
	private Vector3 a;
	private Vector3 aa;
	private Vector3 bb;
	private Vector3 cc;
	private float len;
	
	private float[] arcLengths;
	
	public LTBezier(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float precision)
	{
		this.a = a;
		// These are the power-basis coefficients that bezierPoint evaluates by Horner's rule: t=0
		// gives a, and t=1 sums to d.
		aa = -a + 3f * (b - c) + d;
		bb = 3f * (a + c) - 6f * b;
		cc = 3f * (b - a);
		
		// len is the sample count: a precision of 0.1 gives 10 steps and an 11-entry arcLengths
		// table whose last entry is the total length.
		len = 1 / precision;
		arcLengths = new float[(int)len + 1];
		arcLengths[0] = 0;
		
		Vector3 ov = a;
		Vector3 v;
		float clen = 0f;
		for (int i = 1; i <= len; i++)
		{
			v = bezierPoint(i * precision);
			clen += (ov - v).magnitude;
			arcLengths[i] = clen;
			ov = v;
		}
		length = clen;
	}
	
	private float map(float u)
	{
		// u is a fraction of the total length. The binary search finds the last sample at or
		// before the target, and the result interpolates linearly toward the next sample, then
		// divides by len to give t.
		float targetLength = u * arcLengths[(int)len];
		
		int low = 0;
		int high = (int)len;
		int index = 0;
		while(low < high)
		{
			index = low + ((int)(((float)(high-low) / 2f)) | 0);
			if(arcLengths[index] < targetLength)
				low = index + 1;
			else
				high = index;
		}

		if(arcLengths[index] > targetLength)
			index--;
		
		if(index < 0)
			index = 0;
		
		return (index + (targetLength - arcLengths[index]) / (arcLengths[index + 1] - arcLengths[index])) / len;
	}
	
	private Vector3 bezierPoint(float t)
	{
		return ((aa * t + bb) * t + cc) * t + a;
	}

public Vector3 point(float t)
	{
		return bezierPoint(map(t));
	}
}
