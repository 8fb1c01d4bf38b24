/*
 * Slides the pet into the bathroom along a 2.5-second eased path with a splash and sound, then
 * drives the dive-out sequence through callbacks. Moods are paused and the NavMesh agent is
 * disabled for the whole slide. OnDiveWashAndShakeAnimationComplete re-enables the agent, switches
 * to the playing mini-game and brings in the map and dock.
 */
using UnityEngine;

public class PetSlideIntoBathRoomState : PetBaseState
{
    public PetSlideIntoBathRoomState()
    {
        OnStarted         += OnStart;
        OnExited          += OnExit;
    }

    private void OnStart()
    {
        pet.MoodManager.StopAllMoods();
        pet.DisableNavMeshAgent();
        // On completion, LeanTween calls OnAnimationEvent on the pet object with
        // "OnMovingComplete", which leads to the DiveOut animation.
        LeanTweenParams lParam = new LeanTweenParams();
        lParam.easeType        = LeanTweenType.easeInSine;
        lParam.onCompleteTarget   = pet.gameObject;
        lParam.onComplete         = "OnAnimationEvent";
        lParam.onCompleteParams   = "OnMovingComplete";
        LeanTween.move(pet.gameObject, BathRoomMain.Instance().bathRoomSlidingIn.slideInPath.vec3, 2.5f, lParam.ToHash());

        // Play sliding animation
        pet.animationManager.PlayAnimation("SlideInIdle");

        pet.SoundManager.PlayOneShot("slidein");
        // The splash is placed at the slide's splashPosition, not at the pet.
        BathRoomMain.Instance().effectsManager.PlaySingleEffect(BathRoomEffectsType.TotoSlidingSplash, 
                                                                 BathRoomMain.Instance().bathRoomSlidingIn.splashPosition.position, 1.3f);
    }

    private void OnExit()
    {
        pet.MoodManager.StartAllMoods();
    }

    public void OnMovingComplete()
    {
        // Play dive-out animation
        pet.animationManager.PlayAnimation("DiveOut");
    }

    /// <summary>
    /// Snaps the pet to the stored original pose while it is under water.
    /// </summary>
    public void OnDiveIntoWater()
    {
        pet.transform.position    = BathRoomMain.Instance().TotoOriginalPosition;
        pet.transform.rotation    = BathRoomMain.Instance().TotoOriginalRotation;
    }

    public void OnDiveOutOfWater()
    {
        Vector3 position = pet.transform.position;
        position.y = 0.15f;
        BathRoomMain.Instance().effectsManager.PlaySingleEffect(BathRoomEffectsType.TotoJumpingSlpash, position);
        BathRoomMain.Instance().soundManager.PlayOneShot("petoutofwater", 0.7f);
        ShowShakeWaterEffect();
    }

    private void ShowShakeWaterEffect()
    {
        Transform head = pet.GetAttachPointTransform(PetAttachPointType.Head);
        BathRoomMain.Instance().effectsManager.PlaySingleEffect(BathRoomEffectsType.TotoShakeWaterEffect, head.position, 0, head);
        pet.SoundManager.PlayOneShot("outofwater");
    }

    /// <summary>
    /// Detaches the shake-water effect that ShowShakeWaterEffect attached to the head before
    /// handing control to the playing mini-game.
    /// </summary>
    public void OnDiveWashAndShakeAnimationComplete()
    {
        BathRoomMain.Instance().effectsManager.DetachEffect(BathRoomEffectsType.TotoShakeWaterEffect);
        pet.EnableNavMeshAgent();
        BathRoomMain.Instance().SwitchToMiniGame(BathRoomMain.Instance().bathRoomPlaying);
        BathRoomMain.Instance().map.MoveIn();
        BathRoomMain.Instance().dock.ShowDock();
    }
}
