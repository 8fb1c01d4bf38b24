namespace LorleMex
{
	// Bounce easing (lands, then bounces smaller and smaller): t time, b start value, c change, d duration.
	public class CsBounce
	{
		public static double EaseOut(double t, double b, double c, double d)
		{
			t /= d;
			if (t < 1 / 2.75)
			{
				return c * (7.5625 * t * t) + b;
			}
			else if (t < 2 / 2.75)
			{
				t -= 1.5 / 2.75;
				return c * (7.5625 * t * t + 0.75) + b;
			}
			else if (t < 2.5 / 2.75)
			{
				t -= 2.25 / 2.75;
				return c * (7.5625 * t * t + 0.9375) + b;
			}
			t -= 2.625 / 2.75;
			return c * (7.5625 * t * t + 0.984375) + b;
		}
	}
}
