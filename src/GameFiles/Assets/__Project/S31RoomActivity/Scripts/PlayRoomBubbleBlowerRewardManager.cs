/*
 * Holds the mood rewards of the bubble activity in a lazily created single instance. It passes
 * them to the global reward manager when a bubble is made, burst by the user, or burst by the pet.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayRoomBubbleBlowerRewardManager
{
	MoodDataObj bubbleMadeReward;
	MoodDataObj bubbleBurstByUserReward;
	List<MoodDataObj> bubbleBurstByTotoReward;

	PlayRoomBubbleBlowerRewardManager()
	{
		bubbleMadeReward = new MoodDataObj(Moods.Happiness, 0.1f);
		bubbleBurstByUserReward = new MoodDataObj(Moods.Happiness, 0.1f);
		bubbleBurstByTotoReward = CreateBubbleBurstByTotoReward();
	}

	List<MoodDataObj> CreateBubbleBurstByTotoReward()
	{
		List<MoodDataObj> reward = new List<MoodDataObj>();
		// A pet burst gives two entries at once: Happiness -0.2 and Hunger -0.2.
		reward.Add(new MoodDataObj(Moods.Happiness, -0.2f));
		reward.Add(new MoodDataObj(Moods.Hunger, -0.2f));
		return reward;
	}

	static PlayRoomBubbleBlowerRewardManager manager = null;
	/// <summary>
	/// Creates the instance on the first call; the constructor is private, so this is the only way
	/// to get one.
	/// </summary>
	public static PlayRoomBubbleBlowerRewardManager GetManager()
	{
		if (manager == null)
		{
			manager = new PlayRoomBubbleBlowerRewardManager();
		}
		return manager;
	}

	public void OnBubbleMade()
	{
		RewardManager.GetRewardManager().GiveReward(bubbleMadeReward);
	}

	public void OnBubbleBurstByToto()
	{
		RewardManager.GetRewardManager().GiveReward(bubbleBurstByTotoReward);
	}

	public void OnBubbleBurstByUser()
	{
		RewardManager.GetRewardManager().GiveReward(bubbleBurstByUserReward);
	}
}
