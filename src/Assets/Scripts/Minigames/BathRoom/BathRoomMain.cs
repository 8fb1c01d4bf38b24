/*
 * Coordinates the bath room scene through a single shared instance. It initializes the pet and
 * managers, wires the touch, dock, diving-board, shampoo and nav-area events, and sends each one
 * to a mini-game chosen from the pet's current state. SwitchToMiniGame is the switch point,
 * calling Exit on the current mini-game before Enter on the next, and curMiniGame is also read by
 * the dock and washing checks. Most touch handlers act only in the water states PlayingWithToys,
 * SwimAround, StayingInWarmWater and FloatingAround. The opening sequence runs after the pet
 * loader's out animation, or after 0.5 s when nothing is loading.
 */
using UnityEngine;

public class BathRoomMain : MonoBehaviour {
	
	private static BathRoomMain instance = null;

	/// <summary>
	/// Relays UnityInputDetectorBehaviour's static release-anywhere event to the handlers added
	/// through the two methods below.
	/// </summary>
	private event UnityInputDetectorBehaviour.TouchHandler onReleaseAnywhereHandler;

	private BathRoomMiniGame curMiniGame;
	/// <summary>
	/// Starts as PlayingWithToys; within this class it is only changed, to Shower, in
	/// OnReleaseShampooBottle.
	/// </summary>
	private StateEnum targetStateWhileGoBackToWashingPos = StateEnum.PlayingWithToys;

	private Vector3 totoOriginalPosition;
	private Quaternion totoOriginalRotation;
	[SerializeField]
	private Transform totoOringinalTransform;


	public Pet pet;
	public SceneCameraManager cameraManger;
	public SoundManager soundManager;
	public BathRoomEffectsManager effectsManager;
	public BathRoomRewards rewards;
	public BathRoomEnvironmentData environmentData;
	public BathRoomWashing bathRoomWashing;
	public BathRoomDiving bathRoomDiving;
	public BathRoomPlaying bathRoomPlaying;
	public BathRoomSlidingIn bathRoomSlidingIn;
	public BathRoomBathControl bathControl;
	public BathRoomPlayingWithFrog bathRoomPlayingWithFrog;
	[SerializeField]
	private SoundDictionaryContainer petSoundsContainer;
	public Dock dock;
	public UIMap map;
	public BathRoomInputDetector totoCollider;
	public UnityInputDetectorBehaviour navDetector;
	private bool allowRefuse = true;
	
	#region Getters
	public StateEnum TargetStateWhileGoBackToWashingPos {
		get {
			return targetStateWhileGoBackToWashingPos;
		}
	}
	public Vector3 TotoOriginalPosition {
		get {
			return totoOriginalPosition;
		}
	}
	public Quaternion TotoOriginalRotation {
		get {
			return totoOriginalRotation;
		}
	}
	#endregion
	
	public static BathRoomMain Instance() {
		return BathRoomMain.instance;
	}
	
	public void EnableTotoCollider(bool enabled) {
		totoCollider.Enable = enabled;
	}
	public bool IsTargetingAtToto(Vector3 screenPoint) {
		bool isRayAtCollider = false;
		
		// The collider's enabled state is saved and restored around the raycast, so the test works
		// even while touches on the pet are disabled.
		bool lastState = totoCollider.Enable;
		EnableTotoCollider(true);
		Ray ray = Camera.main.ScreenPointToRay(screenPoint);
		RaycastHit hit;
		
		if (totoCollider.BodyCollider.Raycast(ray, out hit, Mathf.Infinity)) {
			isRayAtCollider = true;
		}
		EnableTotoCollider(lastState);

		return isRayAtCollider;
	}
	


	public void AddEventHandlerWhileReleaseTouchAnywhere(UnityInputDetectorBehaviour.TouchHandler handler) {
		onReleaseAnywhereHandler += handler;
	}
	public void RemoveEventHandlerWhileReleaseTouchAnywhere(UnityInputDetectorBehaviour.TouchHandler handler) {
		this.onReleaseAnywhereHandler -= handler;
	}

