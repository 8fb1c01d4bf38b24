// Stand-in for LeanTween and iTween (tweening plug-ins): the easing formulas both use, ratio 0..1 in, eased ratio out.
using System;

/// <summary>
/// Static easing formulas that map a tween ratio t in 0..1 to an eased ratio; the back curves
/// overshoot by the Back constant. DeltaAngle takes the remainder of b minus a by 360 and then
/// folds it into -180..180 degrees.
/// </summary>
internal static class PluginEasing
{
	const float Back = 1.70158f;

	public static float InQuad(float t)
	{
		return t * t;
	}

	public static float OutQuad(float t)
	{
		return t * (2f - t);
	}

	public static float InOutQuad(float t)
	{
		return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
	}

	public static float OutCubic(float t)
	{
		float u = t - 1f;
		return u * u * u + 1f;
	}

	public static float InOutCubic(float t)
	{
		if (t < 0.5f)
		{
			return 4f * t * t * t;
		}
		float u = 2f * t - 2f;
		return 0.5f * u * u * u + 1f;
	}

	public static float InOutQuart(float t)
	{
		if (t < 0.5f)
		{
			return 8f * t * t * t * t;
		}
		float u = t - 1f;
		return 1f - 8f * u * u * u * u;
	}

	public static float InSine(float t)
	{
		return 1f - (float)Math.Cos(t * Math.PI / 2.0);
	}

	public static float OutSine(float t)
	{
		return (float)Math.Sin(t * Math.PI / 2.0);
	}

	public static float InOutSine(float t)
	{
		return 0.5f * (1f - (float)Math.Cos(t * Math.PI));
	}

	public static float InBack(float t)
	{
		return t * t * ((Back + 1f) * t - Back);
	}

	public static float OutBack(float t)
	{
		float u = t - 1f;
		return u * u * ((Back + 1f) * u + Back) + 1f;
	}

	public static float InOutBack(float t)
	{
		float s = Back * 1.525f;
		float u = 2f * t;
		if (u < 1f)
		{
			return 0.5f * u * u * ((s + 1f) * u - s);
		}
		u -= 2f;
		return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
	}

	public static float OutBounce(float t)
	{
		const float k = 7.5625f;
		if (t < 1f / 2.75f)
		{
			return k * t * t;
		}
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return k * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return k * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return k * t * t + 0.984375f;
	}

	public static float OutExpo(float t)
	{
		return t >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * t);
	}

	// Shortest signed turn from angle a to angle b, in degrees.
	public static float DeltaAngle(float a, float b)
	{
		float d = (b - a) % 360f;
		if (d > 180f)
		{
			d -= 360f;
		}
		if (d < -180f)
		{
			d += 360f;
		}
		return d;
	}
}
