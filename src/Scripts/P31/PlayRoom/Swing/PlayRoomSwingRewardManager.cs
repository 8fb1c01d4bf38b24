/*
 * Lazily created single instance that turns swing events into mood rewards: a Hunger change of
 * -0.15 per push and a Happiness change of 0.35 per high-speed point. Both reward objects are
 * built once and passed to the global reward manager on every call.
 */
using UnityEngine;

public class PlayRoomSwingRewardManager {




	private MoodDataObj pushReward, maxHeightReward;

	private PlayRoomSwingRewardManager(){

		pushReward = new MoodDataObj(Moods.Hunger, -0.15f);
		maxHeightReward = new MoodDataObj(Moods.Happiness, 0.35f);

	}


	private static PlayRoomSwingRewardManager manager = null;
	public static PlayRoomSwingRewardManager GetManager(){
		if (manager == null){
			manager = new PlayRoomSwingRewardManager();
		}
		return manager;
	}


	public void OnPush(){
		RewardManager.GetRewardManager().GiveReward(pushReward);
	}

	public void OnHighSpeed(){
		RewardManager.GetRewardManager().GiveReward(maxHeightReward);
	}

}
