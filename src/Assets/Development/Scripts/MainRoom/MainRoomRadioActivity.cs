/*
 * Runs the radio dance activity. Releasing the radio calls TryStart, which starts the activity
 * only if no other one is running. OnStart locks the dock, sends the radio to its spot and runs
 * the pet to petMoveTarget. On arrival the pet enters a dance state; a second later each touch on
 * the radio plays a random song and dance step, and the first touch also starts rewards and tap
 * particles. Cancelling calls OnExit, which stops the dance and returns the radio.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainRoomRadioActivity : RoomActivity
{
	

	[SerializeField]
	List<SongInfoData>  songList = new List<SongInfoData>();

	[SerializeField]
	UnityInputDetectorBehaviour inputDetector;
		
	[SerializeField]
	Camera activityCamera;
	
	[SerializeField]
	Transform petMoveTarget;
	
	[SerializeField]
	MainRoomRadio radio;


	[SerializeField]
	MainRoomRadioParticleController tapParticles;

	
	RandomList<SongInfoData> songInfoList;
	SceneCameraManager cameraManager;
	Pet pet;	
	Dock dock;
	
	int curDanceIndex;
	
	
	PetRadioDanceState curDanceState;
	
	bool isDancing;
	
	
	void Start ()
	{
		foreach (SongInfoData songInfo in songList)
		{
			songInfo.Reset();
		}
		songInfoList = new RandomList<SongInfoData>(songList);
		pet = RoomActivityController.GetController().GetPet();
		dock = RoomActivityController.GetController().GetDock();
		cameraManager = RoomActivityController.GetController().GetCameraManager();

		radio.OnRadioReleased += TryStart;


	}
	
	public override void TryStart()
	{
		if(!RoomActivityController.GetController().IsAnyActivityRunning())
		{
			base.TryStart();
		}
		else
		{
			radio.FlyBackToDock();
		}

	}

	/// <summary>
	/// Guards against repeated cancel requests; OnStart clears it for the next run.
	/// </summary>
	bool isCanceling = false;
	public override void TryCancel ()
	{
		if(!isCanceling)
		{
			base.TryCancel ();
			isCanceling = true;
			// Drops a pending PrepareForDance, so a cancel during the one-second wait never
			// subscribes touches afterwards.
			CancelInvoke();
			
			
		}

	}
	public override void OnRefuse ()
	{
		base.OnRefuse ();
		radio.FlyBackToDock();
	}
	
	
	void OnRadioTouchedInGame(UnityInputDetectorTouch touch)
	{
		RoomActivityController.GetController().GetSoundManager().PlayOneShot("radioontouch", 1.0f);
		PlayNextSong();
		if(!isDancing)
		{
			StartGiveConstantReward();
			tapParticles.Enable();
			isDancing = true;
			pet.ThinkingController.HandleOnActivityCompleted(RoomActivityType.Radio);
		}
	}

	void PlayNextSong()
	{
		SongInfoData songInfo = songInfoList.GetAny();
		radio.PlaySong(songInfo.songName);
		// curDanceState is set by PreparePet, which runs before PrepareForDance makes the first
		// call here.
		curDanceState.PlayDance(songInfo.GetNextAnimation());

	}
	
	public override void OnStart ()
	{
		base.OnStart ();
		isCanceling = false;
		dock.FlipButton();
		dock.SetLock(true);

		radio.MoveToPlace();
		StartPetAction();
	}

	protected override void OnCancel ()
	{
		OnExit ();

	}
	void StartPetAction()
	{
		PetNavRunToState toState = new PetNavRunToState();
		toState.SetWalkingDestination(petMoveTarget.position);
		toState.OnCompleted += PreparePet;
		
		pet.stateMachine.StartState(toState);		
	}
	
	void PreparePet()
	{
		curDanceState = new PetRadioDanceState();
		curDanceState.SetPetStandPosition(petMoveTarget);
		pet.stateMachine.StartState(curDanceState);
		
		Invoke("PrepareForDance", 1.0f);
	}

	void PrepareForDance()
	{

	
		inputDetector.OnTouchAndRelease += OnRadioTouchedInGame;
		// Calls the touch handler directly with no touch, so the first song starts without waiting
		// for a tap; the handler does not read its argument.
		OnRadioTouchedInGame(null);
	}

	void StartCamera()
	{

	
		
	}

	void OnExit()
	{		
		if(isDancing)
		{
			tapParticles.Disable();
			StopConstantReward();
			isDancing = false;
		}
		
		// With a dance running, completion waits for the dance state's OnCompleted, which unlocks
		// the dock through OnComplete; without one, the dock is restored here.
		if(curDanceState != null)
		{
			curDanceState.ExitDance();
			curDanceState.OnCompleted += OnComplete;
		}		
		else
		{
			base.OnCancel ();
			
			
			dock.FlipButton();
			dock.SetLock(false);

		}
		
		radio.Stop();
		radio.GoBackToDock();
		inputDetector.OnTouchAndRelease -= OnRadioTouchedInGame;

		
			
	}

	protected override void OnComplete ()
	{
		curDanceState = null;
		dock.FlipButton();
		dock.SetLock(false);
		base.OnComplete ();
	}
	
	IEnumerator UpdateCameraPosition()
	{
		
		Camera curCamera = cameraManager.GetCamera();
		
		 
		float offsetY=curCamera.transform.position.y - pet.GetAttachPointPosition(PetAttachPointType.Head).y;
		
		while(true)
		{
			Vector3 curPetPos = pet.GetAttachPointPosition(PetAttachPointType.Head);
			
			Vector3 newCameraPos = new Vector3(curPetPos.x, curPetPos.y+offsetY, curCamera.transform.position.z);		
			
			curCamera.transform.position = Vector3.Lerp(curCamera.transform.position, newCameraPos, Time.deltaTime);
			yield return 1;
		}
		
	}

	protected override void StartGiveConstantReward()
	{
		RewardManager.GetRewardManager().StartGiveConstantReward(GetActivityData().GetRewards());
	}

	protected override void StopConstantReward()
	{
		RewardManager.GetRewardManager().StopAllRewards();
	}

}
