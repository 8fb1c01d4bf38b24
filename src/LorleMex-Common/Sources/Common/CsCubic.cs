namespace LorleMex
{
	// Cubic easing: t time, b start value, c change, d duration.
	public class CsCubic
	{
		public static double EaseIn(double t, double b, double c, double d)
		{
			// d must not be 0. For example, t=1 and d=2 give 0.5, so the result is b + 0.125c.
			t /= d;
			return c * t * t * t + b;
		}

		public static double EaseOut(double t, double b, double c, double d)
		{
			t = t / d - 1;
			return c * (t * t * t + 1) + b;
		}
	}
}
