/*
 * Runs one ice-cream round from the machine tap to the pet's return. Start links the ice cream,
 * drawer and this class by events, so making, dragging, sprinkling and eating each call the next
 * step. The pet waits at petWaitPosition in PetExcitWaitIceCreamState, which reacts to sprinkles
 * and licks once the ice cream reaches it. Eating and cancelling both end in GoBack, whose run to
 * petReturnPosition calls OnComplete.
 */
using UnityEngine;

// The ice cream (RoomActivityType.Icecream): a tap on the machine brings a cone into the tray and the pet beside it;
// the colour buttons make the ice cream, the drawer's sprinkles go on it, and dragged to the pet it is licked down and eaten.
public class FoodRoomIceCreamActivity : RoomActivity
{
	[SerializeField]
	private UnityInputDetectorBehaviour gameStartDetector;

	[SerializeField]
	private Camera iceCreamCamera;

	[SerializeField]
	private FoodRoomIceCream iceCream;

	[SerializeField]
	private FoodRoomIceCreamDrawer drawer;

	[SerializeField]
	private Transform petWaitPosition;

	[SerializeField]
	private Transform petReturnPosition;

	private RoomActivityController activityController;
	private Pet pet;
	private Dock dock;
	private PetExcitWaitIceCreamState waitState;
	private bool isCanceling;

	void Start()
	{
		activityController = RoomActivityController.GetController();
		pet = activityController.GetPet();
		dock = activityController.GetDock();

		gameStartDetector.OnTouchAndRelease += this.OnTouch;

		iceCream.OnIceCreamMade += drawer.OnIceCreamMade;
		iceCream.OnIceCreamStartDrag += drawer.OnIceCreamDrag;
		iceCream.OnIceCreamMovedToEatPosition += this.OnIceCreamAtPet;
		iceCream.OnIceCreamEaten += this.EatIceCream;

		drawer.OnBottleMoveToPosition += iceCream.OnSprinkleStart;
		drawer.OnBottleShake += this.OnSprinkles;
	}

	void OnTouch(UnityInputDetectorTouch touch)
	{
		// A machine tap starts a round only while no room activity runs.
		if (activityController.IsAnyActivityRunning() == false)
		{
			TryStart();
		}
	}

	public override void OnStart()
	{
		// Both are reset each round: a leftover isCanceling would block TryCancel, and a leftover
		// waitState would react to early sprinkles.
		isCanceling = false;
		waitState = null;
		// Machine taps stay off until OnComplete re-enables the collider.
		gameStartDetector.collider.enabled = false;
		base.OnStart();

		activityController.GetCameraManager().MoveTo(iceCreamCamera);
		dock.CloseDock();
		// Paired with the FlipButton and SetLock(false) in OnComplete.
		dock.FlipButton();
		dock.SetLock(true);

		drawer.OnActivityStart();
		iceCream.Ready();
		iceCream.MoveInToTray();
		iceCream.StartButtonHighLight();

		PetNavRunToState runToState = new PetNavRunToState();
		runToState.SetWalkingDestination(petWaitPosition.position);
		runToState.SetForwardDirection(petWaitPosition.forward);
		runToState.OnCompleted += this.WaitForIceCream;
		pet.stateMachine.StartState(runToState);
	}

	public override void TryCancel()
	{
		// A second cancel, or one after EatIceCream, does nothing, so TryCancel starts no second
		// GoBack.
		if (isCanceling == false)
		{
			isCanceling = true;
			iceCream.Cancel();
			iceCream.Hide();
			drawer.ReturnAllBottles();
			GoBack();
		}
	}

	protected override void OnComplete()
	{
		base.OnComplete();
		gameStartDetector.collider.enabled = true;
		dock.SetLock(false);
		dock.FlipButton();
	}

	void WaitForIceCream()
	{
		waitState = new PetExcitWaitIceCreamState();
		waitState.SetIceCream(iceCream.transform);
		pet.stateMachine.StartState(waitState);
	}

	void OnSprinkles()
	{
		// waitState is null until the pet reaches petWaitPosition, so earlier sprinkles get no
		// reaction.
		if (waitState != null)
		{
			waitState.OnPuttingSprinkles();
		}
	}

	void OnIceCreamAtPet()
	{
		waitState.StartLicking();
	}

	void EatIceCream()
	{
		// Set first so a TryCancel during eating is ignored.
		isCanceling = true;
		drawer.ReturnAllBottles();

		PetEatIceCreamState eatState = new PetEatIceCreamState();
		eatState.OnCompleted += this.OnEatIceCream;
		pet.stateMachine.StartState(eatState);
	}

	void OnEatIceCream()
	{
		GiveOneTimeReward();
		pet.ThinkingController.HandleOnActivityCompleted(RoomActivityType.Icecream);
		GoBack();
	}

	void GoBack()
	{
		activityController.GetCameraManager().Reset();

		PetNavRunToState runToState = new PetNavRunToState();
		runToState.SetWalkingDestination(petReturnPosition.position);
		runToState.OnCompleted += this.OnComplete;
		pet.stateMachine.StartState(runToState);
	}
}