	/// <summary>
	/// Exit on the old mini-game always runs before Enter on the new one; passing the current
	/// mini-game again exits it and re-enters it.
	/// </summary>
	public void SwitchToMiniGame(BathRoomMiniGame miniGame) {
		if(curMiniGame != null) {
			curMiniGame.Exit();
		}
		
		curMiniGame = miniGame;
		curMiniGame.Enter();
	}
	/// <summary>
	/// Only records the mini-game, without calling Exit or Enter on either one.
	/// </summary>
	public void AssignGlobalMinigameToCurrent(BathRoomMiniGame globalMiniGame) {
		curMiniGame = globalMiniGame;
	}

	/// <summary>
	/// Tries bath control first, then the playing mini-game, and returns true as soon as one starts
	/// its inside state, so at most one of them starts.
	/// </summary>
	public bool StartGlobalMinigame() {
		if(bathControl.StartInsideState()) {
			return true;
		}

		if(bathRoomPlaying.StartInsideState()) {
			return true;
		}

		return false;
	}
	public bool StartFrogActivity(Vector3 moveToPos) {
		// The frog trip starts only from the four water states. The target must be set before
		// SwitchToMiniGame, because the frog mini-game's Enter reads it.
		if( (BathRoomMain.Instance().pet.stateMachine.GetCurrentStateName() == StateEnum.PlayingWithToys
		    || BathRoomMain.Instance().pet.stateMachine.GetCurrentStateName() == StateEnum.SwimAround
		    || BathRoomMain.Instance().pet.stateMachine.GetCurrentStateName() == StateEnum.StayingInWarmWater
		    || BathRoomMain.Instance().pet.stateMachine.GetCurrentStateName() == StateEnum.FloatingAround
		   )) {
			CheckIfTotoIsOnTheWayBackToWash();
			bathRoomPlayingWithFrog.MoveToPos = moveToPos;
			SwitchToMiniGame(bathRoomPlayingWithFrog);
			return true;
		}

		return false;
	}
	
	void Awake () {
		// A second copy destroys only this component and returns before touching instance, so the
		// first copy stays registered.
		if(instance != null) {
			Destroy(this);
			Debug.LogError("Can not add script: BathRoomMain, there is already one in the scene!");
			return;
		}
		
		instance = this;

		pet.SoundManager.AddToSoundsDictionary(petSoundsContainer.GetSoundsDictionary());

		pet.Initialize();
		pet.EffectManager.ShowShadow();

		soundManager.Initialize();
		map.Initialize();
		dock.Initialize();
	}

	void Start () {
		// add the toto collider to pet body
		Vector3 pos = totoCollider.transform.localPosition;
		Quaternion rot = totoCollider.transform.localRotation;
		// The collider keeps its scene-authored local offset but now moves with the pet's body
		// attach point. It starts disabled, and EnableTotoCollider turns it on when needed.
		pet.Attach(totoCollider.transform, PetAttachPointType.Body, pos, rot);
		EnableTotoCollider(false);
		// end of add total collider


		gameObject.AddComponent<UnityInputDetectorBehaviour>();
		// This is a static event, which is why OnDestroy removes the handler.
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += OnTouchReleaseAnywhere;

		dock.OnDockButtonTouched +=OnDockBarPressed;

		// for washing part
		bathRoomWashing.shampooBottleItem.OnItemReleased += OnReleaseShampooBottle;
		// The washing spot's world pose is copied once here and returned by the getters.
		totoOriginalPosition = totoOringinalTransform.position;
		totoOriginalRotation = totoOringinalTransform.rotation;

		// for diving board
		bathRoomDiving.divingBoard.onTouchedEvent += OnDivingBoardTouched;

		// for nav collider
		navDetector.OnTouch += OnNavColliderTouched;
		pet.GetNavMeshAgent().autoBraking = true;

		// If the pet loader is still running, the opening waits for its out animation; otherwise
		// it starts after 0.5 s through Invoke by method name.
		if(PetLoader.IsLoading()) {
			PetLoader.OnLoadAnimationOutComplete += HandleOnLoadAnimationOutComplete;
		}
		else {
			Invoke("TestMiniGame", 0.5f);
		}
	}

