/*
 * Drives a shampoo bottle through one squeeze. MoveBottleToTargetPosition registers the caller's
 * two callbacks and tweens the bottle into place, after which one touch is accepted. A touch while
 * Ready, with the pet in its shower state, presses the cap and raises bottleExtruded. A chain of
 * iTween completions then returns the cap, shrinks the parent to zero and raises extrudingEnd.
 * curState and the collider together gate touches.
 */
using UnityEngine;
using System.Collections.Generic;

public class BathRoomShampooBottle : MonoBehaviour
{
	public delegate void ShampooBottleHandler();

	public Transform bottleTop;
	public Transform shampooBottleItem;
	public Transform shampooBottleTargetPosition;
	public Vector3 bottleTopMovement = new Vector3();
	private BathRoomShampooBottleState curState;

	[SerializeField]
	private Transform checkPointsParent;
	private List<Vector3> checkPoints;

	private event ShampooBottleHandler bottleExtruded;
	private event ShampooBottleHandler extrudingEnd;
	
	public void MoveBottleToTargetPosition(ShampooBottleHandler bottleExtrudedHandler, ShampooBottleHandler extrudingEndHandler)
	{
		// Touches stay off until the move tween completes and MovingBottleToTargetComplete enables
		// the collider again.
		this.collider.enabled = false;

		// Each call adds the handlers again. Callers remove them through RemoveBottleExtrudedEvent
		// and RemoveExtrudingEndEvent once they fire.
		bottleExtruded += bottleExtrudedHandler;
		extrudingEnd += extrudingEndHandler;

		iTweenParams moveParams = new iTweenParams();
		moveParams.position = shampooBottleTargetPosition.position;
		moveParams.time = 0.5f;
		moveParams.easeType = iTween.EaseType.easeInOutBack;
		moveParams.onCompleteTarget = this.gameObject;
		// iTween calls this method by name on this object, so the string must match the method
		// below exactly.
		moveParams.onComplete = "MovingBottleToTargetComplete";
		iTween.MoveTo(shampooBottleItem.gameObject, moveParams.ToHash());
		
		iTweenParams rotateParams = new iTweenParams();
		rotateParams.rotation = shampooBottleTargetPosition.localRotation.eulerAngles;
		rotateParams.time = 0.5f;
		iTween.RotateTo(shampooBottleItem.gameObject, rotateParams.ToHash());
	}

	public void DisableTouch()
	{
		this.collider.enabled = false;
		curState = BathRoomShampooBottleState.InDock;
	}
	
	public void RemoveBottleExtrudedEvent(ShampooBottleHandler bottleExtrudedEvent)
	{
		bottleExtruded -= bottleExtrudedEvent;
	}

	public void RemoveExtrudingEndEvent(ShampooBottleHandler extrudingEndEvent)
	{
		extrudingEnd -= extrudingEndEvent;
	}
	
	public List<Vector3> GetCheckPoints()
	{
		// Updates the list built in Awake in place to the current world positions and returns that
		// same instance. Children added after Awake would index past its end.
		for(int i = 0; i < checkPointsParent.childCount; ++i)
		{
			checkPoints[i] = checkPointsParent.GetChild(i).position;
		}

		return checkPoints;
	}

	void Awake()
	{
		collider.enabled = false;
		curState = BathRoomShampooBottleState.InDock;
		this.gameObject.GetComponent<UnityInputDetectorBehaviour>().OnTouch += OnTouch;

		checkPoints = new List<Vector3>();
		for(int i = 0; i < checkPointsParent.childCount; ++i)
		{
			checkPoints.Add(checkPointsParent.GetChild(i).position);
		}
	}

	void OnDestroy()
	{
		this.gameObject.GetComponent<UnityInputDetectorBehaviour>().OnTouch -= OnTouch;
	}
	
	private void PlayBottleTopAnimation()
	{
		iTweenParams param = new iTweenParams();
		param.isLocal = true;
		param.position = bottleTop.localPosition + bottleTopMovement;
		param.time = 0.5f;
		param.easeType = iTween.EaseType.easeInOutBack;
		param.onCompleteTarget = this.gameObject;
		param.onComplete = "ExtrudeAnimationComplete";
		iTween.MoveTo(bottleTop.gameObject, param.ToHash());
	}
	
	private void ExtrudeAnimationComplete()
	{
		iTweenParams param = new iTweenParams();
		param.isLocal = true;
		// At this point the cap sits at its pushed position, so subtracting the movement returns
		// it to where it started.
		param.position = bottleTop.localPosition - bottleTopMovement;
		param.time = 0.1f;
		param.easeType = iTween.EaseType.easeInOutBack;
		param.onCompleteTarget = this.gameObject;
		param.onComplete = "BottleTopWentBack";
		iTween.MoveTo(bottleTop.gameObject, param.ToHash());
	}
	
	private void PlayBottleDisappearingAnimation()
	{
		iTweenParams param = new iTweenParams();
		param.scale = Vector3.zero;
		param.time = 0.3f;
		param.easeType = iTween.EaseType.easeInBack;
		param.onCompleteTarget = this.gameObject;
		param.onComplete = "BottleDisappeared";
		// Scales the parent object, not this one, so the whole bottle group shrinks away before
		// extrudingEnd fires.
		iTween.ScaleTo(transform.parent.gameObject, param.ToHash());
	}
	
	private void MovingBottleToTargetComplete()
	{
		if(collider != null)
		{
			collider.enabled = true;
		}
		else
		{
			Debug.LogError("Shampoo bottle should has a collider attached!");
			return;
		}
		
		curState = BathRoomShampooBottleState.Ready;
	}
	
	private void BottleDisappeared()
	{
		extrudingEnd();
	}
	
	private void BottleTopWentBack()
	{
		PlayBottleDisappearingAnimation();
	}
	
	private void OnTouch(UnityInputDetectorTouch touch)
	{
		if(curState == BathRoomShampooBottleState.Ready && BathRoomMain.Instance().pet.stateMachine.GetCurrentStateName() == StateEnum.Shower)
		{
			PlayBottleTopAnimation();
			bottleExtruded();
			// Setting InDock at once makes further touches ignored until the bottle is moved into
			// place again.
			curState = BathRoomShampooBottleState.InDock;
		}
	}
}
