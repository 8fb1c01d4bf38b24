/*
 * Tracks water warmth as a step state. IncreaseWarm raises it by one step, and it drops one step
 * after each 7 seconds without a raise. Each change raises an event and sets the steam rate.
 * Staying Hot for over 2 seconds after the last raise gives a reward, which is re-armed in
 * BroadCastEvent when Hot is reached.
 */
using UnityEngine;

public class BathRoomWaterLogic : MonoBehaviour
{
	public delegate void WaterStateHandler();

	public event WaterStateHandler OnWaterBecomeWarmFromNormalEvent;
	public event WaterStateHandler OnWaterBecomesNormalEvent;
	public event WaterStateHandler OnWaterBecomesWarmEvent;
	public event WaterStateHandler OnWaterBecomesHotEvent;

	public BathRoomWaterState State
	{
		get { return state; }
	}

	[SerializeField]
	private ParticleSystem steam;
	[SerializeField]
	private BathRoomWaterState state;
	private float accTimeHotWaterLast;
	private float hotWaterLastTime = 7.0f;
    private bool hasGivenReward;

	public void IncreaseWarm()
	{
		int oldState = (int)state;
		int newState = (int)state + 1;
		// Raising at the top keeps the state at Hot but still restarts the cool-down.
		if(newState >= (int)BathRoomWaterState.MaxState)
		{
			newState = (int)BathRoomWaterState.Hot;
		}
		state = (BathRoomWaterState)newState;
		accTimeHotWaterLast = -hotWaterLastTime;

		if(newState > oldState && oldState == (int)BathRoomWaterState.Normal && OnWaterBecomeWarmFromNormalEvent != null)
		{
			OnWaterBecomeWarmFromNormalEvent();
		}

		if(oldState != newState)
		{
			BroadCastEvent(state);
		}
	}

	public BathRoomWaterState CurrentState()
	{
		return state;
	}

	void Awake()
	{
		state = BathRoomWaterState.Normal;
	}

	void Update()
	{
		UpdateState();
        if(state == BathRoomWaterState.Hot)
        {
            // The timer restarts at -7, so -5 is reached 2 seconds after the last raise. Raises
            // within those 2 seconds postpone the reward.
            if(!hasGivenReward && accTimeHotWaterLast > -5.0f)
            {
                hasGivenReward = true;
                RewardManager.GetRewardManager().GiveReward(BathRoomMain.Instance().rewards.bathHeatReaward);
            }
        }
	}

	private void UpdateState()
	{
		// Relies on Normal ordering below the warmer states. Each step down restarts the 7 second
		// timer, so Hot cools to Normal in 14 seconds.
		if(state > BathRoomWaterState.Normal)
		{
			accTimeHotWaterLast += Time.deltaTime;
			if(accTimeHotWaterLast >= 0.0f)
			{
				state = (BathRoomWaterState)((int)state-1);
				accTimeHotWaterLast = -hotWaterLastTime;
				BroadCastEvent(state);
            }
		}
	}

	private void BroadCastEvent(BathRoomWaterState newState)
	{
        switch(newState)
		{
			case BathRoomWaterState.Normal:
				// The steam rate changes only when the matching event has a subscriber.
				if(OnWaterBecomesNormalEvent != null)
				{
					OnWaterBecomesNormalEvent();
					steam.emissionRate = 0.0f;
				}
			break;

			case BathRoomWaterState.Warm:
				if(OnWaterBecomesWarmEvent != null)
				{
					OnWaterBecomesWarmEvent();
					steam.emissionRate = 6.0f;
				}
			break;

			case BathRoomWaterState.Hot:
				if(OnWaterBecomesHotEvent != null)
				{
					hasGivenReward = false;
					OnWaterBecomesHotEvent();
					steam.emissionRate = 14.0f;
				}
			break;

			default:
			break;
        }
	}
}
