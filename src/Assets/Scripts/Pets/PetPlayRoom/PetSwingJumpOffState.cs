/*
 * Jumps the pet off a swing in two stages. On start the pet is parented to the swing's jump-on
 * point and tweened to it, and the tween's end sends "JumpOffSwing" through OnAnimationEvent on
 * the pet. JumpOffSwing then reparents the pet to the activity controller's transform and tweens
 * it along the swing's jump-off path. Completion restores the shadow and moods.
 */
using UnityEngine;

public class PetSwingJumpOffState : PetBaseState
{
    PlayRoomSwing swing;

    public PetSwingJumpOffState(PlayRoomSwing swing)
    {
        this.swing = swing;
        OnStarted += OnStart;
        OnCompleted += OnComplete;
    }

    private void OnStart()
    {
        pet.animationManager.CrossFadeAnimation("SwingJumpOff", 0.1f);
        pet.SoundManager.PlayOneShot("jumpoffswing", 1f);
        LeanTweenParams lparam = new LeanTweenParams();
        lparam.onComplete = "OnAnimationEvent";
        lparam.onCompleteParams = "JumpOffSwing";
        lparam.onCompleteTarget = pet.gameObject;

        Transform positionJumpOn = swing.GetPositionJumpOn();
        // Parenting first makes the tween to local zero end exactly at the jump-on point.
        pet.transform.parent = positionJumpOn;
        LeanTween.moveLocal(pet.gameObject, Vector3.zero, 1.1f, lparam.ToHash());
    }

    private void OnComplete()
    {
        pet.EffectManager.ShowShadow();
        pet.MoodManager.StartAllMoods();
    }

    public void JumpOffSwing()
    {
        LeanTweenParams lparam = new LeanTweenParams();
        lparam.orientToPath = false;
        lparam.easeType = LeanTweenType.easeInQuad;

        Transform entityRootTransform = RoomActivityController.GetController().transform;
        // Reparenting to the controller's transform detaches the pet from the swing before the
        // world-space path tween starts.
        pet.transform.parent = entityRootTransform;
        LeanTween.move(pet.gameObject, swing.GetJumpOffPath().vec3, 0.3f, lparam.ToHash());
    }

    public void OnSwingJumpOffComplete()
    {
        OnStateComplete();
    }
}
