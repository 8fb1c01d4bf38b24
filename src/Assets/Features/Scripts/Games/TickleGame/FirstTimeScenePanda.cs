using UnityEngine;

public class FirstTimeScenePanda : MonoBehaviour
{
	public delegate void PandaHandler ();
	
	[SerializeField]
	private SoundManager soundManager;
	
	public event PandaHandler OnPanPutEgg;
	
	public void PlayPandaComeInAnimation ()
	{
		animation.Play();
	}
	
	void PandaPutEgg ()
	{
		if (OnPanPutEgg != null)
		{
			OnPanPutEgg();
		}
	}
	
	void PlaySound ()
	{
		soundManager.PlayOneShot("pandaclimb", 1f);
	}
}
