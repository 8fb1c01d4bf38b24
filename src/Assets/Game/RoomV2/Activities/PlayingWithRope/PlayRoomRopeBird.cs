/*
 * Plays the bird's Jump, Idle and Fly animations by cross-fading its Animator. A jump request
 * plays the animation and sound after 0.3 seconds, and requests made while one is pending are
 * dropped.
 */
using UnityEngine;

public class PlayRoomRopeBird : MonoBehaviour {
  [SerializeField]
  private Animator birdAnimator;
  void Start () {
    
  }
  public void ShowJump() {
    if (!IsInvoking("DoJump")) {
      Invoke("DoJump", 0.3f);
    }
  }
  void DoJump() {
    birdAnimator.CrossFade("Jump", 0.1f);
    RoomActivityController.GetController().GetSoundManager().PlayOneShot("birdjump",0.3f);
  }
  public void ShowIdle() {
    birdAnimator.CrossFade("Idle", 0.1f);
  }
  public void ShowFly() {
    birdAnimator.CrossFade("Fly",0.1f);
  }
}
