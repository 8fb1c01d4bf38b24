/*
 * Creates one shared instance on first request and keeps a fixed list of mood changes, which is
 * passed to the reward manager each time a mouse is caught.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayRoomMouseRewardManager {
    // When mouse is caught
    private List<MoodDataObj> mouseCatchReward;

    private PlayRoomMouseRewardManager() {
        mouseCatchReward = CreateMouseCatchReward();
    }

    private static PlayRoomMouseRewardManager manager = null;

    // Create mouse catching reward
    private List<MoodDataObj> CreateMouseCatchReward() {
        List<MoodDataObj> rewardList = new List<MoodDataObj>();
        // A catch raises happiness by 2.0 and lowers hygiene and hunger by 0.2 each, all in a
        // single GiveReward call.
        rewardList.Add(new MoodDataObj(Moods.Happiness, 2.0f));
        rewardList.Add(new MoodDataObj(Moods.Hygiene, -0.2f));
        rewardList.Add(new MoodDataObj(Moods.Hunger, -0.2f));
        return rewardList;
    }

    // Play mode
    public static PlayRoomMouseRewardManager GetManager() {
        if (manager == null) {
            manager = new PlayRoomMouseRewardManager();
        }
        return manager;
    }

	// When mouse is catch.
	public void OnMouseCatch() {
		RewardManager.GetRewardManager().GiveReward(mouseCatchReward);
	}
}
