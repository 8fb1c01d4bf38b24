/*
 * Plays the heart particles, then after 0.5 seconds invokes PlayHeartSound by name to play a
 * one-shot heart sound at volume 0.7.
 */
using UnityEngine;

public class MainRoomPandaToy : MonoBehaviour {
	[SerializeField]
	private ParticleSystem kissHeart;


	private void PlayKissHeart() {		
		kissHeart.Play();
		Invoke( "PlayHeartSound", 0.5f );
	}


	private void PlayHeartSound() {		
		RoomActivityController.GetController().GetSoundManager().PlayOneShot( "kissheart", 0.7f );
	}
}
