// Stand-in for the Animator (Mecanim) component and AnimatorStateInfo (Unity 4 engine): plays the host's placeholder states (their curves
// and exit transitions), sends clip events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorCullingMode
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1
	}

	public struct AnimatorStateInfo
	{
		internal string m_name;
		internal string m_layerName;
		internal float m_normalizedTime;
		internal float m_length;
		internal bool m_loop;

		public bool IsName(string name)
		{
			return m_name != null && (name == m_name || name == m_layerName + "." + m_name);
		}

		public float normalizedTime
		{
			get { return m_normalizedTime; }
		}

		public float length
		{
			get { return m_length; }
		}

		public bool loop
		{
			get { return m_loop; }
		}

		public int nameHash
		{
			get { return Animator.StringToHash(m_layerName + "." + m_name); }
		}
	}

	[Serializable]
	internal sealed class AnimatorStateDef
	{
		public string name;
		public AnimationClip clip;
		public string exit;

		public float length
		{
			get { return clip == null ? 1f : clip.length; }
		}

		public bool loop
		{
			get { return clip != null && (clip.wrapMode == WrapMode.Loop || clip.wrapMode == WrapMode.PingPong); }
		}
	}

	[Serializable]
	internal sealed class AnimatorLayer
	{
		public List<AnimatorStateDef> states = new List<AnimatorStateDef>();
		public string defaultState;
		public AnimatorStateDef current;
		public float time;
		public bool fresh;
		public float weight;
	}

	[Serializable]
	internal sealed class AnimatorParameter
	{
		public string name;
		public float value;
	}

	public sealed class Animator : Behaviour
	{
		public float speed = 1f;
		public bool applyRootMotion;
		public AnimatorCullingMode cullingMode;
		internal List<AnimatorLayer> layers = new List<AnimatorLayer>();
		internal List<AnimatorParameter> parameters = new List<AnimatorParameter>();
		internal int statesOwnerId;

		static Animator()
		{
			Engine.RegisterFrameSystem(UpdateAll);
		}

		// Host API: the controller's states; a state without a clip lasts 1 s and has no events.
		public void AddState(string name, AnimationClip clip, int layer = 0)
		{
			AnimatorLayer l = Layer(layer);
			AnimatorStateDef s = new AnimatorStateDef();
			s.name = name;
			s.clip = clip;
			l.states.Add(s);
		}

		// Host API: the state a layer plays at start ("Idle" if it exists, else the first one added).
		public void SetDefaultState(string name, int layer = 0)
		{
			Layer(layer).defaultState = name;
		}

		// Host API: the controller's transition at the end of a state's clip (its exit time) to another state of its layer.
		public void SetExit(string name, string next, int layer = 0)
		{
			Find(Layer(layer), name).exit = next;
		}

		// Host API: the state a layer is in (the player's "show").
		public string CurrentState(int layer = 0)
		{
			return layer < layers.Count && layers[layer].current != null ? layers[layer].current.name : null;
		}

		public string defaultState
		{
			get { return DefaultStateName(Layer(0)); }
			set { Layer(0).defaultState = value; }
		}

		AnimatorLayer Layer(int index)
		{
			while (layers.Count <= index)
			{
				AnimatorLayer l = new AnimatorLayer();
				l.weight = layers.Count == 0 ? 1f : 0f;
				layers.Add(l);
			}
			return layers[index];
		}

		static string DefaultStateName(AnimatorLayer l)
		{
			if (l.defaultState != null)
			{
				return l.defaultState;
			}
			if (l.states.Count == 0)
			{
				return null;
			}
			foreach (AnimatorStateDef s in l.states)
			{
				if (s.name == "Idle")
				{
					return "Idle";
				}
			}
			return l.states[0].name;
		}

		static AnimatorStateDef Find(AnimatorLayer l, string name)
		{
			foreach (AnimatorStateDef s in l.states)
			{
				if (s.name == name)
				{
					return s;
				}
			}
			return null;
		}

		public int layerCount
		{
			get { return Math.Max(1, layers.Count); }
		}

		void EnsureStarted()
		{
			for (int i = 0; i < layers.Count; i++)
			{
				AnimatorLayer l = layers[i];
				if (l.current == null)
				{
					AnimatorStateDef s = Find(l, DefaultStateName(l));
					if (s != null)
					{
						Enter(i, s, 0f);
					}
				}
			}
		}

		void Enter(int layer, AnimatorStateDef s, float normalizedTime)
		{
			AnimatorLayer l = layers[layer];
			statesOwnerId = GetInstanceID();
			l.current = s;
			l.time = normalizedTime * s.length;
			l.fresh = true;
			Engine.Print("anim " + gameObject.name + " " + s.name);
		}

		void Begin(string method, string stateName, int layer, float normalizedTime)
		{
			int found = -1;
			AnimatorStateDef s = null;
			for (int i = 0; i < layers.Count; i++)
			{
				if (layer == -1 || layer == i)
				{
					s = Find(layers[i], stateName);
					if (s != null)
					{
						found = i;
						break;
					}
				}
			}
			if (s == null)
			{
				Engine.Print("warning Animator." + method + ": State could not be found");
				return;
			}
			AnimatorLayer l = layers[found];
			if (float.IsNegativeInfinity(normalizedTime))
			{
				if (l.current == s)
				{
					return;
				}
				normalizedTime = 0f;
			}
			Enter(found, s, normalizedTime);
		}

		public void Play(string stateName)
		{
			Begin("Play", stateName, -1, float.NegativeInfinity);
		}

		public void Play(string stateName, int layer)
		{
			Begin("Play", stateName, layer, float.NegativeInfinity);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			Begin("Play", stateName, layer, normalizedTime);
		}

		public void CrossFade(string stateName, float transitionDuration)
		{
			// transitionDuration is ignored here: the state is entered at once, while Unity blends
			// into it over transitionDuration.
			Begin("CrossFade", stateName, -1, float.NegativeInfinity);
		}

		public void CrossFade(string stateName, float transitionDuration, int layer)
		{
			Begin("CrossFade", stateName, layer, float.NegativeInfinity);
		}

		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
		{
			Begin("CrossFade", stateName, layer, normalizedTime);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			EnsureStarted();
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_layerName = layerIndex == 0 ? "Base Layer" : "Layer " + layerIndex;
			if (layerIndex >= 0 && layerIndex < layers.Count && layers[layerIndex].current != null)
			{
				AnimatorLayer l = layers[layerIndex];
				info.m_name = l.current.name;
				info.m_length = l.current.length;
				info.m_loop = l.current.loop;
				info.m_normalizedTime = l.current.length > 0f ? l.time / l.current.length : 0f;
			}
			return info;
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			// Always an empty info here, since no transition is ever under way; Unity describes
			// the state being blended into.
			return new AnimatorStateInfo();
		}

		public bool IsInTransition(int layerIndex)
		{
			// Always false here: states switch instantly, with none of Unity's blending.
			return false;
		}

		public float GetLayerWeight(int layerIndex)
		{
			return layerIndex < layers.Count ? layers[layerIndex].weight : (layerIndex == 0 ? 1f : 0f);
		}

		public void SetLayerWeight(int layerIndex, float weight)
		{
			Layer(layerIndex).weight = weight;
		}

		/// <summary>
		/// Parameters only hold values here; no transition reads them, so SetTrigger or SetBool
		/// changes no state, unlike the conditions of a Unity controller.
		/// </summary>
		AnimatorParameter Param(string name)
		{
			foreach (AnimatorParameter p in parameters)
			{
				if (p.name == name)
				{
					return p;
				}
			}
			AnimatorParameter np = new AnimatorParameter();
			np.name = name;
			parameters.Add(np);
			return np;
		}

		public void SetFloat(string name, float value)
		{
			Param(name).value = value;
		}

		public void SetFloat(string name, float value, float dampTime, float deltaTime)
		{
			AnimatorParameter p = Param(name);
			if (dampTime <= 0f)
			{
				p.value = value;
				return;
			}
			p.value = Mathf.Lerp(p.value, value, Mathf.Clamp01(deltaTime / dampTime));
		}

		public float GetFloat(string name)
		{
			return Param(name).value;
		}

		public void SetBool(string name, bool value)
		{
			Param(name).value = value ? 1f : 0f;
		}

		public bool GetBool(string name)
		{
			return Param(name).value != 0f;
		}

		public void SetInteger(string name, int value)
		{
			Param(name).value = value;
		}

		public int GetInteger(string name)
		{
			return (int)Param(name).value;
		}

		public void SetTrigger(string name)
		{
			Param(name).value = 1f;
		}

		public void ResetTrigger(string name)
		{
			Param(name).value = 0f;
		}

		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (char ch in name ?? "")
			{
				crc ^= (byte)ch;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
				}
			}
			return (int)~crc;
		}

		public void Update(float deltaTime)
		{
			Tick(deltaTime);
		}

		// a copy made by Instantiate and a re-enabled Animator start again in the default states
		internal override void EngineAwake()
		{
			if (statesOwnerId != GetInstanceID())
			{
				ResetStates();
			}
		}

		internal override void EngineDisable()
		{
			ResetStates();
		}

		void ResetStates()
		{
			foreach (AnimatorLayer l in layers)
			{
				l.current = null;
			}
		}

		static void UpdateAll(float dt)
		{
			foreach (Animator a in new List<Animator>(Engine.Live<Animator>()))
			{
				if (a != null && a.isActiveAndEnabled)
				{
					a.Tick(dt);
				}
			}
		}

		void Tick(float dt)
		{
			EnsureStarted();
			for (int i = 0; i < layers.Count; i++)
			{
				if (this == null || !isActiveAndEnabled)
				{
					return;
				}
				AnimatorLayer l = layers[i];
				AnimatorStateDef s = l.current;
				if (s == null)
				{
					continue;
				}
				float from = l.time;
				bool includeFrom = l.fresh;
				l.fresh = false;
				l.time += dt * speed;
				AnimationClip.ApplyCurves(s.clip, transform, l.time, s.loop);
				AnimationClip.FireEvents(s.clip, gameObject, from, l.time, includeFrom, s.loop, () => l.current == s && !l.fresh);
				if (s.exit != null && l.current == s && !l.fresh && !s.loop && l.time >= s.length)
				{
					Enter(i, Find(l, s.exit), 0f);
				}
			}
		}
	}
}
