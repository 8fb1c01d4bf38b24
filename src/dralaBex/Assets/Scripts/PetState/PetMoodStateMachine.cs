/*
 * Drives a pet's mood state from one mood value and, in the same file, runs a swinging bed whose
 * animation speed follows taps and drags. The state machine collects PetMoodBaseState components
 * during Initial. Each frame it clamps moodData.value to the total range and, when the current
 * state's range no longer holds the value, switches to a state whose range does and raises
 * OnStateChanged. The bed keeps the animator float SwipeSpeed between 0 and 1: taps raise it with
 * damping, drags raise it by finger travel, and released input lets it sink. The float sets
 * animator.speed and raises shake events around 0.9.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PetMoodStateMachine : MonoBehaviour  
{
	public delegate void PetMoodStateMachineHandler (PetMoodStateMachine stateMachine);
	public event PetMoodStateMachineHandler OnStateChanged;
	
	public MoodDataObj moodData;
	
    public NewMoodRange totalMoodRange { get; private set; }
	
	private Pet pet;
	/// <summary>
	/// Filled once by InitialStates; array order matters because GetNextState keeps the last
	/// matching state.
	/// </summary>
	private PetMoodBaseState[] states;
	
	private PetMoodBaseState previousState;
	private PetMoodBaseState currentState;
	private PetMoodBaseState nextState;
	
	/// <summary>
	/// Kept so that a state entered through GoToState starts paused or unpaused to match the last
	/// PauseActions or UnpauseActions call.
	/// </summary>
	private bool stateActionPaused;
	
	/// <summary>
	/// Initial must have run and set currentState before the first frame, because the current state
	/// is called directly here.
	/// </summary>
	public void Update ()
	{
		currentState.OnUpdate();
		OnUpdate();
	}
	
	public void LateUpdate()
	{
		currentState.OnLateUpdate();
	}
	
	public void Initial (Pet pet)
	{
		this.pet = pet; 
		InitialStates();
	}
	
	public PetMoodBaseState GetCurrentState()
	{
		return currentState;
	}
	
    private void InitialStates()
    {
        // Includes components on this GameObject itself as well as on its descendants.
        states = gameObject.GetComponentsInChildren<PetMoodBaseState>();
        
        foreach (PetMoodBaseState state in states)
        {
            state.SetupReference(pet);
        }
        
        // Ranges are built before validation because ValidateMoodData checks moodData against
        // totalMoodRange, and both come before OnStart, which picks a state from the stored value.
        InitialMoodRange();
        ValidateMoodData();
        OnStart();
    }
	
    public void OnStart()
    {
        // At startup currentState is null, so if no state's range holds the value, GetNextState
        // returns null and the error below ends setup.
        currentState = GetNextState();
		if (currentState == null)
		{
			Debug.LogError("MOOD STATE MACHINE ERROR: HAVE NO STATE");
			return;
		}
        currentState.OnEnter();            
    }

    private void InitialMoodRange()
    {
        totalMoodRange = new NewMoodRange();
        foreach (PetMoodBaseState state in states)
        {
			totalMoodRange.Min = state.moodRange.Min;
			totalMoodRange.Max = state.moodRange.Max;
        }
    }
	
	private void ValidateMoodData()
	{
		moodData.ValidateRange(totalMoodRange);
	}
	
	public void OnUpdate ()
	{
		// Clamping comes first, so with a total range of 0..100 a value of 120 becomes 100 before
		// any state range is tested.
		moodData.value = Mathf.Clamp(moodData.value, totalMoodRange.Min, totalMoodRange.Max);
		
		if (!currentState.moodRange.InRange(moodData.value))
		{
			// If no state holds the value, GetNextState hands back the current state and GoToState
			// exits and re-enters it.
			GoToState(GetNextState());
		}
	}
	
	/// <summary>
	/// Checks every state and keeps the last whose range holds the value, so with overlapping
	/// ranges the later array entry wins; with no match the current state is returned.
	/// </summary>
	private PetMoodBaseState GetNextState()
	{
		PetMoodBaseState returnState = currentState;
		foreach (PetMoodBaseState state in states)
		{
			if (state.moodRange.InRange(moodData.value))
			{
				returnState = state;
			}
		}
        
		return returnState;
	}

   private void GoToState (PetMoodBaseState inState)
   {
		if (inState == null) {
			Debug.LogError("FSM ERROR: Null reference is not allowed");
			return;
		}
		
		// The old state exits before the new one is assigned, the pause flag is applied before
		// OnEnter so the new state begins in the right mode, and listeners hear of the change only
		// after entry.
		nextState = inState;
		previousState = currentState; 
		previousState.OnExit();  
		currentState = nextState; 		
		if (stateActionPaused)
		{
			currentState.PauseAction();
		}
		else
		{
			currentState.UnpauseAction();			
		}
		currentState.OnEnter(); 		
		nextState = null;

        if (OnStateChanged != null)
        {
            OnStateChanged(this);
        }
	}
	
	public void OnStop ()
	{
		currentState.OnExit();
	}
	
	public void PauseActions ()
	{
		// The flag outlives the current state, so states entered later are paused too until
		// UnpauseActions runs.
		stateActionPaused = true;
		currentState.PauseAction();
	}
	
	public void UnpauseActions ()
	{
		stateActionPaused = false;
		currentState.UnpauseAction();
	}
}

[System.Serializable]
public class PetRandomAnimationData
{
	public PetRandomAnimationData name;
	public MoodDataObj minValue;
	public MoodDataObj maxValue;
}

public class MainRoomBed : MonoBehaviour {
	
	/// <summary>
	/// Decay per second while shouldDecreaseSpeed is set; it is scaled by Time.deltaTime, so a bed
	/// at full speed takes ten seconds to reach 0.
	/// </summary>
	private const float decreaseSpeed = -0.1f;
	private const float tapIncreaseSpeed = 0.3f;
	private const float dragDeltaSpeed = 0.1f;

	public delegate void MainRoomBedEventHandler();
	
	public event MainRoomBedEventHandler OnBedStartGentleShake;
	public event MainRoomBedEventHandler OnBedStartHeavyShake;
	public event MainRoomBedEventHandler OnBedIdle;
	
	[SerializeField]
	private Animator animator;
	[SerializeField]
	private Pet pet;
	[SerializeField]
	private UnityInputDetectorBehaviour inputDetector;
	
	[SerializeField]
	private float minSwipeSpeed;
	[SerializeField]
	private float maxGentleSpeed;

	
	public Transform petFollowTarget;
	public Transform petAttachParent;
	
	/// <summary>
	/// Records which shake event was raised last, so each crossing of 0.9 raises one event rather
	/// than one per frame.
	/// </summary>
	private bool isInHeavyShaking;
	/// <summary>
	/// Set while Update eases SwipeSpeed toward targetSpeed; decay waits until it clears.
	/// </summary>
	private bool inTransition;
	private bool shouldDecreaseSpeed;
	private float targetSpeed;
	private float dampTime = 0.2f;
	
	private void Start ()
	{
	}
	
	private void OnDestroy ()
	{
		DisableBed();
	}
	
	public void OnPetStartToClimb ()
	{
		animator.CrossFade("ClimbToBed", 0.3f);
	}
	
	public void OnPetGoOffBed ()
	{
		animator.Play("ClimbOff", -1, 0.0f);
		
	}
	
	public void OnClimbToBedEnd()
	{
        // An energetic pet plays a hesitation clip before sleeping; every other mood goes straight
        // to sleep.
        if (pet.MoodManager.IsInState(MoodStateType.Happiness_Energetic))
        {
            animator.CrossFade("HesitateToSleep", 0.3f);
        }
        else
        {
            animator.CrossFade("ToSleep", 0.3f);
        }
	}
	
	private void OnClimbToBedStart ()
	{
		RoomActivityController.GetController().GetSoundManager().PlayOneShot("climbonbed", 1.0f);
	}
	
	public void PutPetIn ()
	{
		if (pet.transform.parent != petAttachParent)
		{
			pet.transform.parent = petAttachParent;
		}
	}
	
	public void PutPetOut ()
	{
		pet.transform.parent = null;
	}

	private void OnEvent(MainRoomBedEventHandler eventHandler)
	{
		if (eventHandler != null)
		{
			eventHandler();
		}
	}
	
	public void EnableBed ()
	{
		UnityInputDetectorBehaviour.OnTouchAnywhere += OnTouchAnyWhere;
		inputDetector.OnTouchAndRelease += OnPressed;
		SetSpeed(0.0f);
		isInHeavyShaking = false;
		
		
	}
	
	public void DisableBed ()
	{
		UnityInputDetectorBehaviour.OnTouchAnywhere -= OnTouchAnyWhere;
		inputDetector.OnTouchAndRelease -= OnPressed;
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnTouchReleaseAnywhere;
		StopCoroutine("CheckFingerMove");
		shouldDecreaseSpeed = false;
		// Eases SwipeSpeed to zero with a slow one-second damping instead of stopping the swing at
		// once.
		StopBed();
	}
	
	private void OnPressed (UnityInputDetectorTouch touch)
	{
		dampTime = 0.3f;
		IncreaseSpeedGradually(tapIncreaseSpeed);
		// Once the eased boost ends, Update moves on to the slow decay.
		shouldDecreaseSpeed = true;
	}
	
	private void OnTouchAnyWhere (UnityInputDetectorTouch touch)
	{
		shouldDecreaseSpeed = false;
		StartCoroutine("CheckFingerMove");
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += OnTouchReleaseAnywhere;
	}
	
	/// <summary>
	/// Runs until stopped: samples the pointer, waits one frame, samples again and compares both in
	/// viewport space, so travel is measured relative to screen size.
	/// </summary>
	private IEnumerator CheckFingerMove ()
	{
		while (true)
		{
			Vector3 touchPos = Vector3.zero;
			// In the editor the mouse stands in for touch; on a device with no touch the position
			// stays at the screen origin.
			if (Application.isEditor)
			{
				touchPos = Input.mousePosition;
			}
			else if (Input.touchCount > 0)
			{
				touchPos = Input.GetTouch(0).position;	
			}
			
			Vector3 lastPosition = Camera.main.ScreenToViewportPoint(touchPos);
			yield return null;
			
			if (Application.isEditor)
			{
				touchPos = Input.mousePosition;
			}
			else if (Input.touchCount > 0)
			{
				touchPos = Input.GetTouch(0).position;	
			}
			Vector3 currentPosition = Camera.main.ScreenToViewportPoint(touchPos);
			
			float deltaPosition = Vector3.Distance(currentPosition, lastPosition);
			
			// Travel of 0.01 viewport units or less per frame is ignored; a drag of 0.05 per frame
			// adds 0.005 to SwipeSpeed.
			if (deltaPosition > 0.01f)
			{
				IncreaseSpeed(deltaPosition* dragDeltaSpeed);
			}
		}
	}
	
	private void OnTouchReleaseAnywhere (UnityInputDetectorTouch touch)
	{
		StopCoroutine("CheckFingerMove");
        shouldDecreaseSpeed = true;
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnTouchReleaseAnywhere;
	}
	
	private void IncreaseSpeed (float deltaSpeed)
	{
		float speed = animator.GetFloat("SwipeSpeed");
		
		targetSpeed = Mathf.Clamp(speed + deltaSpeed, 0.0f, 1.0f);
		SetSpeed(targetSpeed);
		UpdateAnimatorSpeed();
	}
	
	/// <summary>
	/// Only stores the target; Update eases toward it over the following frames.
	/// </summary>
	private void IncreaseSpeedGradually (float deltaSpeed)
	{
		float speed = animator.GetFloat("SwipeSpeed");
		
		targetSpeed = Mathf.Clamp(speed + deltaSpeed, 0.0f, 1.0f);
		inTransition = true;
	}
	
	private void Update ()
	{	
        if (inTransition)
        {
            // Easing ends once SwipeSpeed is within one frame's deltaTime of the target, e.g.
            // 0.016 at 60 fps, because damped SetFloat approaches the target gradually.
            if (Mathf.Abs(animator.GetFloat("SwipeSpeed") - targetSpeed) > Time.deltaTime)
            {
                animator.SetFloat("SwipeSpeed", targetSpeed, dampTime, Time.deltaTime);
                UpdateAnimatorSpeed();
            }
            else
            {
                inTransition = false;
            }
        }
        else if (shouldDecreaseSpeed)
        {
            DecreaseSpeed();
        }
	}

	private void DecreaseSpeed ()
	{
		float speed = animator.GetFloat("SwipeSpeed");
		
		targetSpeed = Mathf.Clamp(speed + decreaseSpeed * Time.deltaTime, 0.0f, 1.0f);
		SetSpeed(targetSpeed);
		UpdateAnimatorSpeed();
	}

    private void SetSpeed(float speed)
    {
        speed = Mathf.Clamp(speed, 0f, 1f);
        animator.SetFloat("SwipeSpeed", speed);
    }

    private void CheckShakeState(float speed)
    {
        // A speed of exactly 0.9 raises neither event.
        if (isInHeavyShaking && speed < 0.9f)
        {
            OnEvent(OnBedStartGentleShake);
            isInHeavyShaking = false;
        }
        else if (!isInHeavyShaking && speed > 0.9f)
        {
            OnEvent(OnBedStartHeavyShake);
            isInHeavyShaking = true;
        }
    }

	private void UpdateAnimatorSpeed()
	{
		CheckShakeState(animator.GetFloat("SwipeSpeed"));
        // SwipeSpeed below 0.5 plays at normal speed; from 0.5 to 1 it maps linearly to 1x to 2x,
        // e.g. 0.75 gives (0.75 - 0.5) * 2 = 0.5 and Lerp(1, 2, 0.5) = 1.5.
        float speed = Mathf.Clamp(animator.GetFloat("SwipeSpeed"), 0.5f, 1f);

        //normalize speed
        speed = (speed - 0.5f) * 2.0f;

        float curveSpeed = Mathf.Lerp(1f, 2f, speed);
        animator.speed = curveSpeed;
	}

    private void StopBed()
    {
        dampTime = 1.0f;
        IncreaseSpeedGradually(-1.0f);
    }

    private void OnBedUp()
    {
        // No sound plays at a target of 0.1 or less; above that the volume equals targetSpeed,
        // here and in OnBedDown.
        if (targetSpeed > 0.1f)
        {
			RoomActivityController.GetController().GetSoundManager().PlayOneShot("swingbedup", targetSpeed);
        }
    }

    private void OnBedDown()
    {
        if (targetSpeed > 0.1f)
        {
			RoomActivityController.GetController().GetSoundManager().PlayOneShot("swingbeddown", targetSpeed);
        }
    }
}
