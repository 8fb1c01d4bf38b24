using UnityEngine;

// The lick marks of the pet's run-and-lick: one ParticleSystem (child) a lick, in turn.
public class PetLickingParticle : MonoBehaviour {
	private ParticleSystem[] particles;

	private void Awake(){
		particles = GetComponentsInChildren<ParticleSystem>();
	}

	public void AttachToPet(){
		RoomActivityController.GetController().GetPet().Attach(transform, PetAttachPointType.Mouth);
	}

	public void PlayParticle(int lickIndex){
		particles[lickIndex % particles.Length].Play();
	}
}
