/*
 * Holds the mood changes that other bath room scripts apply, such as floatingToysReward, which
 * BathRoomPlaying gives for each new pool toy.
 */
using UnityEngine;
using System.Collections.Generic;

public class BathRoomRewards : MonoBehaviour {
	public List<MoodDataObj> idleReward;
	public MoodDataObj bathReward;
	public MoodDataObj floatingToysReward;
	public MoodDataObj shampooReward;
	public MoodDataObj bathHeatReaward;
	public MoodDataObj bathBubblesReward;
	public List<MoodDataObj>  divingBoardReward;

	/// <summary>
	/// Start replaces every field with fixed values, overriding anything set in the inspector. For
	/// example, idleReward lowers happiness and hunger by 1 and raises hygiene by 3.2.
	/// </summary>
	private void Start() {
		idleReward = new List<MoodDataObj>();
		idleReward.Add(new MoodDataObj(Moods.Happiness, -1f) );
		idleReward.Add(new MoodDataObj(Moods.Hunger, -1f) );
		idleReward.Add(new MoodDataObj(Moods.Hygiene, 3.2f) );
		
		bathReward = new MoodDataObj(Moods.Hygiene, 0.1f);
		floatingToysReward = new MoodDataObj(Moods.Happiness, 1f);
		shampooReward = new MoodDataObj(Moods.Hygiene, 0.05f);

		bathHeatReaward = new MoodDataObj(Moods.Happiness, -0.5f);
		bathBubblesReward = new MoodDataObj(Moods.Happiness, 0.5f);

		divingBoardReward = new List<MoodDataObj>();
		divingBoardReward.Add(new MoodDataObj(Moods.Happiness, -0.5f));
		divingBoardReward.Add(new MoodDataObj(Moods.Hunger, -1f));
	}
}
