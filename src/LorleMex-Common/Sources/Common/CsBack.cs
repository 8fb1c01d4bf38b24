namespace LorleMex
{
	// Back easing (overshoots a little): t time, b start value, c change, d duration.
	public class CsBack
	{
		private const double overshoot = 1.70158;

		public static double EaseIn(double t, double b, double c, double d)
		{
			t /= d;
			return c * t * t * ((overshoot + 1) * t - overshoot) + b;
		}

		public static double EaseOut(double t, double b, double c, double d)
		{
			t = t / d - 1;
			return c * (t * t * ((overshoot + 1) * t + overshoot) + 1) + b;
		}
	}
}
