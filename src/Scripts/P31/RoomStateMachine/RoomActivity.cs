/*
 * Base class for a room activity. Starting goes through the room controller, which decides whether
 * OnStart runs. OnStart, OnComplete and OnCancel set the running flag and raise the matching
 * event, which the controller listens to. Subclasses override the virtual hooks and use the reward
 * helpers with the rewards listed in the activity data.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class RoomActivity : MonoBehaviour {
	
	public delegate void RoomActivityHandler(RoomActivity activity);
	
	public event RoomActivityHandler OnActivityStarted;
	public event RoomActivityHandler OnActivityRefused;
	public event RoomActivityHandler OnActivityCompleted;
	public event RoomActivityHandler OnActivityCanceled;
	
	[SerializeField] private RoomActivityData activityData;
	private bool isRunning = false;


	public virtual void Start(){

	}
	
	public virtual void Update(){
		
	}
	
	public virtual void TryStart(){

		RoomActivityController.GetController().StartActivity(this);
	}

	public virtual void OnStart(){
		SetIsRunning(true);		
		CreateActivityEvent(OnActivityStarted);
	}

	/// <summary>
	/// Raises the refused event without changing the running flag.
	/// </summary>
	public virtual void OnRefuse(){
		CreateActivityEvent(OnActivityRefused);
	}

	protected virtual void OnComplete(){
		SetIsRunning(false);
		CreateActivityEvent(OnActivityCompleted);
	}

	public virtual void TryCancel(){

		OnCancel();
	}

	protected virtual void OnCancel(){

		SetIsRunning(false);
		CreateActivityEvent(OnActivityCanceled);
	}

	protected void CreateActivityEvent(RoomActivityHandler activityHandler){
		if (activityHandler != null){
			activityHandler(this);
		}
	}


	protected void SetIsRunning(bool isRunning){
		this.isRunning = isRunning;
	}

	public bool IsRunning(){
		return isRunning;
	}

	public RoomActivityData GetActivityData(){
		return activityData;
	}



	/// <summary>
	/// Returns false as soon as the pet is in any mood state listed as refused; a null list accepts
	/// every state.
	/// </summary>
	public virtual bool AssertMeetsRequirements(){
		bool result = true;


		List<MoodStateType> refusedStates = activityData.GetRefusedMoodStates();
		PetMoodManager manager = RoomActivityController.GetController().GetPet().MoodManager;
		if (refusedStates != null){
			foreach (MoodStateType type in refusedStates){
				if (manager.IsInState(type)){
					result = false;
					break;
				}
			}
		}


		return result;
	}


	protected virtual void GiveOneTimeReward() { 
		RewardManager.GetRewardManager().GiveReward(GetActivityData().GetRewards()); 
	}

	protected virtual void StartGiveConstantReward() { 
		RewardManager.GetRewardManager().StartGiveConstantReward(GetActivityData().GetRewards()); 

	}

	/// <summary>
	/// Stops every reward in the global reward manager, not only the ones this activity started.
	/// </summary>
	protected virtual void StopConstantReward() {
		RewardManager.GetRewardManager().StopAllRewards();
	}






}
