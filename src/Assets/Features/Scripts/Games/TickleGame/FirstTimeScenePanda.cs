/*
 * Plays the panda's entrance animation and climbing sound, and reports the moment the panda puts
 * the egg down through OnPandaPutEgg.
 */
using UnityEngine;

public class FirstTimeScenePanda : MonoBehaviour
{
	public delegate void PandaHandler ();
	
	[SerializeField]
	private SoundManager soundManager;
	
	public event PandaHandler OnPandaPutEgg;
	
	public void PlayPandaComeInAnimation ()
	{
		animation.Play();
	}
	
	void PandaPutEgg ()
	{
		if (OnPandaPutEgg != null)
		{
			OnPandaPutEgg();
		}
	}
	
	void PlaySound ()
	{
		soundManager.PlayOneShot("pandaclimb", 1f);
	}
}
