/*
 * Keeps the pet reacting to warm or hot bath water. OnStart pauses moods, restarts the bath
 * reward, applies the current water state at once and then subscribes to bathControl's Normal,
 * Warm and Hot events. Warm plays EnjoyWarmWater with the enjoy sound, and Hot plays HotIn with
 * the hot sound. Normal starts a 2-second countdown that starts PetPlayingWithToysState unless
 * Warm or Hot arrives first. OnExit resets the face, stops both sounds and unsubscribes.
 */
using UnityEngine;

public class PetStayingInWarmWaterState : PetBaseState
{
    /// <summary>
    /// Negative while counting down to leaving for PetPlayingWithToysState; a value of 0 means no
    /// countdown.
    /// </summary>
    private float            accTimeAfterWaterCoolDown;

    public PetStayingInWarmWaterState()
    {
        stateName               = StateEnum.StayingInWarmWater;
        OnStarted              += OnStart;
        OnExited               += OnExit;
    }

    private void OnStart()
    {
        pet.MoodManager.StopAllMoods();
        RewardManager.GetRewardManager().StopReward(BathRoomMain.Instance().rewards.bathReward.name);
        RewardManager.GetRewardManager().StartGiveConstantReward(BathRoomMain.Instance().rewards.bathReward);

        // Applies the water state as it is on entry, since the events only report later changes.
        // Any other state leaves the face and animation as they are.
        switch(BathRoomMain.Instance().bathControl.GetCurrentWaterState())
        {
            case BathRoomWaterState.Warm:
                BathRoomMain.Instance().bathControl.petFaceController.BecomesNormal();
                OnWaterBecomesWarm();
                break;
            case BathRoomWaterState.Hot:
                BathRoomMain.Instance().bathControl.petFaceController.BecomesRed();
                OnWaterBecomesHot();
                break;
            default:
                break;
        }
        BathRoomMain.Instance().bathControl.OnWaterBecomesNormalEvent += OnWaterBecomesNormal;
        BathRoomMain.Instance().bathControl.OnWaterBecomesWarmEvent   += OnWaterBecomesWarm;
        BathRoomMain.Instance().bathControl.OnWaterBecomesHotEvent    += OnWaterBecomesHot;
        pet.EffectManager.PlayRippleEffect();
    }

    private void OnExit()
    {
        pet.MoodManager.StartAllMoods();
        StopSound();
        RewardManager.GetRewardManager().StopReward(BathRoomMain.Instance().rewards.bathReward.name);
        BathRoomMain.Instance().bathControl.petFaceController.BecomesNormal();
        BathRoomMain.Instance().bathControl.OnWaterBecomesNormalEvent -= OnWaterBecomesNormal;
        BathRoomMain.Instance().bathControl.OnWaterBecomesWarmEvent   -= OnWaterBecomesWarm;
        BathRoomMain.Instance().bathControl.OnWaterBecomesHotEvent    -= OnWaterBecomesHot;
        pet.EffectManager.StopRippleEffect();
    }

    public void OnFaceBecomeRed()
    {
        BathRoomMain.Instance().bathControl.petFaceController.BecomesRed();
    }

    public void OnFaceBecomeNormal()
    {
        BathRoomMain.Instance().bathControl.petFaceController.BecomesNormal();
    }

    public void OnShakeHeadAnimationComplete()
    {
        pet.animationManager.SetLayerWeight(PetAnimationNames.facialLayer, 0);
        pet.HeadController.SetLockHead(false);
        pet.HeadController.SetLockEyes(false);
    }

    private void OnWaterBecomesNormal()
    {
        // Starts the 2-second countdown that CoolDown uses to leave this state.
        accTimeAfterWaterCoolDown      = -2;
        pet.animationManager.CrossFadeAnimation("Idle", 0.3f);
    }

    private void OnWaterBecomesWarm()
    {
        // Clearing the timer cancels a pending cool-down exit.
        accTimeAfterWaterCoolDown      = 0;
        pet.animationManager.CrossFadeAnimation("EnjoyWarmWater", 0.1f);
        pet.SoundManager.Stop("hot");
        pet.SoundManager.Play("enjoy");
    }

    private void OnWaterBecomesHot()
    {
        accTimeAfterWaterCoolDown      = 0;
        pet.animationManager.CrossFadeAnimation("HotIn", 0.1f);
        // StopSound stops the hot sound as well, so "hot" restarts from the beginning.
        StopSound();
        pet.SoundManager.Play("hot");
    }

    private void CoolDown()
    {
        if (accTimeAfterWaterCoolDown < 0)
        {
            accTimeAfterWaterCoolDown += Time.deltaTime;
            if (accTimeAfterWaterCoolDown >= 0)
            {
                // The state machine is asked to replace this state; OnExit then removes the water
                // event handlers.
                pet.stateMachine.StartState(new PetPlayingWithToysState());
            }
        }
    }

    public override void OnUpdate()
    {
        CoolDown();
    }

    private void StopSound()
    {
        pet.SoundManager.Stop("enjoy");
        pet.SoundManager.Stop("hot");
    }
}
