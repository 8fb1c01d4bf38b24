using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A lazily created singleton. The same reward objects are handed out on every call.
/// </summary>
public class PlayRoomBallRewardManager {
    // When ball is push
    private List<MoodDataObj> ballPushReward;
    // When ball goaled
    private MoodDataObj ballGoalReward;
    // When squirrel hit by ball
    private MoodDataObj squirrelHitReward;

    /// <summary>
    /// The constructor is private, so an instance only comes from GetManager.
    /// </summary>
    private PlayRoomBallRewardManager() {
        ballPushReward = CreateBallPushReward();
        // A goal and a squirrel hit each give 0.5 happiness.
        ballGoalReward = new MoodDataObj(Moods.Happiness, 0.5f);
        squirrelHitReward = new MoodDataObj(Moods.Happiness, 0.5f);
    }

    private static PlayRoomBallRewardManager manager = null;

    // Create ball push reward
    private List<MoodDataObj> CreateBallPushReward() {
        List<MoodDataObj> rewardList = new List<MoodDataObj>();
        // Pushing the ball costs 0.5 hunger and 0.4 hygiene.
        rewardList.Add(new MoodDataObj(Moods.Hunger, -0.5f));
        rewardList.Add(new MoodDataObj(Moods.Hygiene, -0.4f));
        return rewardList;
    }

    // Play mode
    public static PlayRoomBallRewardManager GetManager() {
        if (manager == null) {
            manager = new PlayRoomBallRewardManager();
        }
        return manager;
    }

	// When ball is push.
	public void OnBallPush() {
		RewardManager.GetRewardManager().GiveReward(ballPushReward);
	}

	// When ball reached goal.
	public void OnBallGoal() {
		RewardManager.GetRewardManager().GiveReward(ballGoalReward);
	}

	// When squirrel hit by ball.
	public void OnSquirrelHit() {
		RewardManager.GetRewardManager().GiveReward(squirrelHitReward);
	}
}
