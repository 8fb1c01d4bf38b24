/*
 * Turns a touch on any child bird into a pet-chases-bird activity. If the pet is busy or this
 * activity is already running, the touched bird only makes its short flight; otherwise it becomes
 * curBird and the activity is requested. On start the pet runs to petStandPosition and then chases
 * curBird along its long flight. The bird reaching its return trigger gives a one-time reward and
 * ends the chase, and its return to the nest completes the activity. Any listed activity that
 * starts cancels this one.
 */
using UnityEngine;
using System.Collections.Generic;

public class FoodRoomBirdActivity : RoomActivity {
    [SerializeField]
    FoodRoomDefaultActivity defaultActivity;
    [SerializeField]
    Transform petStandPosition;
	[SerializeField]
	List<RoomActivity> affectActivities;
	FoodRoomBird[] birds;
	 
	RoomActivityController activityController;
	Pet pet;

	FoodRoomBird curBird;

	PetChaseBirdState chaseBirdState;
	 
	public override void Start () {
		activityController = RoomActivityController.GetController();
		pet = RoomActivityController.GetController().GetPet();
		birds = GetComponentsInChildren<FoodRoomBird>();
		foreach (FoodRoomBird bird in birds)
		{
			bird.OnBirdTouched += OnBirdTouched;
		}

        foreach (RoomActivity act in affectActivities)
        {
            act.OnActivityStarted += OnOtherActivityStart;
        }
    }

    void OnOtherActivityStart(RoomActivity activity) {
        // Guards against this activity appearing in its own affectActivities list.
        if (activity != this
            ) {
            TryCancel();
        }
    }
     
	void OnBirdTouched(FoodRoomBird bird)
	{
		if (IsPetBusy() || IsRunning())
		{
			bird.BusyFly();
		}
		else
		{
			curBird = bird;
			TryStart();
		}
	}
	 
	void OnBirdStartReturn(FoodRoomBird bird)
	{
		GiveOneTimeReward();
		// The bird can hit its return trigger before the pet reaches the stand position, when no
		// chase state exists yet.
		if (chaseBirdState != null)
		{
			chaseBirdState.EndJump();
		}
	}
	 
	void OnBirdBack(FoodRoomBird bird)
	{
		OnExit();
		OnComplete();
	}

    protected override void OnCancel() {
        OnExit();

        base.OnCancel();
    }

    void OnExit() {
        if (curBird != null) {
            // Swaps back the subscriptions made in OnStart, so a bird still flying after a cancel
            // no longer reaches OnBirdBack and can be touched again.
            curBird.OnBirdTouched += OnBirdTouched;
            curBird.OnBirdBack -= OnBirdBack;
            curBird.OnBirdStartReturn -= OnBirdStartReturn;

            curBird = null;
            chaseBirdState = null;
        }
    }

	public override void OnStart () {
		base.OnStart();
		// Requires curBird, which OnBirdTouched sets just before asking to start.
		curBird.OnBirdTouched -= OnBirdTouched;
        curBird.OnBirdBack += OnBirdBack;
        curBird.OnBirdStartReturn += OnBirdStartReturn;
       
        curBird.PlayFly();

        StartPetAction();
	}

	bool IsPetBusy()
	{
		bool isBusy = false;
		bool isActivityRunning = activityController.IsAnyActivityRunning();
        
        if (isActivityRunning || defaultActivity.IsPetInAnimation())
		{
			isBusy = true;
        }
        
        return isBusy;
	}

	void StartPetAction()
	{
		PetNavRunToState runToState = new PetNavRunToState();
		runToState.SetWalkingDestination(petStandPosition.position);
		runToState.SetRotation(true);
		runToState.SetForwardDirection((petStandPosition.position - pet.transform.position).normalized);
		runToState.OnCompleted += StartChaseBird;
		pet.stateMachine.StartState(runToState);
	}

	void StartChaseBird()
	{
		chaseBirdState = new PetChaseBirdState();
		chaseBirdState.SetTargetBird(curBird.transform);
		pet.stateMachine.StartState(chaseBirdState);
	}
}
