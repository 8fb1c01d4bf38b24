using System.Collections.Generic;

public class PlayRoomRopeRewardManager {
	private static PlayRoomRopeRewardManager manager	= null;
	
	private List<MoodDataObj>	jumpReward;
	private MoodDataObj			jumpFailReward;

	private PlayRoomRopeRewardManager() {

		jumpReward		= CreateJumpReward();
		jumpFailReward	= new MoodDataObj(Moods.Hygiene, -0.5f);

	}

	private List<MoodDataObj> CreateJumpReward() {

		List<MoodDataObj>	reward	= new List<MoodDataObj>();

		reward.Add( new MoodDataObj(Moods.Happiness, -0.3f) );
		reward.Add( new MoodDataObj(Moods.Hygiene, -0.1f) );
		reward.Add( new MoodDataObj(Moods.Hunger, -0.2f) );

		return reward;

	}

	public static PlayRoomRopeRewardManager GetManager() {
		
		if (manager == null) {
			manager	= new PlayRoomRopeRewardManager();
		}

		return manager;
		
	}

	public void OnJumpComplete() {

		RewardManager.GetRewardManager().GiveReward(jumpReward);

	}

	public void OnJumpFailComplete() {

		RewardManager.GetRewardManager().GiveReward(jumpFailReward);

	}

}
