using UnityEngine;

// Volume of the AudioSource on its object: maxVolume times a relative volume (0-1) that can fade in and out,
// silent while the player has switched off music (isMusic) or sounds (SavingManager).
[RequireComponent(typeof(AudioSource))]
public class AudioVolumeControl : MonoBehaviour
{
	public bool isMusic;
	public float maxVolume = 1f;

	private float relativeVolume = 1f;
	// change of the relative volume a second while fading
	private float fadeSpeed;
	private bool isFadingOut;
	private bool destroyAfterFadeOut;

	public void SetRelativeVolume(float volume)
	{
		relativeVolume = Mathf.Clamp01(volume);
		fadeSpeed = 0f;
		isFadingOut = false;
		ApplyVolume();
	}

	public void FadeIn(float time)
	{
		isFadingOut = false;
		if (time > 0f)
		{
			fadeSpeed = 1f / time;
		}
		else
		{
			SetRelativeVolume(1f);
		}
	}

	public void FadeOut(float time, bool destroyAfter)
	{
		isFadingOut = true;
		destroyAfterFadeOut = destroyAfter;
		if (time > 0f)
		{
			fadeSpeed = -1f / time;
		}
		else
		{
			relativeVolume = 0f;
			EndFadeOut();
		}
	}

	public bool GetIsFadingOut()
	{
		return isFadingOut;
	}

	private void Update()
	{
		if (fadeSpeed != 0f)
		{
			relativeVolume = Mathf.Clamp01(relativeVolume + fadeSpeed * Time.deltaTime);
			if (fadeSpeed > 0f && relativeVolume >= 1f)
			{
				fadeSpeed = 0f;
			}
			else if (fadeSpeed < 0f && relativeVolume <= 0f)
			{
				EndFadeOut();
			}
		}
		ApplyVolume();
	}

	private void EndFadeOut()
	{
		fadeSpeed = 0f;
		isFadingOut = false;
		audio.Stop();
		ApplyVolume();
		if (destroyAfterFadeOut)
		{
			Destroy(gameObject);
		}
	}

	private void ApplyVolume()
	{
		SavingManager settings = SavingManager.GetManager();
		bool isOn = isMusic ? settings.musicEnabled : settings.soundEnabled;
		audio.volume = isOn ? maxVolume * relativeVolume : 0f;
	}
}
