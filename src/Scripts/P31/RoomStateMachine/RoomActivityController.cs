/*
 * Per-scene controller that owns the room's pet, dock, map, sound and camera references and
 * exposes them through a static instance. It decides which activity runs. At most one non-global
 * activity is current, while global activities start alongside it without becoming current. When a
 * started activity completes or is canceled, the controller starts the pending activity, or the
 * default one if none is pending.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomActivityController : MonoBehaviour {

	[SerializeField] protected RoomActivity defaultActivity;

	protected RoomActivity currentActivity;
	protected RoomActivity pendingActivity;


	[SerializeField] protected SceneCameraManager cameraManager;

	[SerializeField] protected SoundManager soundManager;
	[SerializeField] protected SoundDictionaryContainer petSoundsContainer;
	[SerializeField] protected Dock dock;
	[SerializeField] protected UIMap map;
	[SerializeField] protected Pet pet;

	protected PetMoodManager moodManager;


	[SerializeField] protected List<RoomActivity> gloabalActivities = new List<RoomActivity>();
	[SerializeField] protected List<RoomActivity> activities = new List<RoomActivity>();




	/// <summary>
	/// Set by the first controller to run Awake; a later one calls Destroy on itself in
	/// PrepareController.
	/// </summary>
	protected static RoomActivityController controller = null;
	public static RoomActivityController GetController(){
		return controller;
	}
	
	protected virtual void Awake(){
		PrepareController();

		pet.SoundManager.AddToSoundsDictionary(petSoundsContainer.GetSoundsDictionary());
		pet.Initialize();
		pet.EffectManager.ShowShadow();
		moodManager = pet.MoodManager;

		soundManager.Initialize();
		dock.Initialize();
		dock.OnDockButtonTouched += OnDockButtonTouched;
		map.Initialize();

	}
	
	protected virtual void PrepareController(){
		if (controller != null){
			Destroy(this);
		}else{
			controller = this;
		}
	}
	
	public Pet GetPet(){
		return pet;
	}

	public Dock GetDock(){
		return dock;
	}

	public UIMap GetMap(){
		return map;
	}

	public SceneCameraManager GetCameraManager(){
		return cameraManager;
	}


	/// <summary>
	/// A refused activity triggers refusal on itself and on the running default. If the default is
	/// running, it is canceled and the request is parked in pendingActivity; its cancel event comes
	/// back here through StartPendingActivity. Otherwise a non-global activity starts only when no
	/// current activity is running, and is dropped if one is. Every started activity is subscribed
	/// so that completion or cancel returns here.
	/// </summary>
	public virtual void StartActivity(RoomActivity activity){

		bool isGlobalActivity = AssertIsGlobalActivity(activity);
		if (activity.AssertMeetsRequirements()){
	
			if (AssertIsDefault(currentActivity) && currentActivity.IsRunning()){
	
				pendingActivity = activity;
				currentActivity.TryCancel();
				return;
			}

			if (AssertCanStartActivity(isGlobalActivity)){
	
				if (!isGlobalActivity){
					currentActivity = activity;
				}
				activity.OnStart();
				activity.OnActivityCompleted += OnActivityCompleted;
				activity.OnActivityCanceled += OnActivityCanceled;
			}

		}else{
	
			activity.OnRefuse();
			if (defaultActivity.IsRunning()){
				defaultActivity.OnRefuse();
			}
		}
	
	}


	protected virtual bool AssertCanStartActivity(bool isGlobalActivity){
		bool result = true;

		if (!isGlobalActivity){
			result = currentActivity == null || !currentActivity.IsRunning();
		}

		return result;
	}

	protected virtual bool AssertIsGlobalActivity(RoomActivity activity){
		bool result = gloabalActivities.Contains(activity);
		return result;
	}

	protected virtual bool AssertIsDefault(RoomActivity activity){

		bool result = false;
		if (defaultActivity != null){
			result = defaultActivity == activity;
		}
		return result;
	}


	/// <summary>
	/// Dock input cancels a running non-default activity; the cancel handler then starts the
	/// pending or default activity.
	/// </summary>
	private void OnDockButtonTouched(Dock dock){

		if (currentActivity != null && currentActivity.IsRunning() && !AssertIsDefault(currentActivity)){
			currentActivity.TryCancel();
		}

	}


	/// <summary>
	/// Both handlers are removed first, so an activity that is started again is not subscribed
	/// twice.
	/// </summary>
	private void OnActivityCompleted(RoomActivity completedActivity){
		completedActivity.OnActivityCompleted -= OnActivityCompleted;
		completedActivity.OnActivityCanceled -= OnActivityCanceled;

		if (!AssertIsGlobalActivity(completedActivity)){
			currentActivity = null;
		}

		StartPendingActivity();
	}

	private void OnActivityCanceled(RoomActivity canceledActivity){
		canceledActivity.OnActivityCanceled -= OnActivityCanceled;
		canceledActivity.OnActivityCompleted -= OnActivityCompleted;

		if (!AssertIsGlobalActivity(canceledActivity)){
			currentActivity = null;
		}

		StartPendingActivity();
	}


	/// <summary>
	/// Pending is cleared before the re-entrant StartActivity call so that call can park a new
	/// request; with nothing pending, the default starts again.
	/// </summary>
	private void StartPendingActivity(){

		bool hasPending = pendingActivity != null;
		RoomActivity activity = hasPending ? pendingActivity : defaultActivity;
		pendingActivity = null;
		StartActivity(activity);



	}




	/// <summary>
	/// The default activity does not count: this is true only for a running, non-default current
	/// activity.
	/// </summary>
	public bool IsAnyActivityRunning(){

		bool isDefault = AssertIsDefault(currentActivity);
		return currentActivity != null && !isDefault && currentActivity.IsRunning();

	}



	public SoundManager GetSoundManager(){
		return soundManager;
	}
	

}
