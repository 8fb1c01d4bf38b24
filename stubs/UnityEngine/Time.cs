// Stand-in for UnityEngine.Time (Unity 4 engine): fixed-step game time driven by Engine.Step.
namespace UnityEngine
{
	public static class Time
	{
		internal static double timeExact;
		internal static double realExact;
		static float m_timeScale = 1f;

		public static float time
		{
			get { return (float)timeExact; }
		}

		public static float deltaTime
		{
			get { return Engine.frameStep * m_timeScale; }
		}

		public static float fixedDeltaTime
		{
			get { return Engine.frameStep; }
			// The set is ignored in this stub, unlike Unity, where it changes the fixed timestep.
			set { }
		}

		public static float timeScale
		{
			get { return m_timeScale; }
			set { m_timeScale = value < 0f ? 0f : value; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)realExact; }
		}

		public static int frameCount { get; internal set; }

		internal static void Advance()
		{
			frameCount++;
			timeExact += deltaTime;
			realExact += Engine.frameStep;
		}

		internal static void Reset()
		{
			timeExact = 0;
			realExact = 0;
			frameCount = 0;
			m_timeScale = 1f;
		}
	}
}
