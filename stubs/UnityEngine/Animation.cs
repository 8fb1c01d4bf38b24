// Stand-in for the legacy Animation component, AnimationState, AnimationClip and AnimationEvent (Unity 4 engine): placeholder clips with a length and events.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1
	}

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;

		public AnimationEvent()
		{
		}

		public AnimationEvent(float time, string functionName, string stringParameter = null)
		{
			this.time = time;
			this.functionName = functionName;
			this.stringParameter = stringParameter;
		}
	}

	// Host API: new AnimationClip(name, length, wrapMode) and AddEvent(...); the art is a placeholder.
	public sealed class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode = WrapMode.Default;
		internal List<AnimationEvent> eventList = new List<AnimationEvent>();
		internal List<KeyValuePair<string, AnimationCurve>> curves = new List<KeyValuePair<string, AnimationCurve>>();

		public AnimationClip()
		{
		}

		public AnimationClip(string name, float length = 1f, WrapMode wrapMode = WrapMode.Default)
		{
			this.name = name;
			this.length = length;
			this.wrapMode = wrapMode;
		}

		public AnimationEvent[] events
		{
			get { return eventList.ToArray(); }
			set
			{
				eventList = new List<AnimationEvent>(value ?? new AnimationEvent[0]);
				eventList.Sort((a, b) => a.time.CompareTo(b.time));
			}
		}

		public void AddEvent(AnimationEvent evt)
		{
			eventList.Add(evt);
			eventList.Sort((a, b) => a.time.CompareTo(b.time));
		}

		public void AddEvent(float time, string functionName, string stringParameter = null)
		{
			AddEvent(new AnimationEvent(time, functionName, stringParameter));
		}

		// Host API: a curve the legacy Animation or the Animator plays on the animated object's own Transform (relativePath "")
		// or on a child's (its path below it); properties "localScale.x|y|z", "localPosition.x|y|z".
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			curves.Add(new KeyValuePair<string, AnimationCurve>(relativePath + ":" + propertyName, curve));
		}

		// Sets the curves' values at a play time (looping clips start again every length seconds).
		internal static void ApplyCurves(AnimationClip clip, Transform animated, float time, bool loop)
		{
			if (clip == null)
			{
				return;
			}
			foreach (KeyValuePair<string, AnimationCurve> c in clip.curves)
			{
				string[] path = c.Key.Split(':');
				Transform target = path[0].Length == 0 ? animated : animated.Find(path[0]);
				string[] parts = path[1].Split('.');
				int axis = "xyz".IndexOf(parts[1]);
				float value = c.Value.Evaluate(Mathf.Min(loop ? time % Mathf.Max(clip.length, 0.001f) : time, clip.length));
				Vector3 v = parts[0] == "localScale" ? target.localScale : target.localPosition;
				v[axis] = value;
				if (parts[0] == "localScale")
				{
					target.localScale = v;
				}
				else
				{
					target.localPosition = v;
				}
			}
		}

		// Sends the events whose time lies in [from, to] (from excluded unless includeFrom) of an
		// ever-growing play time; looping clips repeat their events every length seconds.
		// stillCurrent is asked after each event: when it turns false, the rest is dropped.
		internal static void FireEvents(AnimationClip clip, GameObject target, float from, float to, bool includeFrom, bool loop, Func<bool> stillCurrent)
		{
			if (clip == null || clip.eventList.Count == 0 || target == null || to < from)
			{
				return;
			}
			List<AnimationEvent> list = new List<AnimationEvent>(clip.eventList);
			float len = Mathf.Max(clip.length, 0.001f);
			int firstLoop = loop ? (int)Math.Floor(from / len) : 0;
			int lastLoop = loop ? (int)Math.Floor(to / len) : 0;
			if (lastLoop - firstLoop > 100)
			{
				firstLoop = lastLoop - 100;
			}
			for (int k = firstLoop; k <= lastLoop; k++)
			{
				foreach (AnimationEvent e in list)
				{
					float at = k * len + e.time;
					bool inside = (at > from || (includeFrom && at == from)) && at <= to;
					if (!inside)
					{
						continue;
					}
					Send(target, e);
					if (target == null || !stillCurrent())
					{
						return;
					}
				}
			}
		}

		static void Send(GameObject target, AnimationEvent e)
		{
			if (string.IsNullOrEmpty(e.functionName))
			{
				return;
			}
			if (!string.IsNullOrEmpty(e.stringParameter))
			{
				target.SendMessage(e.functionName, e.stringParameter, SendMessageOptions.DontRequireReceiver);
			}
			else if (e.floatParameter != 0f)
			{
				target.SendMessage(e.functionName, e.floatParameter, SendMessageOptions.DontRequireReceiver);
			}
			else if (e.intParameter != 0)
			{
				target.SendMessage(e.functionName, e.intParameter, SendMessageOptions.DontRequireReceiver);
			}
			else if (e.objectReferenceParameter != null)
			{
				target.SendMessage(e.functionName, e.objectReferenceParameter, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				target.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	[Serializable]
	public sealed class AnimationState
	{
		internal Animation owner;
		internal bool announced;
		internal bool fresh;
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public float weight = 1f;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		internal bool m_enabled;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (value && !m_enabled)
				{
					fresh = true;
				}
				m_enabled = value;
			}
		}

		public float length
		{
			get { return clip == null ? 1f : clip.length; }
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		internal WrapMode effectiveWrap
		{
			get
			{
				WrapMode w = wrapMode != WrapMode.Default ? wrapMode : (owner != null ? owner.wrapMode : WrapMode.Default);
				return w == WrapMode.Default ? WrapMode.Once : w;
			}
		}

		public void AddMixingTransform(Transform mix)
		{
		}

		public void AddMixingTransform(Transform mix, bool recursive)
		{
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode = WrapMode.Default;
		public bool animatePhysics;
		internal List<AnimationState> states = new List<AnimationState>();

		static Animation()
		{
			Engine.RegisterFrameSystem(UpdateAll);
		}

		public AnimationState this[string name]
		{
			get
			{
				if (clip != null && FindState(clip.name) == null)
				{
					AddClip(clip, clip.name);
				}
				return FindState(name);
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states)
				{
					if (s.enabled)
					{
						return true;
					}
				}
				return false;
			}
		}

		public int GetClipCount()
		{
			return states.Count;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = FindState(newName);
			if (s == null)
			{
				s = new AnimationState();
				s.name = newName;
				states.Add(s);
			}
			s.owner = this;
			s.clip = clip;
			s.wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
		}

		public void RemoveClip(string clipName)
		{
			states.RemoveAll(s => s.name == clipName);
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s == null ? null : s.clip;
		}

		AnimationState FindState(string name)
		{
			foreach (AnimationState s in states)
			{
				if (s.name == name)
				{
					s.owner = this;
					return s;
				}
			}
			return null;
		}

		public bool Play()
		{
			return Play(PlayMode.StopSameLayer);
		}

		public bool Play(PlayMode mode)
		{
			if (clip == null)
			{
				return false;
			}
			return Play(clip.name, mode);
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = this[animation];
			if (s == null)
			{
				Engine.Print("warning The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in states)
			{
				if (other != s && other.enabled && (mode == PlayMode.StopAll || other.layer == s.layer))
				{
					StopState(other);
				}
			}
			s.enabled = true;
			s.weight = 1f;
			if (!s.announced)
			{
				s.announced = true;
				Engine.Print("anim " + gameObject.name + " " + s.name);
			}
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation, PlayMode.StopSameLayer);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			// fadeLength is ignored here: the state starts at full weight and the others on its
			// layer stop at once, while Unity fades between them over fadeLength seconds.
			Play(animation, PlayMode.StopSameLayer);
		}

		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			Play(animation, mode);
		}

		public void Stop()
		{
			foreach (AnimationState s in states)
			{
				StopState(s);
			}
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null)
			{
				StopState(s);
			}
		}

		static void StopState(AnimationState s)
		{
			s.enabled = false;
			s.announced = false;
			s.time = 0f;
		}

		public void Rewind()
		{
			foreach (AnimationState s in states)
			{
				s.time = 0f;
			}
		}

		public void Rewind(string name)
		{
			AnimationState s = this[name];
			if (s != null)
			{
				s.time = 0f;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		/// <summary>
		/// Does nothing here; Unity applies the current state of every enabled animation to the
		/// object at once.
		/// </summary>
		public void Sample()
		{
		}

		public IEnumerator GetEnumerator()
		{
			if (clip != null && FindState(clip.name) == null)
			{
				AddClip(clip, clip.name);
			}
			return new List<AnimationState>(states).GetEnumerator();
		}

		internal override void EngineEnable()
		{
			if (playAutomatically && clip != null && !isPlaying)
			{
				Play();
			}
		}

		internal override void EngineDisable()
		{
			Stop();
		}

		static void UpdateAll(float dt)
		{
			foreach (Animation a in new List<Animation>(Engine.Live<Animation>()))
			{
				if (a != null && a.isActiveAndEnabled)
				{
					a.Tick(dt);
				}
			}
		}

		void Tick(float dt)
		{
			foreach (AnimationState s in new List<AnimationState>(states))
			{
				if (this == null || !isActiveAndEnabled)
				{
					return;
				}
				if (!s.enabled)
				{
					continue;
				}
				float from = s.time;
				bool includeFrom = s.fresh;
				s.fresh = false;
				s.time += dt * s.speed;
				WrapMode wrap = s.effectiveWrap;
				// PingPong runs as Loop here: the curves and events restart from the clip's start
				// every length seconds, while in Unity the clip plays back and forth.
				bool loop = wrap == WrapMode.Loop || wrap == WrapMode.PingPong;
				AnimationState current = s;
				AnimationClip.ApplyCurves(s.clip, transform, s.time, loop);
				AnimationClip.FireEvents(s.clip, gameObject, from, s.time, includeFrom, loop, () => current.enabled && current.clip != null);
				if (s.enabled && !loop && wrap != WrapMode.ClampForever && s.time >= s.length)
				{
					StopState(s);
				}
			}
		}
	}
}
