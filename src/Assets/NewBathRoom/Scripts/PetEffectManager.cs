/*
 * Fronts the pet's effects: a water ripple, star and fly particles and a projected shadow, each
 * started or stopped on request, with the particles paired with sounds from the pet's
 * SoundManager. Start parents the ripple to this object and gives every foot-sound player that
 * same SoundManager.
 */
using UnityEngine;

public class PetEffectManager : MonoBehaviour {
  [SerializeField]
  private Pet pet;
  [SerializeField]
  private BathRoomRipple ripple;
  [SerializeField]
  private ParticleSystem stars;
  [SerializeField]
  private ParticleSystem flies;
  [SerializeField]
  private PetShadow shadow;
  [SerializeField]
  private Transform lightSourceForShadow;
  [SerializeField]
  private PetFootSoundPlayer[] footSoundPlayers;
  
  private void Start() {
    AttachRippleIfPresent();
    InitializeFootSoundPlayers();
  }
  
  public void OnLateUpdate() {
  }

  private void AttachRippleIfPresent() {
    if (ripple != null) {
      ripple.RecordHeight(0.1f);
      Transform rippleTransform = ripple.transform;
      // Parenting makes the ripple travel with the pet, and the next line puts it on the pet's
      // origin.
      rippleTransform.parent = transform;
      rippleTransform.position = transform.position;
    }
  }

  public void PlayRippleEffect() {
    ripple.Play();
  }
  
  public void StopRippleEffect() {
    ripple.Stop();
  }

  public void PlayStarsEffect() {
    // The isPlaying check keeps repeat calls from restarting the particles or replaying the sound.
    if (!stars.isPlaying) {
      stars.Play();
      pet.SoundManager.PlayOneShot("stars");
    }
  }

  public void PlayFliesEffect() {
    if (!flies.isPlaying) {
      flies.Play();
      pet.SoundManager.Play("fly", 0.5f, true);
    }
  }

  public void StopFliesEffect() {
    flies.Stop();
    pet.SoundManager.Stop("fly");
  }

  public void ShowShadow() {
    shadow.SetLightSource(lightSourceForShadow);
  }

  public void HideShadow() {
    // Given null, PetShadow switches its projector off.
    shadow.SetLightSource(null);
  }

  private void InitializeFootSoundPlayers() {
    foreach (PetFootSoundPlayer player in footSoundPlayers) {
      player.SetSoundManager(pet.SoundManager);
    }
  }
}
