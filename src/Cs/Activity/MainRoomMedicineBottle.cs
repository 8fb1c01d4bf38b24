/*
 * Drives the medicine bottle through a chain of states. From the dock it moves to its position,
 * tilts when ready, and a tap rotates it to pour. While pouring, Update pins the bottle's position
 * and scrubs a pour animation forward at a rate set by its tilt. At the end it raises
 * OnPourMedicineFinished, rotates back and flies to the dock. Each state-changing method returns
 * early unless the state is the one it expects, and Reset forces everything back to the dock
 * state.
 */
using UnityEngine;


public class MainRoomMedicineBottle : MonoBehaviour
{
	[SerializeField]
	private Transform bottlePosition;
	[SerializeField]
	private Transform bottlePouringPosition;
	[SerializeField]
	private UnityInputDetectorBehaviour inputDetector;
	[SerializeField]
	private Animation medicineAnimation;	
	[SerializeField]
	private tk2dAnimatedSprite medicinePouringEffect;

	public delegate void MedicineBottleEventHandler();

	public event MedicineBottleEventHandler OnBottleDragged;
	public event MedicineBottleEventHandler OnBottleReleased;
	public event MedicineBottleEventHandler OnBottleReady;
	public event MedicineBottleEventHandler OnPourMedicineFinished;

	private DockItem dockItem;
	private Drag drag;
	private KeepInSquareAreaNoFixedUpdate keepManager;
	private bool isPouringMedicine;
	private bool isPourMedicineEnd;
	/// <summary>
	/// Pour progress from 0 to 1, used as the pour animation's normalized time.
	/// </summary>
	private float curAnimationPercentage;
	/// <summary>
	/// The pouring position, captured when rotation starts; Update re-applies it every frame while
	/// pouring.
	/// </summary>
	private Vector3 prePosition;

	/// <summary>
	/// Order of states: InDock, then MoveToPouringPos (MoveIn), WaitForTapping (OnReady),
	/// RotateToPouring (StartRotateDrag), Pouring (OnPourEnd) and PouringFinihed (Update), then
	/// back to InDock (OnMoveOut or Reset).
	/// </summary>
	private MedicineBottleState state;


	public MedicineBottleState State {
		get {
			return state;
		}
	}



	private void Awake() {
		medicinePouringEffect.gameObject.SetActive( false );
	}


	void Start () 
	{		
		dockItem = GetComponent<DockItem>();
		dockItem.OnItemStartDrag += OnStartDrag;
		dockItem.OnItemReleased += OnReleased;
		drag = GetComponent<Drag>();
		keepManager = GetComponent<KeepInSquareAreaNoFixedUpdate>();
		state = MedicineBottleState.InDock;
	}

	

	private void Update() {
		if( isPouringMedicine ) {
			dockItem.transform.position = prePosition;
			// For example, at the -110 tilt the euler z reads 250. The angle is then (390 - 250) *
			// 0.25 = 35, so progress grows by 0.06 * 35 = 2.1 per second and fills in about half a
			// second.
			float angle = ( 390 - transform.rotation.eulerAngles.z ) * 0.25f;
			float percentage = 0.06f * Time.deltaTime * angle;

			curAnimationPercentage = Mathf.Clamp( curAnimationPercentage + percentage, 0, 1 );
			PlayAnimation( curAnimationPercentage );

			RoomActivityController.GetController().GetSoundManager().Play( "medicine" );

			// The flag makes the finish event fire only once per pour; Reset clears it.
			if( !isPourMedicineEnd && curAnimationPercentage > 0.99 ) {
				OnMedicineBottleEvent( OnPourMedicineFinished );
				isPourMedicineEnd = true;
				state = MedicineBottleState.PouringFinihed;
				MoveOut();
				medicinePouringEffect.gameObject.SetActive( false );
			}
		}
	}


	private void OnStartDrag() {
		// Unsubscribes so that only the first drag raises OnBottleDragged; Reset subscribes it
		// again.
		dockItem.OnItemStartDrag -= OnStartDrag;
		dockItem.ToggleCollider( false );
		OnMedicineBottleEvent( OnBottleDragged );
		if( keepManager != null ) {
			keepManager.enabled = true;
		}
	}
	


	private void OnReleased() {
		if( keepManager != null ) {
			keepManager.enabled = false;
		}
		drag.enabled = false;
		OnMedicineBottleEvent( OnBottleReleased );
		dockItem.OnItemReleased -= OnReleased;
		// After release the bottle stops following the finger and waits for a tap to start
		// pouring.
		inputDetector.OnTouch += StartRotateDrag;
	}



