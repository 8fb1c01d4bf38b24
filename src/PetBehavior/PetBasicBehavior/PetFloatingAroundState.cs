/*
 * Bath floating state: a slower swim-around variant that runs the bubble and bath constant rewards
 * and a ripple effect while active, and stops them on exit. To pick a new spot, it starts a fresh
 * floating state aimed at a random nav-mesh point near the pet, facing the washing position. It
 * asks to change when the water turns hot, or when bubbles are on while another state is current.
 */
using UnityEngine;

public class PetFloatingAroundState : PetSwimAroundState
{
	public PetFloatingAroundState(Vector3 tarPosition, bool needRotatingInTheEnd, Vector3 tarForward, PetEndMovingRotateType endRotatingType = PetEndMovingRotateType.TowardsCalculatedForward)
		: base(tarPosition, needRotatingInTheEnd, tarForward, PetEndMovingRotateType.BeforeEndByDistance, true)
	{
		stateName = StateEnum.FloatingAround;
		base.navSpeed = 0.4f;
		base.startDelay = 0.5f;
	}

	protected override void OnStart()
	{
		// Each reward is stopped by name before it is started again, because MoveToRandomPosition
		// chains floating states back to back.
		RewardManager.GetRewardManager().StopReward(BathRoomMain.Instance().rewards.bathBubblesReward.name);
		RewardManager.GetRewardManager().StartGiveConstantReward(BathRoomMain.Instance().rewards.bathBubblesReward);
		RewardManager.GetRewardManager().StopReward(BathRoomMain.Instance().rewards.bathReward.name);
		RewardManager.GetRewardManager().StartGiveConstantReward(BathRoomMain.Instance().rewards.bathReward);
		// Starts the delay counter at minus startDelay, which is 0.5 seconds here.
		accDelayTime = -startDelay;
		pet.EffectManager.PlayRippleEffect();
	}

	public void OnLieInWater()
	{
		pet.SoundManager.PlayOneShot("lieinwater", 1f);
	}

	protected override void OnExit()
	{
		RewardManager.GetRewardManager().StopReward(BathRoomMain.Instance().rewards.bathBubblesReward.name);
		RewardManager.GetRewardManager().StopReward(BathRoomMain.Instance().rewards.bathReward.name);
		pet.DisableNavMeshAgent();
		pet.EffectManager.StopRippleEffect();
	}

	protected override void CheckHeadFollowingLogic()
	{
	}

	protected override void PlayMoveAnimation()
	{
		// If the pet is already floating, the loop keeps blending; otherwise it enters through the
		// transition clip.
		if (pet.animationManager.IsAnimationPlaying("Floating", PetAnimationNames.baseLayer))
		{
			pet.animationManager.CrossFadeAnimation("Floating", 0.3f);
		}
		else
		{
			pet.animationManager.CrossFadeAnimation("IdleToFloating", 0.1f);
		}
	}

	protected override void MoveToRandomPosition()
	{
		PetFloatingAroundState state = new PetFloatingAroundState(BathRoomMain.Instance().environmentData.GetRandomPosition(pet.transform.position, 1f, BathRoomPointsType.RandomPositionOnNavMesh), true, BathRoomMain.Instance().bathRoomWashing.washingPosition.forward, PetEndMovingRotateType.BeforeEndByDistance);
		BathRoomMain.Instance().pet.stateMachine.StartState(state);
	}

	protected override bool NeedToChange()
	{
		if (BathRoomMain.Instance().bathControl.GetCurrentWaterState() == BathRoomWaterState.Hot)
		{
			return true;
		}
		if (BathRoomMain.Instance().bathControl.IsBubbleControllerOpened() && BathRoomMain.Instance().pet.stateMachine.GetCurrentStateName() != StateEnum.FloatingAround)
		{
			return true;
		}
		return false;
	}

	public override void OnFrogJumpAway()
	{
	}

	protected override void PlayIdleAnimation()
	{
	}

	public void PlayRefuseSound()
	{
		pet.SoundManager.PlayOneShot("swimshakehead", 1f);
	}
}
