/*
 * Jumps the pet onto a swing. It hides the shadow, parents the pet to the jump-on point and tweens
 * its local rotation and position to zero. The move tween's end sends "SitInSwing" through
 * OnAnimationEvent. SitInSwing reparents the pet to the sit point and tweens it there, and
 * OnSwingJumpOnComplete completes the state.
 */
using UnityEngine;

public class PetSwingJumpOnState : PetBaseState
{
    private PlayRoomSwing swing;

    public PetSwingJumpOnState(PlayRoomSwing swing)
    {
        this.swing = swing;
        OnStarted += OnStart;
    }

    private void OnStart()
    {
        pet.EffectManager.HideShadow();
        pet.animationManager.CrossFadeAnimation("SwingJumpOn", 0.1f);
        pet.SoundManager.PlayOneShot("jumponswing", 1f);
        LeanTweenParams lparam = new LeanTweenParams();
        lparam.easeType = LeanTweenType.easeOutQuad;
        lparam.onCompleteTarget = pet.gameObject;
        lparam.onComplete = "OnAnimationEvent";
        lparam.onCompleteParams = "SitInSwing";

        Transform positionJumpOn = swing.GetPositionJumpOn();
        pet.transform.parent = positionJumpOn;
        // Only the move tween carries the completion callback, so the shorter rotation tween
        // triggers nothing.
        LeanTween.rotateLocal(pet.gameObject, Vector3.zero, 0.3f, new LeanTweenParams().ToHash());
        LeanTween.moveLocal(pet.gameObject, Vector3.zero, 0.5f, lparam.ToHash());
    }

    public void SitInSwing()
    {
        Transform transformPositionSitIn = swing.GetPositionSitIn();
        pet.transform.parent = transformPositionSitIn;
        LeanTween.moveLocal(pet.gameObject, Vector3.zero, 0.5f);
    }

    public void OnSwingJumpOnComplete()
    {
        OnStateComplete();
    }
}