	void OnDestroy() {
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnTouchReleaseAnywhere;
		PetLoader.OnLoadAnimationOutComplete -= HandleOnLoadAnimationOutComplete;
	}

	/// <summary>
	/// True only when the pet is swimming while washing is the current mini-game, meaning it is on
	/// its way to the washing spot. The washing items are reset before another activity takes over.
	/// curMiniGame must already be set when this is called.
	/// </summary>
	public void CheckIfTotoIsOnTheWayBackToWash() {
		if( BathRoomMain.Instance().pet.stateMachine.GetCurrentStateName() == StateEnum.SwimAround
		    && curMiniGame.Type == BathRoomMiniGameType.WahingGame){
			bathRoomWashing.ResetItems();
		}
	}

	private void HandleOnLoadAnimationOutComplete (PetLoader loader){
		TestMiniGame ();
	}

	private void TestMiniGame() {
		bathRoomSlidingIn.Enter();
		bathControl.Enter();
	}

	#region mini games part
	private void OnDivingBoardTouched(UnityInputDetectorTouch touch) {
		// Diving starts only from the water states, and a tired or sick pet refuses with a head
		// shake instead.
		if( pet.stateMachine.GetCurrentStateName() == StateEnum.PlayingWithToys
		   || pet.stateMachine.GetCurrentStateName() == StateEnum.StayingInWarmWater
		   || pet.stateMachine.GetCurrentStateName() == StateEnum.SwimAround
		   || pet.stateMachine.GetCurrentStateName() == StateEnum.FloatingAround){
			if(IsTotoTired()) {
				PlayShakeHeadAnimation();
			}
			else {
				CheckIfTotoIsOnTheWayBackToWash();

				pet.animationManager.SetLayerWeight(PetAnimationNames.facialLayer, 0f);
				SwitchToMiniGame(bathRoomDiving);
			}
		}
	}
	private void PlayShakeHeadAnimation() {
		string animationName = "ShakeHead";

		// Picks the refusal clip by state: SwimShakeHead while swimming, FloatingRefuse while
		// floating, and ShakeHead otherwise.
		if( pet.stateMachine.GetCurrentStateName() == StateEnum.SwimAround) {
			animationName = "SwimShakeHead";
		}
		if(pet.stateMachine.GetCurrentStateName() == StateEnum.FloatingAround) {
			animationName = "FloatingRefuse";
		}
		pet.animationManager.CrossFadeToLayer(PetAnimationNames.facialLayer, 1f, 0.2f);
		pet.animationManager.PlayAnimation(animationName);

		// The animation plays on every refusal, but its sound, named after the lowercased clip
		// (for example swimshakehead), plays at most once every 5 s. AllowRefuse clears the flag
		// after that time.
		if(allowRefuse) {
			pet.SoundManager.PlayOneShot(animationName.ToLower(), 1f);

			allowRefuse = false;
			Invoke("AllowRefuse", 5f);
		}

		// Head and eyes stay locked after a refusal.
		pet.HeadController.SetLockHead(true);
		pet.HeadController.SetLockEyes(true);
	}
	private void AllowRefuse() {
		allowRefuse = true;
	}
	private bool IsTotoTired () {
		var mgr = pet.MoodManager;
		
		// Tired means the Happiness_Tired or the Sick mood state.
		bool isTired = mgr.IsInState(MoodStateType.Happiness_Tired) || mgr.IsInState(MoodStateType.Sick);
		
		return isTired;
	}
	#endregion
	
