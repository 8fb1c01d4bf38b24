/*
 * Plays the first-run hatching scene. The pet is parented inside an egg that a panda brings in;
 * the egg scales up and becomes tappable, and tapping breaks it so the pet comes out. OnStart
 * prepares everything, then starts the scene when the pet loader's exit animation ends, or after
 * one second if nothing is loading. Egg events drive the rest: break start saves the first-run
 * flag and releases the pet, and break finish fades the shell. When the pet's born state
 * completes, the camera, dock and map are handed back before OnComplete.
 */
using UnityEngine;

public class FirstTimeStartActivity : RoomActivity
{

	[SerializeField]
	private FirstTimeScenePanda panda;
	[SerializeField]
	private FirstTimeSceneEgg egg;
	[SerializeField]
	private Animation cameraAnimation;
	[SerializeField]
	private Transform cameraParent;	
	[SerializeField]
	private Material eggShellMaterial;
	[SerializeField]
	private Transform headCollider;

	[SerializeField]
	private SoundManager soundManager;
	private SceneCameraManager mainCamera;
	private Pet pet;
	private Dock dock;
	private UIMap map;
	private	PetBornState petBornState;

	/// <summary>
	/// Set by EggShellFadeOut and cleared by SetEggShellAlpha once alpha drops below zero; Update
	/// lowers the alpha only while this is true.
	/// </summary>
	private bool fadeOut;
	private Color color;

	public override void OnStart ()
	{
		base.OnStart ();

		Initialize ();

		if(PetLoader.IsLoading ()) {
			PetLoader.OnLoadAnimationOutComplete += OnLoadEnd;
		} else{
			// Invoke calls StartFirstTimeScene by its name, so renaming that method breaks this
			// start path.
			Invoke( "StartFirstTimeScene", 1.0f);
		}
	}



	//Initialize scripts and variables
	private void Initialize() {
		RoomActivityController controller = RoomActivityController.GetController();
		pet = controller.GetPet();
		pet.MoodManager.StopAllMoods();
		pet.Attach( headCollider, PetAttachPointType.Head, new Vector3(), new Quaternion() );

		dock = controller.GetDock();
		map = controller.GetMap();

		panda.OnPandaPutEgg += OnPandaPutEgg;			

		egg.GetComponent<UnityInputDetectorBehaviour>().OnTouch += OnEggTouched ;
		egg.OnEggBreakStart += PetComeOut;
		egg.OnEggBreakAnimationFinish += OnEggBreakAnimationFinish;
		egg.DisableTouch();
		egg.DisplayFakeEgg();


		// The shell colour is cached once here, and every later alpha change rebuilds it from this
		// cached value. Setting alpha to 1 makes the shell start opaque.
		color = eggShellMaterial.GetColor("_Color");
		SetEggShellAlpha(1);


		mainCamera = controller.GetCameraManager();
		mainCamera.transform.parent = cameraParent;
		mainCamera.transform.localPosition = Vector3.zero;
		mainCamera.transform.localRotation = Quaternion.identity;
		mainCamera.camera.fieldOfView = 30;

		soundManager.Initialize();
	}



	private void OnLoadEnd( PetLoader petLoader ) {
		StartFirstTimeScene();
	}



	private void StartFirstTimeScene() {
		// PetLoader's event is static, so the handler is removed first to keep a later load
		// completion from starting the scene a second time.
		PetLoader.OnLoadAnimationOutComplete -= OnLoadEnd;

		dock.SetLock(true);

		petBornState = new PetBornState( );
		petBornState.OnCompleted += OnPetComeOutFinish;
		pet.stateMachine.StartState( petBornState );

		cameraAnimation.Play();


		AttachTotoToEgg();

		PandaComeIn();

	}



	private void AttachTotoToEgg() {
		pet.transform.parent = egg.transform;
		pet.transform.localPosition = Vector3.zero;
		pet.transform.localRotation = Quaternion.identity;
		pet.transform.localScale = Vector3.one;
	}
	


	private void PandaComeIn() {
		panda.PlayPandaComeInAnimation();
	}



	private void OnPandaPutEgg() {
		EggScaleUp();
	}

	

	private void EggScaleUp() {
		LeanTweenParams tween = new LeanTweenParams();
		// When the 1-second scale ends, LeanTween calls EnableEgg by name on this object, so the
		// string must match the method name.
		tween.onComplete = "EnableEgg";
		tween.onCompleteTarget = gameObject;
		LeanTween.scale( egg.gameObject, Vector3.one, 1.0f, tween.ToHash() );
	}



	private void EnableEgg() {		
		// The pet scaled along with the egg while it was a child. Once it is detached, its scale
		// is set back to one.
		pet.transform.parent = null;
		pet.transform.localScale = Vector3.one;
		egg.EnableTouch();
	}



	private void OnEggTouched( UnityInputDetectorTouch touch ) {		
		egg.PlayEggBreakAnimation();
	}
	


	private void PetComeOut() {
		// The first-run flag is saved as soon as the break begins, before the pet has finished
		// coming out.
		SavingManager.GetManager().isFirstRun = false;
		SavingManager.GetManager().Save();
		petBornState.ComeOut();	
	}



	private void OnEggBreakAnimationFinish() {		
		egg.DisableTouch();
		EggShellFadeOut();		
	}



	private void OnPetComeOutFinish() {
		headCollider.parent = transform;
		headCollider.gameObject.SetActive( false );

		dock.SetLock(false);

		map.MoveIn();
		RoomActivityController.GetController().GetDock().ShowDock();

		mainCamera.transform.parent = RoomActivityController.GetController().transform;
		mainCamera.Reset();

		OnComplete();
	}


	private void EggShellFadeOut() {
		fadeOut = true;
	}



	private void Update () {

		if(fadeOut) {
			// Alpha falls by Time.deltaTime each frame, so from 1 the shell takes about one second
			// to vanish.
			SetEggShellAlpha( color.a - Time.deltaTime );
		}
	}



	private void SetEggShellAlpha( float alpha ) {
		color = new Color( color.r, color.g, color.b, alpha );
		eggShellMaterial.SetColor("_Color", color );
		// The fade stops and the egg object is destroyed only once alpha is below zero; at exactly
		// 0 the egg is kept for one more frame.
		if(color.a < 0) {
			fadeOut = false;
			Destroy( egg.gameObject );
		}
	}
}
