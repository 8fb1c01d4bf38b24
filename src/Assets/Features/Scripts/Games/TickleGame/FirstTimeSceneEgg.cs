/*
 * Shows the egg breaking in steps. Each call to PlayEggBreakAnimation while no clip is playing
 * advances clipIndex and plays the matching eggbreak clip and egg sound. On the first step the
 * fake egg renderer gives way to the piece objects, and on the fourth step OnEggBreakStart is
 * raised. The remaining handlers swap the animated piece for a physics piece, push it, and raise
 * the finish event.
 */
using UnityEngine;

public class FirstTimeSceneEgg : MonoBehaviour
{
	public delegate void EggHandler ();
	
	[SerializeField]
	private GameObject 	animationPiece;
	
	[SerializeField]
	private GameObject	physicePiece;
	
	[SerializeField]
	private Renderer 	fakeEggRenderer;
	
	[SerializeField]
	private GameObject[] eggPieces;
	
	[SerializeField]
	private SoundManager soundManager;
	
	private int 		clipIndex;

	public event EggHandler 		OnEggBreakAnimationFinish;
	
	public event EggHandler			OnEggBreakStart;
	
	public void DisplayFakeEgg ()
	{
		fakeEggRenderer.enabled = true;
		
		foreach (GameObject eggSubPart in eggPieces)
		{
			eggSubPart.SetActive(false);
		}
	}
	
	private void DisplayNormalEgg ()
	{
		fakeEggRenderer.enabled = false;
		
		foreach (GameObject eggSubPart in eggPieces)
		{
			eggSubPart.SetActive(true);
		}
	}
	
	public void DisableTouch ()
	{
		collider.enabled = false;
	}
	
	public void EnableTouch ()
	{
		collider.enabled = true;
	}
	
	public void PlayEggBreakAnimation ()
	{
		// Calls made while a clip is still playing are ignored, so each step finishes before the
		// next one begins.
		if (animation.isPlaying == false)
		{
			clipIndex ++;
			
			animation.Play("eggbreak" + clipIndex);
			
			//PLAY SOUND
			soundManager.PlayOneShot("egg" + clipIndex, 1f);
			
			if (clipIndex == 1)
			{
				DisplayNormalEgg();
			}
			
			if (clipIndex == 4 && OnEggBreakStart != null)
			{
				OnEggBreakStart();
			}
		}
	}
	
	void OnEggBreak ()
	{
		if (OnEggBreakStart != null)
		{
			OnEggBreakStart();
		}
	}
	
	void OnChangePiece ()
	{
		animationPiece.renderer.enabled = false;
		physicePiece.SetActive(true);
	}
	
	void PieceFall ()
	{
		// Pushes the physics piece along +x with a force of 100.
		physicePiece.rigidbody.AddForce(Vector3.right * 100f);
	}
	
	void OnAnimationFinish ()
	{
		if (OnEggBreakAnimationFinish != null)
		{
			OnEggBreakAnimationFinish();
		}
	}
}
