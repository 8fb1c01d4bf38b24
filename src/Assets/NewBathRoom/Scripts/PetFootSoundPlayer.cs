/*
 * Plays "foot" whenever a collider leaves this trigger, through the SoundManager that
 * PetEffectManager assigns at Start.
 */
using UnityEngine;

public class PetFootSoundPlayer : MonoBehaviour {
  private SoundManager soundManager;

  public void SetSoundManager(SoundManager soundManager) {
    this.soundManager = soundManager;
  }

  void OnTriggerExit() {
    PlayFootSound();
  }

  private void PlayFootSound() {
    soundManager.Play("foot", 0.6f);
  }
}
