/*
 * Inspector-set data for one activity: the pet mood states that make it refuse to start, and the
 * mood rewards it gives.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomActivityData : MonoBehaviour {

	[SerializeField] private List<MoodStateType> refusedMoodStates = new List<MoodStateType>();
	[SerializeField] private List<MoodDataObj> rewards = new List<MoodDataObj>();



	public List<MoodStateType> GetRefusedMoodStates() { return refusedMoodStates; }
	public List<MoodDataObj> GetRewards() { return rewards; }








}
