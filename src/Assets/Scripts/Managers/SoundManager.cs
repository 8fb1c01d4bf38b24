/*
 * Plays named sound clips through a fixed pool of AudioVolumeControl players plus one shared
 * player for one-shots, all created as children of this object. Initialize must run before any
 * play or stop call, since it builds the name lookup and the pool. Play takes the first idle
 * pooled source and fades it in; Stop fades out the first source still playing that clip. A name
 * that maps to no clip does nothing in every method.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
	[SerializeField]
	private SoundDictionary[] soundsDictionary;
	[SerializeField]
	private AudioVolumeControl playerPrefab;
	[SerializeField]
	private int playerPoolSize = 4;
	private AudioVolumeControl oneShotPlayer;
	private AudioVolumeControl[] audioSourcePool;
	private Dictionary<string, AudioClip> soundsLookUpDictionary = new Dictionary<string, AudioClip>();
	
	[System.Serializable]
	private class SoundDictionary
	{
		public string soundName;
		public AudioClip clip;
	}

	public void Initialize()
	{
		// Entries are added into the field's existing dictionary, so a second Initialize call
		// throws on names already present.
		soundsLookUpDictionary = CreateSoundsLookUpDictionary(soundsDictionary);
		oneShotPlayer = InstantiatePlayer();
		audioSourcePool = InitializeAudioSourcePool();
	}

	private AudioVolumeControl[] InitializeAudioSourcePool()
	{
		AudioVolumeControl[] audioVolumePool = new AudioVolumeControl[playerPoolSize];
		// The pool size caps concurrent Play sounds: with the default of 4, a fifth request while
		// four are playing is dropped.
		for(int i=0; i<playerPoolSize; i++)
		{
			audioVolumePool[i] = InstantiatePlayer();
		}
		return audioVolumePool;
	}
	
	private Dictionary<string, AudioClip> CreateSoundsLookUpDictionary(SoundDictionary[] soundsDictionary)
	{
		foreach(SoundDictionary soundDict in soundsDictionary)
		{
			soundsLookUpDictionary.Add(soundDict.soundName, soundDict.clip);
		}

		return soundsLookUpDictionary;
	}

	private AudioVolumeControl InstantiatePlayer()
	{
		AudioVolumeControl player = (AudioVolumeControl)GameObject.Instantiate(playerPrefab);
		player.transform.parent = this.transform;
		return player;
	}

	public void AddToSoundsDictionary(Dictionary<string, AudioClip> addOnSoundsDictionary)
	{
		foreach(var key in addOnSoundsDictionary.Keys)
		{
			// Names already known keep their existing clip; add-on entries only fill gaps.
			if(!soundsLookUpDictionary.ContainsKey(key))
			{
				soundsLookUpDictionary.Add(key, addOnSoundsDictionary[key]);
			}
		}
	}

	public void Play(string soundName, float volume = 1, bool loop = false, float fadeInTime = 0)
	{
		// A non-looping sound that is already playing, even while fading out, is not started
		// again; looping requests skip this check.
		if(!loop && IsPlaying(soundName))
			return;
		AudioSource sourceToPlay = GetFreeAudioSource();
		if(sourceToPlay != null)
		{
			AudioClip clipToPlay = GetAudioClip(soundName);
			if(clipToPlay != null)
			{
				AudioVolumeControl player = sourceToPlay.GetComponent<AudioVolumeControl>();
				player.maxVolume = Mathf.Clamp01(volume);
				// Starting at zero relative volume lets FadeIn ramp up toward maxVolume over
				// fadeInTime.
				player.SetRelativeVolume(0f);
				player.FadeIn(fadeInTime);
				sourceToPlay.loop = loop;
				sourceToPlay.clip = clipToPlay;
				sourceToPlay.Play();
			}
		}
	}

	public void PlayOneShot(string soundName, float volume = 1)
	{
		AudioClip clipToPlay = GetAudioClip(soundName);
		if(clipToPlay != null)
		{
			// The one-shot player is shared, so this volume also applies to one-shots still
			// sounding from it.
			oneShotPlayer.SetRelativeVolume(Mathf.Clamp01(volume));
			oneShotPlayer.audio.PlayOneShot(clipToPlay);
		}
	}

	public void Stop(string soundName, float fadeOutTime = 0f)
	{
		AudioSource audioSource = GetPlayingAudioSource(soundName, false);
		if(audioSource != null)
		{
			AudioVolumeControl audioControl = audioSource.GetComponent<AudioVolumeControl>();
			// Passing false for includeFading picks a source that is not already fading out, so
			// repeated Stop calls work through several copies of the same sound in turn.
			audioControl.FadeOut(fadeOutTime, false);
		}
	}

	public bool IsPlaying(string soundName)
	{
		AudioSource audioSource = GetPlayingAudioSource(soundName);
		return (audioSource != null);
	}
	
	//Get AudioClip by sound name from the Sound Dictionary
	private AudioClip GetAudioClip(string soundName)
	{
		AudioClip clip = null;
		soundsLookUpDictionary.TryGetValue(soundName, out clip);
		return clip;
	}
	
	/// <summary>
	/// Returns an unused AudioSource. If all the AudioSource is used, then returns null.
	/// </summary>
	/// <returns></returns>
	private AudioSource GetFreeAudioSource()
	{
		AudioSource audioSource = null;
		for(int i = 0; i < audioSourcePool.Length; i++)
		{
			AudioSource source = audioSourcePool[i].audio;
			if(!source.isPlaying)
			{
				audioSource = source;
				break;
			}
		}
		return audioSource;
	}

	private AudioSource GetPlayingAudioSource(string soundName, bool includeFading = true)
	{
		AudioSource audioSource = null;
		
		AudioClip audioClip = GetAudioClip(soundName);
		
		if(audioClip != null)
		{
			for(int i = 0; i < audioSourcePool.Length; i++)
			{
				AudioVolumeControl player = audioSourcePool[i];
				AudioSource source = player.audio;
				// Matching is by clip, so two names mapped to the same clip find each other's
				// sources.
				if(source.isPlaying && source.clip == audioClip)
				{
					if(includeFading || !player.GetIsFadingOut())
					{
						audioSource = source;
						break;
					}
				}
			}
		}
		return audioSource;
	}
}
