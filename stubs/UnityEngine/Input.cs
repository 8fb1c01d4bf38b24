// Stand-in for UnityEngine.Input (Unity 4 engine): touches and keys set by the host each frame; mouse mirrors touch 0.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	/// <summary>
	/// Only three keys exist here, with the same numbers as in Unity's KeyCode, which lists every
	/// key.
	/// </summary>
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		C = 99
	}

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.deltaPosition = deltaPosition;
			this.phase = phase;
			// deltaTime is fixed at frameStep and tapCount at 1; Unity measures the time since the
			// touch last changed and counts quick repeated taps.
			deltaTime = Engine.frameStep;
			tapCount = 1;
		}

		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] current = new Touch[0];
		static Vector3 lastMouse = Vector3.zero;
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

		public static bool multiTouchEnabled = true;

		// host: the touches of the coming frame. After each Step, Began/Moved touches become Stationary
		// (deltaPosition zero) and Ended/Canceled ones are dropped, so a held finger needs no new call.
		public static void SetTouches(Touch[] touches)
		{
			current = touches == null ? new Touch[0] : (Touch[])touches.Clone();
			if (current.Length > 0)
			{
				lastMouse = current[0].position;
			}
		}

		// host: a key goes down or up; GetKeyDown/GetKeyUp see it during the next frame only
		public static void SetKey(KeyCode key, bool isDown)
		{
			if (isDown)
			{
				if (held.Add(key))
				{
					down.Add(key);
				}
			}
			else if (held.Remove(key))
			{
				up.Add(key);
			}
		}

		internal static void EndFrame()
		{
			List<Touch> next = new List<Touch>();
			foreach (Touch t in current)
			{
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
				{
					continue;
				}
				Touch n = t;
				n.phase = TouchPhase.Stationary;
				n.deltaPosition = Vector2.zero;
				next.Add(n);
			}
			current = next.ToArray();
			down.Clear();
			up.Clear();
		}

		internal static void Reset()
		{
			current = new Touch[0];
			lastMouse = Vector3.zero;
			held.Clear();
			down.Clear();
			up.Clear();
			multiTouchEnabled = true;
		}

		public static int touchCount
		{
			get { return current.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])current.Clone(); }
		}

		public static Touch GetTouch(int index)
		{
			return current[index];
		}

		public static Vector3 mousePosition
		{
			get { return current.Length > 0 ? (Vector3)current[0].position : lastMouse; }
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && current.Length > 0 && current[0].phase != TouchPhase.Ended && current[0].phase != TouchPhase.Canceled;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && current.Length > 0 && current[0].phase == TouchPhase.Began;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && current.Length > 0 && (current[0].phase == TouchPhase.Ended || current[0].phase == TouchPhase.Canceled);
		}

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return up.Contains(key);
		}
	}
}
