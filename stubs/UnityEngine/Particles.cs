// Stand-in for ParticleSystem (Shuriken) and the legacy ParticleEmitter (Unity 4 engine): play flags and settings are kept; nothing is drawn.
using System;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		public bool loop = true;
		public float duration = 5f;
		public float startLifetime = 5f;
		public float startSpeed = 5f;
		public float startSize = 1f;
		public Color startColor = Color.white;
		public float emissionRate = 10f;
		public bool enableEmission = true;
		internal bool playing;
		internal bool paused;
		internal float playStart;

		public bool isPlaying
		{
			get { return playing && !paused && (loop || Time.time - playStart < duration + startLifetime); }
		}

		public bool isPaused
		{
			get { return playing && paused; }
		}

		public bool isStopped
		{
			get { return !isPlaying && !paused; }
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem p in Affected(withChildren))
			{
				if (!p.paused || !p.playing)
				{
					p.playStart = Time.time;
				}
				p.playing = true;
				p.paused = false;
			}
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem p in Affected(withChildren))
			{
				p.playing = false;
				p.paused = false;
			}
		}

		public void Pause()
		{
			foreach (ParticleSystem p in Affected(true))
			{
				p.paused = p.playing;
			}
		}

		/// <summary>
		/// Clear and both Emit methods do nothing, since this stub has no particles, whereas
		/// Unity's Clear removes live particles and Emit spawns count particles at once.
		/// </summary>
		public void Clear()
		{
		}

		public void Clear(bool withChildren)
		{
		}

		public void Emit(int count)
		{
		}

		ParticleSystem[] Affected(bool withChildren)
		{
			return withChildren && gameObject != null ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this };
		}

		internal override void EngineEnable()
		{
			if (playOnAwake)
			{
				Play(false);
			}
		}
	}

	public sealed class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission = 10f;
		public float maxEmission = 10f;

		public void Emit()
		{
		}

		public void Emit(int count)
		{
		}
	}
}