	//touch areempty area triger event, e.g fly backs...
	private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch) {
		if(onReleaseAnywhereHandler != null)
			onReleaseAnywhereHandler(touch);
	}
	
	/// <summary>
	/// Pressing the dock forces the current mini-game out through AbnormalExit rather than Exit,
	/// and curMiniGame stays assigned.
	/// </summary>
	private void OnDockBarPressed(Dock dock) {
		if(curMiniGame != null)
			curMiniGame.AbnormalExit();
	}

	private void OnReleaseShampooBottle() {
		Debug.Log("OnReleaseShampooBottle");
		// The bottle's collider is turned off first, whichever branch runs.
		bathRoomWashing.shampooBottleItem.ToggleCollider(false);
		
		bool isDraggingOnWater = false;
		Vector3 controlPointScreenPos = Camera.main.WorldToScreenPoint(bathRoomWashing.shampooBottleControlPoint.position);
		// Screen y starts at the bottom, so a release in the lowest tenth of the screen does not
		// count as over the water. At a height of 1080 px, that is anything below 108 px.
		if(controlPointScreenPos.y >= Screen.height * 0.1f) {
			isDraggingOnWater = true;
		}
		
		if(isDraggingOnWater) {
			pet.animationManager.SetLayerWeight(PetAnimationNames.facialLayer, 0f);
			
			// In the resting states, washing starts at once. In the swimming or floating states,
			// washing starts in waiting mode and the pet swims to the washing spot at speed 1.8;
			// the washing mini-game is notified when the pet arrives.
			if( pet.stateMachine.GetCurrentStateName() == StateEnum.PlayingWithToys
			   || pet.stateMachine.GetCurrentStateName() == StateEnum.StayingInWarmWater) {
				bathRoomWashing.SetNeedWaitForPreparing(false);
				SwitchToMiniGame(bathRoomWashing);
				return;
			}
			else if(pet.stateMachine.GetCurrentStateName() == StateEnum.SwimAround 
			        || pet.stateMachine.GetCurrentStateName() == StateEnum.FloatingAround) {
				Debug.Log( "cur state: " + pet.stateMachine.GetCurrentStateName().ToString() );
				bathRoomWashing.SetNeedWaitForPreparing(true);
				SwitchToMiniGame(bathRoomWashing);
				PetSwimAroundState swimAroundState = new PetSwimAroundState(bathRoomWashing.washingPosition.position, true
				                                                            , bathRoomWashing.washingPosition.forward, PetEndMovingRotateType.BeforeEndByDistance, false);
				swimAroundState.NavSpeed = 1.8f;
				swimAroundState.OnCompleted += bathRoomWashing.OnTotoMovedToWashingPlace;
				pet.stateMachine.StartState(swimAroundState);

				targetStateWhileGoBackToWashingPos = StateEnum.Shower;
				return;
			}
		}
		// Reached when the bottle is released too low, or when the pet is in any other state.
		bathRoomWashing.shampooBottleItem.FlyBackToDock();
	}
	
	
	private void OnNavColliderTouched(UnityInputDetectorTouch touch) {
		// The facial layer is cleared on every nav touch, whatever the state.
		pet.animationManager.SetLayerWeight(PetAnimationNames.facialLayer, 0f);
		
		if( pet.stateMachine.GetCurrentStateName() == StateEnum.PlayingWithToys
		   || pet.stateMachine.GetCurrentStateName() == StateEnum.SwimAround
		   || pet.stateMachine.GetCurrentStateName() == StateEnum.StayingInWarmWater) {
			CheckIfTotoIsOnTheWayBackToWash();
			bathRoomPlaying.NavTouched(touch.worldPosition);
		}
		// Floating touches go to bath control, and the other water states go to the playing
		// mini-game. The splash and sound below play in every state.
		if( pet.stateMachine.GetCurrentStateName() == StateEnum.FloatingAround) {
			bathControl.NavTouched(touch.worldPosition);
		}
		
		Vector3 point = touch.worldPosition;
		// The splash is placed at the touch point, at a fixed height of 0.1.
		point.y = 0.1f;
		Instance().effectsManager.PlayPoolingEffect(BathRoomEffectsType.TapWaterSplash, point, 0f);		
		soundManager.PlayOneShot("tapwater", 1f);
	}
}
