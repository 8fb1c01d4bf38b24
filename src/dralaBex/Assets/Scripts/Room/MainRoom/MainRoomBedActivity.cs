/*
 * Runs the bed activity: tapping the bed starts it when no other activity is running, the pet
 * walks to a marked spot, climbs in and sleeps while the camera, curtains and dock change. Once
 * the pet is on the bed, rewards start and the star toy can be dragged in, which the pet hugs and
 * later kicks out. Cancelling wakes the pet and waits for that state to finish before restoring
 * the room.
 */
using UnityEngine;

public class MainRoomBedActivity : RoomActivity
{
	[SerializeField]
	private UnityInputDetectorBehaviour gotoBedInputDetector;
	[SerializeField]
	private Transform gotoBedPosition;
	[SerializeField]
	private MainRoomBed bed;
    [SerializeField]
    private MainRoomPetSnot petSnot;
	[SerializeField]
	private Camera bedCamera;
	[SerializeField]
	private MoodDataObj oneTimeReward;
	[SerializeField]
	private MainRoomToyStar toy;
	[SerializeField]
	private MainRoomCurtainController curtainController;
	[SerializeField]
	private TotoEyeCover eyeCover;
		
	private Pet pet;
	private SceneCameraManager cameraManager;
	private SoundManager soundManager;
	private Dock dock;
	private PetOnBedState onBedState;
	/// <summary>
	/// A cancel that arrives while enableCancel is false is stored in tryCancel and carried out
	/// when the pet lands on the bed or the toy lock ends.
	/// </summary>
	private bool enableCancel;
	private bool tryCancel;
	
	[SerializeField]
	private Vector3 maxEyeCoverSize = new Vector3(1.07f, 1, 1);
	
	private void Start ()
	{
		pet = RoomActivityController.GetController().GetPet();
		cameraManager = RoomActivityController.GetController().GetCameraManager();
		soundManager = RoomActivityController.GetController().GetSoundManager();
		dock = RoomActivityController.GetController().GetDock();
		gotoBedInputDetector.OnTouchAndRelease += OnBedTouched;
		toy.OnToyInBed += OnToyInBed;
	}
	
	private void OnBedTouched (UnityInputDetectorTouch touch)
	{
		// Unsubscribes before starting so repeated taps cannot start the activity twice; OnRefuse
		// and OnCancel subscribe again.
		if (!RoomActivityController.GetController().IsAnyActivityRunning())
		{
			gotoBedInputDetector.OnTouchAndRelease -= OnBedTouched;
			TryStart();
		}
	}
	
	public override void OnStart ()
	{
		base.OnStart ();
		
		dock.CloseDock();
		dock.FlipButton();
		dock.SetLock(true);
		
		enableCancel = true;
		tryCancel = false;
		
		curtainController.MoveCurtainsTogether(true);
		
		StartGoToBed();
	}
	
	public override void OnRefuse ()
	{
		base.OnRefuse ();
		gotoBedInputDetector.OnTouchAndRelease += OnBedTouched;
	}
	
	public override void TryCancel ()
	{
		if (enableCancel)
		{
			toy.DisableDrag();
			GoOffBed();
			bed.DisableBed();
			enableCancel = false;
		}
		else
		{
			tryCancel = true;
		}
	}
	
	protected override void OnCancel ()
	{
		onBedState = null;
		ResetCamera();
		dock.SetLock(false);
		dock.FlipButton();
		gotoBedInputDetector.OnTouchAndRelease += OnBedTouched;
		
		curtainController.MoveCurtainsTogether(false);
		base.OnCancel ();
	}
	
	public override void Update ()
	{
		// BodySize is read on a 0..100 scale, e.g. 50 widens the cover to x = 1.035.
		eyeCover.transform.localScale = Vector3.Lerp(Vector3.one, maxEyeCoverSize, pet.blendShapeManager.BodySize / 100f);
	}
	
	private void StartGoToBed ()
	{
		PetWalkToBedState goToBedState = new PetWalkToBedState();
		goToBedState.SetWalkingDestination(gotoBedPosition.position);
		goToBedState.SetForwardDirection(gotoBedPosition);
		goToBedState.OnCompleted += ClimbToBed;

		pet.stateMachine.StartState(goToBedState);
	}
	
	private void ClimbToBed ()
	{
		onBedState = new PetOnBedState();
		onBedState.SetBed(bed);
        onBedState.SetSnot(petSnot);
		onBedState.SetForwardDirection(gotoBedPosition);
		onBedState.OnPetOnBed += OnPetOnBed;
       	onBedState.OnPetWakeUp += OnPetWakeUp;
		onBedState.OnShowCoverEvent += OnShowTotoCover;
	
		pet.stateMachine.StartState(onBedState);
		
		cameraManager.MoveTo(bedCamera);
		
		// Cancelling stays locked while the pet climbs in.
		enableCancel = false;
	}
	
	private void OnPetWakeUp ()
	{
		eyeCover.Disappear();
		soundManager.PlayOneShot("climbonbed", 1.0f);
	}
	
	private void OnPetOnBed ()
	{
		if (tryCancel)
		{
			GoOffBed();
			return;
		}
		
		enableCancel = true;
		toy.EnableDrag();
		
		GiveOneTimeReward();
		StartGiveConstantReward();
		pet.ThinkingController.HandleOnActivityCompleted(RoomActivityType.Bed);
	}
	
	private void OnShowTotoCover ()
	{
		eyeCover.Appear();
	}
	
	private void OnToyInBed ()
	{
		onBedState.OnToyIn();
		onBedState.OnPetKickToy += OnPetKickToy;
		// Locks cancelling for 1.2 seconds; EnableCancel then carries out any cancel requested
		// meanwhile.
		enableCancel = false;
		Invoke("EnableCancel", 1.2f);
	}
	
	private void EnableCancel ()
	{
		enableCancel = true;
		if (tryCancel)
		{
			GoOffBed();
			enableCancel = false;
		}
	}

	private void OnPetKickToy ()
	{
		toy.KickOffBed();
	}
	
	protected override void GiveOneTimeReward ()
	{
		PetMoodManager moodManager = pet.MoodManager;
		
		// The one-time reward is given only when the pet is sick or tired.
		if (moodManager.IsInState(MoodStateType.Happiness_Sick) || moodManager.IsInState(MoodStateType.Happiness_Tired))
		{
			RewardManager.GetRewardManager().GiveReward(oneTimeReward);
		}
	}
	
	private void GoOffBed ()
	{
		// With the pet on the bed, cancellation finishes only after the wake-up state completes;
		// before climbing it finishes at once.
		if (onBedState != null)
		{
			StopConstantReward();
			onBedState.WakeUp();
			onBedState.OnCompleted += OnCancel;
		}
		else 	
		{
			OnCancel();
		}
	}
	
	private void ResetCamera ()
	{
		cameraManager.Reset();
	}
}
