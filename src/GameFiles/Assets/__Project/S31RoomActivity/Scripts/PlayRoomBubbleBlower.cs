/*
 * Runs the bubble-blowing room activity as a four-state machine. OnStart moves the camera, locks
 * the dock and brings the pet in, entering Starting. The dock item later calls
 * ShowToolImmediately, which enters Started. TryCancel enters Cancelling and slides the tool out,
 * after which OnHideTool resets the camera and asks the pet controller to cancel. The pet
 * controller's OnCancelled event then runs CompleteActivity, which returns to Idle and unlocks the
 * dock; a cancel during Starting is deferred until the tool appears.
 */
using UnityEngine;

public class PlayRoomBubbleBlower : RoomActivity
{
	//Editor Properties
	[SerializeField]
	Camera bubbleBlowerCamera;
	[SerializeField]
	PlayRoomBubbleBlowerTool bubbleBlowerTool;
	[SerializeField]
	Transform bubbleBlowerToolPositionIn;
	[SerializeField]
	Transform bubbleBlowerToolPositionOut;
	[SerializeField]
	PlayRoomBubbleContainer bubbleContainer;
	[SerializeField]
	PlayRoomBubbleBlowerPetController bubbleBlowerPetController;

	//Properties
	RoomActivityController activityController;
	Dock dock;

	enum PlayRoomBubbleBlowerState
	{
		Idle,
		Starting,
		Started,
		Cancelling
	}
	PlayRoomBubbleBlowerState bubbleBlowerState;
	bool AssertState(PlayRoomBubbleBlowerState bubbleBlowerState)
	{
		bool isEqual = this.bubbleBlowerState == bubbleBlowerState;
		return isEqual;
	}
	void SetState(PlayRoomBubbleBlowerState bubbleBlowerState)
	{
		this.bubbleBlowerState = bubbleBlowerState;
	}

	public override void Start()
	{
		activityController = RoomActivityController.GetController();
		dock = activityController.GetDock();

		// The container and tool start disabled and hidden until the activity begins.
		bubbleContainer.DisableContainer();
		bubbleBlowerPetController.SetPet(activityController.GetPet());
		bubbleBlowerPetController.OnCancelled += HandleOnPetControllerCancelled;
		HideToolImmediately();
	}

	public override void TryStart()
	{
		// Ignores start requests unless Idle, so a running or cancelling activity cannot be
		// started again.
		if (AssertState(PlayRoomBubbleBlowerState.Idle))
		{
			base.TryStart();
		}
	}

	public override void OnStart()
	{
		SetState(PlayRoomBubbleBlowerState.Starting);
		base.OnStart();
		activityController.GetCameraManager().MoveTo(bubbleBlowerCamera);
		dock.CloseDock();
		dock.FlipButton();
		dock.SetLock(true);
		bubbleContainer.EnableContainer();
		bubbleBlowerPetController.MoveInToto();
	}

	public override void TryCancel()
	{
		switch (bubbleBlowerState)
		{
			// The tool is not shown yet, so only the state changes; ShowToolImmediately later sees
			// Cancelling and hides the tool then.
			case PlayRoomBubbleBlowerState.Starting:
				SetState(PlayRoomBubbleBlowerState.Cancelling);
			break;
			case PlayRoomBubbleBlowerState.Started:
				SetState(PlayRoomBubbleBlowerState.Cancelling);
				HideTool();
			break;
		}
	}

	void HandleOnPetControllerCancelled()
	{
		CompleteActivity();
	}

	void CompleteActivity()
	{
		SetState(PlayRoomBubbleBlowerState.Idle);
		base.OnCancel();
		dock.FlipButton();
		dock.SetLock(false);
		bubbleContainer.DisableContainer();
	}



	public PlayRoomBubbleBlowerTool GetTool()
	{
		return bubbleBlowerTool;
	}

	public void ShowToolImmediately()
	{
		bubbleBlowerTool.Show();
		bubbleBlowerTool.EnableInput();
		MoveToolToPositionIn();

		// Example: if a cancel arrives while the dock item is still flying, the state is
		// Cancelling, so the tool is shown and at once slid out again.
		switch(bubbleBlowerState)
		{
			case PlayRoomBubbleBlowerState.Starting:
				SetState(PlayRoomBubbleBlowerState.Started);
			break;
			case PlayRoomBubbleBlowerState.Cancelling:
				HideTool();
			break;
		}
	}

	void HideToolImmediately()
	{
		bubbleBlowerTool.Hide();
		bubbleBlowerTool.DisableInput();
		MoveToolToPositionIn();
	}

	void HideTool()
	{
		// Stops any running tool tween and the input first, so neither touches nor an earlier
		// movement can disturb the slide-out.
		LeanTween.cancel(bubbleBlowerTool.gameObject);
		bubbleBlowerTool.DisableInput();

		LeanTweenParams leanTweenParams = new LeanTweenParams();
		leanTweenParams.easeType = LeanTweenType.easeInBack;
		// OnHideTool is called by name on this object when the 0.5 second slide ends.
		leanTweenParams.onComplete = "OnHideTool";
		leanTweenParams.onCompleteTarget = gameObject;

		Vector3 destination = bubbleBlowerToolPositionOut.localPosition;

		LeanTween.moveLocal(bubbleBlowerTool.gameObject, destination, 0.5f, leanTweenParams.ToHash());
	}

	void OnHideTool()
	{
		HideToolImmediately();
		activityController.GetCameraManager().Reset();
		// The activity finishes only when the pet controller raises OnCancelled, which calls
		// CompleteActivity.
		bubbleBlowerPetController.TryCancel();
	}

	void MoveToolToPositionIn()
	{
		// Cancels tweens first so an unfinished slide-out cannot move the tool after it is placed
		// back.
		LeanTween.cancel(bubbleBlowerTool.gameObject);
		bubbleBlowerTool.transform.localPosition = bubbleBlowerToolPositionIn.localPosition;
	}
}
