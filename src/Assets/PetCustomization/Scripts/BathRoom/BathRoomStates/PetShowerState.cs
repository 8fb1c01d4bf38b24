/*
 * Runs the washing mini-game. While it lasts, moods are paused, the bath reward is restarted, the
 * dock is flipped and locked, and five bathRoomWashing events are subscribed. Brushing gives
 * shampoo rewards and throttles the BrushGood animation. Once the pet has been brushed, releasing
 * the brush starts an 8-second countdown to bathRoomWashing.Leave, which dragging the brush again
 * cancels. Leaving leads into the dive, splash and shake callbacks, ending with a switch to the
 * playing mini-game. OnExit reverses the setup.
 */
using UnityEngine;

public class PetShowerState : PetBaseState
{
    /// <summary>
    /// Cooldown in seconds before BrushGood may be crossfaded again. It is set to 2 and counted
    /// down in OnUpdate.
    /// </summary>
    private float      accTimeSinceLastAnimationCrossfading;
    /// <summary>
    /// Set on the first brushing; the release countdown in OnUpdate only runs once it is true.
    /// </summary>
    private bool       isRubbed;
    /// <summary>
    /// Negative while counting down to leaving the wash; a value of 0 means no countdown.
    /// </summary>
    private float      accTimeAfterReleasingBrush;
    private float      hygieneValue;

    public PetShowerState()
    {
        stateName          = StateEnum.Shower;
        OnStarted         += OnStart;
        OnExited          += OnExit;
    }

    private void OnStart()
    {
        pet.MoodManager.StopAllMoods();
        RewardManager.GetRewardManager().StopReward(BathRoomMain.Instance().rewards.bathReward.name);
        RewardManager.GetRewardManager().StartGiveConstantReward(BathRoomMain.Instance().rewards.bathReward);
        pet.animationManager.CrossFadeAnimation("Idle", 0.5f);
        isRubbed                       = false;
        accTimeAfterReleasingBrush     = 0;
        BathRoomMain.Instance().bathRoomWashing.onShampooTouchedHandler     += OnShampooTouched;
        BathRoomMain.Instance().bathRoomWashing.onBrushDragStartHandler     += OnBrushDragged;
        BathRoomMain.Instance().bathRoomWashing.onBrushingStartHandler      += OnBrushed;
        BathRoomMain.Instance().bathRoomWashing.onBrushReleasedHandler      += OnBrushReleased;
        BathRoomMain.Instance().bathRoomWashing.onLeaveGame                 += DiveIntoWater;
        pet.EffectManager.PlayRippleEffect();
        BathRoomMain.Instance().dock.FlipButton();
        BathRoomMain.Instance().dock.SetLock(true);
    }

    private void OnExit()
    {
        pet.MoodManager.StartAllMoods();
        RewardManager.GetRewardManager().StopReward(BathRoomMain.Instance().rewards.bathReward.name);
        BathRoomMain.Instance().bathRoomWashing.onShampooTouchedHandler     -= OnShampooTouched;
        BathRoomMain.Instance().bathRoomWashing.onBrushDragStartHandler     -= OnBrushDragged;
        BathRoomMain.Instance().bathRoomWashing.onBrushingStartHandler      -= OnBrushed;
        BathRoomMain.Instance().bathRoomWashing.onBrushReleasedHandler      -= OnBrushReleased;
        BathRoomMain.Instance().bathRoomWashing.onLeaveGame                 -= DiveIntoWater;
        pet.EffectManager.StopRippleEffect();
        // The dock is only flipped back and unlocked if it is still locked.
        if (BathRoomMain.Instance().dock.IsLocked())
        {
            BathRoomMain.Instance().dock.FlipButton();
            BathRoomMain.Instance().dock.SetLock(false);
        }
    }

    private void OnShampooTouched()
    {
        pet.animationManager.CrossFadeAnimation("Shampoo", 0.1f);
    }

    private void OnBrushDragged()
    {
        // Resetting to 0 stops any running leave countdown.
        accTimeAfterReleasingBrush     = 0;
    }

    private void OnBrushed()
    {
        if (!isRubbed)
        {
            isRubbed = true;
        }
        
        // A shampoo reward is given on every brushing event, even when the animation is throttled.
        RewardManager.GetRewardManager().GiveReward(BathRoomMain.Instance().rewards.shampooReward);

        // Crossfades BrushGood only if it isn't already playing on the base layer and at least 2
        // seconds have passed since the last crossfade.
        if (!pet.animationManager.IsAnimationPlaying("BrushGood", PetAnimationNames.baseLayer) && accTimeSinceLastAnimationCrossfading <= 0)
        {
            Debug.Log("Crossfade animation: BrushGood");
            pet.animationManager.CrossFadeAnimation("BrushGood", 0.1f);
            pet.SoundManager.Play("brush");
            accTimeSinceLastAnimationCrossfading     =  2;
        }
    }

    private void OnBrushReleased()
    {
        // Starts the 8-second wait before the wash is left.
        accTimeAfterReleasingBrush     = -8;
    }

    private void DiveIntoWater()
    {
        pet.SoundManager.Stop("brush");
        pet.animationManager.CrossFadeAnimation("DiveIn", 0.2f);
    }

    private void CleanAllBubbles()
    {
        BathRoomMain.Instance().bathRoomWashing.CleanAllBubbles();
    }

    public void OnDiveIntoWater()
    {
        CleanAllBubbles();
    }

    public void OnDiveOutOfWater()
    {
        Vector3 position = pet.transform.position;
        // The splash sits at a fixed height of 0.15 under the pet.
        position.y       = 0.15f;
        BathRoomMain.Instance().effectsManager.PlaySingleEffect(BathRoomEffectsType.TotoJumpingSlpash, position);
        BathRoomMain.Instance().soundManager.PlayOneShot("petoutofwater", 0.7f);
        ShowShakeWaterEffect();
    }

    private void ShowShakeWaterEffect()
    {
        Transform head = pet.GetAttachPointTransform(PetAttachPointType.Head);
        // The shake effect is placed at the head and passed the head transform, and it is detached
        // when the shake animation completes.
        BathRoomMain.Instance().effectsManager.PlaySingleEffect(BathRoomEffectsType.TotoShakeWaterEffect, head.position, 0, head);
        pet.SoundManager.PlayOneShot("outofwater");
    }

    public void OnDiveWashAndShakeAnimationComplete()
    {
        BathRoomMain.Instance().effectsManager.DetachEffect(BathRoomEffectsType.TotoShakeWaterEffect);
        Debug.Log("OnDiveWashAndShakeAnimationComplete");
        BathRoomMain.Instance().SwitchToMiniGame(BathRoomMain.Instance().bathRoomPlaying);
    }

    public override void OnUpdate()
    {
        // Without an earlier brushing, releasing the brush never leads to Leave.
        if (isRubbed && accTimeAfterReleasingBrush < 0)
        {
            accTimeAfterReleasingBrush += Time.deltaTime;
            if (accTimeAfterReleasingBrush >= 0)
            {
                BathRoomMain.Instance().bathRoomWashing.Leave();
            }
        }

        if (accTimeSinceLastAnimationCrossfading > 0)
        {
            accTimeSinceLastAnimationCrossfading -= Time.deltaTime;
        }
    }

    public void OnFaceBecomeRed()
    {
        BathRoomMain.Instance().bathControl.petFaceController.BecomesRed();
    }

    public void OnFaceBecomeNormal()
    {
        BathRoomMain.Instance().bathControl.petFaceController.BecomesNormal();
    }
}
