// Stand-in for LeanTween (tweening plug-in): a path of cubic Bezier segments (groups of 4 points: start, control 1, control 2, end), walked by arc length.
using UnityEngine;

public class LTBezierPath
{
	const int Steps = 20;

	public Vector3[] pts;

	Vector3[] ctrl;
	int segments;
	float[] distance;

	public LTBezierPath(Vector3[] pts)
	{
		this.pts = pts;
		if (pts != null && pts.Length >= 4)
		{
			segments = pts.Length / 4;
			ctrl = pts;
		}
		else
		{
			// fewer than 4 points: a straight line from the first to the last
			Vector3 a = pts != null && pts.Length > 0 ? pts[0] : Vector3.zero;
			Vector3 b = pts != null && pts.Length > 0 ? pts[pts.Length - 1] : Vector3.zero;
			segments = 1;
			ctrl = new Vector3[] { a, a, b, b };
		}
		distance = new float[segments * Steps + 1];
		Vector3 last = ctrl[0];
		for (int s = 0; s < segments; s++)
		{
			for (int i = 1; i <= Steps; i++)
			{
				Vector3 p = Segment(s, (float)i / Steps);
				int k = s * Steps + i;
				distance[k] = distance[k - 1] + (p - last).magnitude;
				last = p;
			}
		}
	}

	// The point at a ratio (0..1) of the path's length.
	public Vector3 point(float ratio)
	{
		float total = distance[distance.Length - 1];
		if (ratio <= 0f || total <= 0f)
		{
			return ctrl[0];
		}
		if (ratio >= 1f)
		{
			return ctrl[segments * 4 - 1];
		}
		float d = ratio * total;
		int k = 0;
		while (k < distance.Length - 2 && distance[k + 1] < d)
		{
			k++;
		}
		float span = distance[k + 1] - distance[k];
		float f = span > 0f ? (d - distance[k]) / span : 0f;
		return Segment(k / Steps, ((k % Steps) + f) / Steps);
	}

	Vector3 Segment(int s, float t)
	{
		Vector3 p0 = ctrl[s * 4];
		Vector3 c1 = ctrl[s * 4 + 1];
		Vector3 c2 = ctrl[s * 4 + 2];
		Vector3 p1 = ctrl[s * 4 + 3];
		float u = 1f - t;
		return p0 * (u * u * u) + c1 * (3f * u * u * t) + c2 * (3f * u * t * t) + p1 * (t * t * t);
	}
}
