/*
 * Plays looping music clips from the "music" resources folder as a cross-fade: each new clip
 * starts silent and fades in while every tracked older clip fades out. StartMusicFor asks the
 * supplier set earlier for a clip name.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicManager {
  private static List<GameObject> activeMusic;
  public static float maxVolume = 1.0f;
	private static float FadeDuration = 3;
  private static MusicClipNameSupplier clipSupplier;

  public static void SetClipNameSupplier(MusicClipNameSupplier supplier) {
    clipSupplier = supplier;
  }

  public static void StartMusicFor(string sceneName) {
    if (activeMusic == null) {
      activeMusic = new List<GameObject>();
    }
    // With no supplier set, no music starts.
    if (clipSupplier != null) {
      string clip = clipSupplier(sceneName);
      PlayClip(clip, FadeDuration);
    }
  }

  public static void PlayClip(string clipName, float fadeDuration) {
    if (activeMusic == null) {
      activeMusic = new List<GameObject>();
    }
    var clip = Resources.Load ("music/" + clipName) as AudioClip;
    var g = new GameObject ("music");
    // Keeps the object across scene loads, so its fade can finish after a scene change.
    GameObject.DontDestroyOnLoad (g);
    var a = g.AddComponent<AudioSource> ();
    a.playOnAwake = false;
    a.clip = clip;
    a.volume = 0;
    a.loop = true;
    a.Play ();
    var musicAudioVolumeControl = g.AddComponent<AudioVolumeControl> ();
    musicAudioVolumeControl.isMusic = true;
    musicAudioVolumeControl.maxVolume = maxVolume;
    musicAudioVolumeControl.SetRelativeVolume (0); 
    musicAudioVolumeControl.FadeIn (fadeDuration);
    // Runs before the new object joins the list, so only older clips fade out.
    activeMusic.ForEach(m => m.GetComponent<AudioVolumeControl> ().FadeOut (fadeDuration, true));
    activeMusic.Clear ();
    activeMusic.Add (g);
  }
}
