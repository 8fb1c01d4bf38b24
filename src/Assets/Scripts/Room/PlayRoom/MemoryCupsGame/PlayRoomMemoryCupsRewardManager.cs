/*
 * Lazily created singleton that holds two fixed lists of mood changes and passes one of them to
 * the shared RewardManager after each guess. A correct guess gives +1 happiness and −0.5 each to
 * hygiene and hunger; a wrong guess gives only the two −0.5 costs. Both lists are built once in
 * the constructor and reused on every call.
 */
using System.Collections.Generic;

public class PlayRoomMemoryCupsRewardManager {
  private static PlayRoomMemoryCupsRewardManager manager = null;

  private List<MoodDataObj> correctCupChosenReward;
  private List<MoodDataObj> wrongCupChosenReward;

  private PlayRoomMemoryCupsRewardManager() {
    correctCupChosenReward = CreateCorrectCupChosenReward();
    wrongCupChosenReward = CreateWrongCupChosenReward();
  }

  private List<MoodDataObj> CreateCorrectCupChosenReward() {
    List<MoodDataObj> dataVals = new List<MoodDataObj>();
    dataVals.Add(new MoodDataObj(Moods.Happiness, 1.0f));
    dataVals.Add(new MoodDataObj(Moods.Hygiene, -0.5f));
    dataVals.Add(new MoodDataObj(Moods.Hunger, -0.5f));
    return dataVals;
  }

  private List<MoodDataObj> CreateWrongCupChosenReward() {
    List<MoodDataObj> dataVals = new List<MoodDataObj>();
    dataVals.Add(new MoodDataObj(Moods.Hygiene, -0.5f));
    dataVals.Add(new MoodDataObj(Moods.Hunger, -0.5f));
    return dataVals;
  }

  /// <summary>
  /// Created on first call; later calls return the same instance, so the reward lists are built
  /// only once.
  /// </summary>
  public static PlayRoomMemoryCupsRewardManager GetManager() {
    if (manager == null) {
      manager = new PlayRoomMemoryCupsRewardManager();
    }
    return manager;
  }

  public void OnCorrectCupChosen() {
    RewardManager.GetRewardManager().GiveReward(correctCupChosenReward);
  }

  public void OnWrongCupChosen() {
    RewardManager.GetRewardManager().GiveReward(wrongCupChosenReward);
  }
}