	public void MoveIn() {
		if (state != MedicineBottleState.InDock) {
			return;
		} else {
			state = MedicineBottleState.MoveToPouringPos;
		}
		LeanTween.move ( gameObject, bottlePosition.position, 1 );
	}



	public void Reset() {
		// Running tweens are cancelled first so that a half-finished move or tilt cannot overwrite
		// the reset pose.
		LeanTween.cancel( gameObject );

		ResetRotation();

		drag.enabled = true;

		dockItem.OnItemStartDrag += OnStartDrag;		
		dockItem.OnItemReleased += OnReleased;
		inputDetector.OnTouch -= StartRotateDrag;
		isPourMedicineEnd = false;
		isPouringMedicine = false;
		curAnimationPercentage = 0;
		PlayAnimation( curAnimationPercentage );
		dockItem.OnItemBack -= Reset;
		medicinePouringEffect.gameObject.SetActive( false );
		state = MedicineBottleState.InDock;
	}



	private void ResetRotation() {
		Vector3 angle = transform.rotation.eulerAngles;
		angle.z = 0;
		transform.rotation = Quaternion.Euler( angle );
	}

	public void GoBack() {
		dockItem.Reset();
	}



	public void FlyBack() {		
		dockItem.FlyBackToDock();
		// Reset runs when the dock item arrives back, and Reset removes this handler itself.
		dockItem.OnItemBack += Reset;
	}



	public void OnReady() {
		if (state != MedicineBottleState.MoveToPouringPos) {
			return;
		} else {
			state = MedicineBottleState.WaitForTapping;
		}
		dockItem.ToggleCollider( true );
		LeanTweenParams tween = new LeanTweenParams();
		tween.easeType = LeanTweenType.easeOutSine;
		LeanTween.rotateZ( gameObject, -30, 0.5f, tween.ToHash() );		
	}



	public void MoveOut() {
		isPouringMedicine = false;
		LeanTweenParams tween = new LeanTweenParams();
		// OnMoveOut is called by name when the 0.3-second rotation back to upright ends.
		tween.onComplete = "OnMoveOut";
		tween.onCompleteTarget = gameObject;
		LeanTween.rotateZ(  gameObject, 0, 0.3f, tween.ToHash() );		
	}



	private void OnMoveOut() {
		state = MedicineBottleState.InDock;
		dockItem.FlyBackToDock();
	}



	private void StartRotateDrag( UnityInputDetectorTouch touch ) {
		if (state != MedicineBottleState.WaitForTapping) {
			return;
		} else {
			state = MedicineBottleState.RotateToPouring;
		}
		dockItem.ToggleCollider( false );

		inputDetector.OnTouch -= StartRotateDrag;
		LeanTweenParams tween = new LeanTweenParams();
		tween.onComplete = "OnPourEnd";
		tween.onCompleteTarget = gameObject;
		tween.easeType = LeanTweenType.easeOutSine;
		prePosition = bottlePouringPosition.position;
		float pourTime = 0.5f;
		// The rotation and the move both take 0.5 seconds, but only the rotation's completion
		// calls OnPourEnd, by name.
		LeanTween.rotateZ( dockItem.gameObject, -110, pourTime, tween.ToHash() );	
		LeanTween.move ( gameObject, bottlePouringPosition.position, pourTime );
	}



	private void OnPourEnd() {	
		if (state != MedicineBottleState.RotateToPouring) {
			return;
		} else {
			state = MedicineBottleState.Pouring;
		}
		isPouringMedicine = true;
		medicinePouringEffect.gameObject.SetActive( true );
		medicinePouringEffect.Play();
	}



	private void PlayAnimation( float percentage ) {
		if( !medicineAnimation.IsPlaying( "pourmedicine" ) ) {
			medicineAnimation.Play ("pourmedicine");
		}
		// Enabling the clip, sampling it and disabling it again poses the bottle at the given
		// percentage without letting the clip play on by itself.
		medicineAnimation[ "pourmedicine" ].enabled = true;
		medicineAnimation[ "pourmedicine" ].normalizedTime = percentage;
		medicineAnimation.Sample();
		medicineAnimation[ "pourmedicine" ].enabled = false;
	}



	private void OnMedicineBottleEvent( MedicineBottleEventHandler onEvent ) {
		if( onEvent != null ) {
			onEvent();
		}
	}
}
