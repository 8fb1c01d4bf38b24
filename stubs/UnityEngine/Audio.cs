// Stand-in for AudioSource, AudioClip and AudioListener (Unity 4 engine): nothing is heard; playing prints "sound <clip>" and lasts the clip's length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AudioRolloffMode
	{
		Logarithmic = 0,
		Linear = 1,
		Custom = 2
	}

	// Host API: new AudioClip(name, length).
	public sealed class AudioClip : Object
	{
		public float length = 1f;

		public AudioClip()
		{
		}

		public AudioClip(string name, float length = 1f)
		{
			this.name = name;
			this.length = length;
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public int priority = 128;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		internal bool playing;
		internal bool paused;
		internal float position;
		internal float oneShotLeft;

		static AudioSource()
		{
			Engine.RegisterFrameSystem(UpdateAll);
		}

		public bool isPlaying
		{
			get { return playing || oneShotLeft > 0f; }
		}

		public float time
		{
			get { return position; }
			set { position = value; }
		}

		public void Play()
		{
			if (!paused)
			{
				position = 0f;
			}
			paused = false;
			playing = clip != null;
			if (clip != null)
			{
				// a clip the host registered as a music resource ("music/<name>") shows as music
				Object music;
				Engine.Print((Engine.resources.TryGetValue("music/" + clip.name, out music) && music == clip ? "music " : "sound ") + clip.name);
			}
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			position = 0f;
			oneShotLeft = 0f;
		}

		public void Pause()
		{
			if (playing)
			{
				playing = false;
				paused = true;
			}
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null)
			{
				return;
			}
			oneShotLeft = Mathf.Max(oneShotLeft, clip.length / Rate());
			Engine.Print("sound " + clip.name);
		}

		float Rate()
		{
			// A pitch of 0.01 or below counts as 0.01 here, so a clip never halts or runs
			// backwards; in Unity a negative pitch plays the clip in reverse.
			return pitch > 0.01f ? pitch : 0.01f;
		}

		internal override void EngineEnable()
		{
			if (playOnAwake && clip != null)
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
			// sound does not follow Time.timeScale
			float step = Engine.frameStep;
			foreach (AudioSource a in new List<AudioSource>(Engine.Live<AudioSource>()))
			{
				if (a == null || !a.isActiveAndEnabled)
				{
					continue;
				}
				if (a.oneShotLeft > 0f)
				{
					a.oneShotLeft = Mathf.Max(0f, a.oneShotLeft - step);
				}
				if (!a.playing)
				{
					continue;
				}
				if (a.clip == null)
				{
					a.playing = false;
					continue;
				}
				a.position += step * a.Rate();
				if (a.position >= a.clip.length)
				{
					if (a.loop && a.clip.length > 0f)
					{
						a.position %= a.clip.length;
					}
					else
					{
						a.playing = false;
						a.position = 0f;
					}
				}
			}
		}
	}
}
