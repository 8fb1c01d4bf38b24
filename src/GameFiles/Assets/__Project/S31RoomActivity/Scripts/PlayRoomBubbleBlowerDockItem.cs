/*
 * Ties the dock's bubble-blower item to the activity. Releasing the item asks the activity to
 * start. If it starts, the item flies, scales and spins onto the tool over one second and then
 * shows the real tool; if it is refused, the item flies back to the dock. The state flag makes the
 * activity callbacks act only after this item's own release.
 */
using UnityEngine;

public class PlayRoomBubbleBlowerDockItem : MonoBehaviour
{
	[SerializeField]
	DockItem dockItem;
	[SerializeField]
	GameObject dockItemModel;
	[SerializeField]
	PlayRoomBubbleBlower bubbleBlower;

	Vector3 initialScale;
	Quaternion initialRotation;

	enum BlowerDockItemState
	{
		Idle,
		MovingToBlowerTool
	}
	BlowerDockItemState itemState;

	void Start()
	{
		Transform modelTransform = dockItemModel.transform;
		initialScale = modelTransform.localScale;
		// Kept so HandleOnItemBack can undo the scale and spin applied by MoveToBlowerTool.
		initialRotation = modelTransform.rotation;
		dockItem.OnItemReleased += HandleOnItemReleased;
		dockItem.OnItemBack += HandleOnItemBack;

		bubbleBlower.OnActivityStarted += HandleOnActivityStarted;
		bubbleBlower.OnActivityRefused += HandleOnActivityRefused;
	}

	void HandleOnActivityRefused(RoomActivity RoomActivity)
	{
		if (itemState == BlowerDockItemState.MovingToBlowerTool)
		{
			dockItem.FlyBackToDock();
		}
	}

	void HandleOnActivityStarted(RoomActivity roomActivity)
	{
		if (itemState == BlowerDockItemState.MovingToBlowerTool)
		{
			MoveToBlowerTool();
		}
	}

	void HandleOnItemReleased()
	{
		if (itemState == BlowerDockItemState.Idle)
		{
			itemState = BlowerDockItemState.MovingToBlowerTool;
			bubbleBlower.TryStart();
		}
	}

	void HandleOnItemBack()
	{
		itemState = BlowerDockItemState.Idle;
		LeanTween.cancel(dockItemModel);
		Transform modelTransform = dockItemModel.transform;
		modelTransform.localScale = initialScale;
		modelTransform.rotation = initialRotation;
	}

	void MoveToBlowerTool()
	{
		Transform toolTransform = bubbleBlower.GetTool().transform;
		Vector3 finalPosition = toolTransform.position;
		Vector3 finalScale = toolTransform.localScale;
		// Adds two full turns around Y on top of the tool's rotation.
		Vector3 finalRotation = toolTransform.rotation.eulerAngles + new Vector3(0,720,0);

		float time = 1;

		LeanTweenParams leanTweenParams = new LeanTweenParams();
		leanTweenParams.easeType = LeanTweenType.easeInOutSine;
		LeanTween.cancel(dockItemModel);
		LeanTween.scale(dockItemModel, finalScale, time, leanTweenParams.ToHash());
		LeanTween.rotate(dockItemModel, finalRotation, time, leanTweenParams.ToHash());

		// Set after the scale and rotate hashes are built, so only the move tween calls
		// OnMoveToBlowerTool.
		leanTweenParams.onComplete = "OnMoveToBlowerTool";
		leanTweenParams.onCompleteTarget = gameObject;
		LeanTween.cancel(gameObject);
		LeanTween.move(gameObject, finalPosition, time, leanTweenParams.ToHash());
	}

	void OnMoveToBlowerTool()
	{
		bubbleBlower.ShowToolImmediately();
		// Respawns the dock item and turns its collider off, then returns to Idle so a later
		// release can start the activity again.
		dockItem.Respawn();
		dockItem.ToggleCollider(false);
		itemState = BlowerDockItemState.Idle;
	}
}
