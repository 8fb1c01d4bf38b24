using UnityEngine;
using System.Collections.Generic;

public class RewardData
{
	public MoodDataObj data;
	public bool isRuning;
	
	public RewardData(Moods name, float value, bool autoStart=true)
	{
		data = new MoodDataObj();
		data.name = name;
		data.value = value;
		isRuning = autoStart;
	}
}

public class RewardManager : MonoBehaviour {	

	protected static RewardManager rewardManager=null;		

	public static RewardManager GetRewardManger()
	{		
		return rewardManager;
	}
	
	private PetMoodManager moodManager;
	private bool isGiveingContinuesReward;
	private List<RewardData> taskList = new List<RewardData>();	
	
	protected virtual void Awake()
	{
		PrepareManager ();
		
		moodManager = GetComponent<PetMoodManager>();
		
		isGiveingContinuesReward = false;
	}	
	
	void Update(){
		
		foreach(RewardData rData in taskList){
			if(rData.isRuning){
				moodManager.AddMoodValue(new MoodDataObj(rData.data.name, rData.data.value * Time.deltaTime));
			}
		}
	}
	
	protected virtual void PrepareManager()
	{
		if (rewardManager != null) {
			Destroy (this);
			return;
		} else {
			rewardManager = this;
		} 		
	}
	
	void OnDestroy(){
		StopAllRewards();
		Destroy (this);
	}
	
	public void GiveReward(MoodDataObj rewardData){
		
		moodManager.AddMoodValue( rewardData );				
	}

	public void GiveReward(List<MoodDataObj> rewardDataList) 
	{
		foreach(var rewardData in rewardDataList) {
			GiveReward(rewardData);
		}
	}
		  
	//reward constant mood gain, based on rate per second
	//for medicene and other continue rewarding actually, start should be on medicine acitvity started
	//stop, when acitvity end
	public void StartGiveConstantReward(MoodDataObj rewardPerMinute){
		if (TaskAlreadyAdded(rewardPerMinute.name)) {
			return;
		}
		var rewardPerSecond = rewardPerMinute.value/60;
		RewardData data = new RewardData(rewardPerMinute.name, rewardPerSecond);
		taskList.Add(data);
	}

	public void StartGiveConstantReward(List<MoodDataObj> rewardDataList) 
	{
		foreach(var rewardData in rewardDataList) {
			StartGiveConstantReward(rewardData);
		}
	}


	public void StopReward(Moods moodName)	{		
		for(int i=taskList.Count-1;i>=0;i--){			
			RewardData data = taskList[i];
			if( data.data.name == moodName ){			
				data.isRuning = false;
				taskList.Remove(data);
			}
		}
	}
	
	public void PauseReward(Moods moodName){		
		foreach( RewardData data in taskList ){			
			if( data.data.name == moodName ){				
				data.isRuning = false;
			}
		}
	}
	
	public void ResumeReward(Moods moodName){		
		foreach( RewardData data in taskList ){				
			if( data.data.name == moodName ){					
				data.isRuning = true;
			}						
		}
	}
	
	public void StopAllRewards(){
		foreach(RewardData rData in taskList){
			rData.isRuning= false;
		}
		taskList.Clear();
	}
	
	public void PauseAllRewards(){
		foreach(RewardData rData in taskList){
			rData.isRuning = false;
		}
	}
	
	public void ResumeAllReawards(){
		foreach(RewardData rData in taskList){
			rData.isRuning = true;
		}
	}

	private bool TaskAlreadyAdded(Moods moodName)
	{
		foreach(RewardData rData in taskList){
			if(rData.data.name == moodName){
				return true;
			}
		}
		return false;
	}
}
