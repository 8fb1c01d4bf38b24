/*
 * Turns the sounds assigned in the inspector into a name-to-clip dictionary, in the shape
 * SoundManager.AddToSoundsDictionary accepts.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundDictionaryContainer : MonoBehaviour {
	[SerializeField]
	private SoundDictionary[] soundsDictionary ;
	
	Dictionary<string, AudioClip> soundsLookUpDictionary;	
	
	[System.Serializable]
	private class SoundDictionary
	{
		public string soundName;
		public AudioClip clip;
	}	
	
	void Start () {
	
	}
	
	void Update () {
	
	}	

	private Dictionary<string, AudioClip> CreateSoundsLookUpDictionary(SoundDictionary[] soundsDictionary)
	{
		Dictionary<string, AudioClip> soundsLookUpDictionary = new Dictionary<string, AudioClip>();
		foreach(SoundDictionary soundDict in soundsDictionary)
		{
			// A repeated sound name makes Add throw.
			soundsLookUpDictionary.Add(soundDict.soundName, soundDict.clip);
		}
		return soundsLookUpDictionary;
	}

	public Dictionary<string, AudioClip> GetSoundsDictionary()
	{
		// Builds a new dictionary on every call, so each caller gets its own copy.
		soundsLookUpDictionary = CreateSoundsLookUpDictionary(soundsDictionary);
		return soundsLookUpDictionary;
	}
	
}
