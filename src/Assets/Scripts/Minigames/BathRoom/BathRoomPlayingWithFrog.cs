/*
 * Runs the frog mini-game. StartFrogActivity sets MoveToPos before switching here, Enter swims the
 * pet to that point, and on arrival a random stay of 1 to 3 s begins. Update counts the stay up
 * from a negative value and, on reaching zero, sends the pet back to the washing spot, which ends
 * in the playing mini-game. Exit and AbnormalExit zero the counter, which cancels a pending stay.
 */
using UnityEngine;

public class BathRoomPlayingWithFrog : BathRoomMiniGame {
	[SerializeField]
	private Transform treeHoleDraggingCollider;
	[SerializeField]
	private Transform treeHoleBackCollider;
	[SerializeField]
	private BathRoomFrog frog;

	private Vector3 moveToPos;
	private Vector3 treeHoleOriginalPos;
	private Vector3 treeHoleBackColliderOriginalPos;
	
	/// <summary>
	/// Negative while a stay is counting down; zero or above means no stay is pending.
	/// </summary>
	private float accTimeStaying = 0f;

	public Vector3 MoveToPos {
		set {
			moveToPos = value;
		}
	}
	
	public override void Enter() {
		PetSwimAroundState state = new PetSwimAroundState(moveToPos, true, BathRoomMain.Instance().bathRoomWashing.washingPosition.forward
		                                                  , PetEndMovingRotateType.BeforeEndByDistance
		                                                  , false);
		state.OnCompleted += OnSwimedToTarget;
		BathRoomMain.Instance().pet.stateMachine.StartState(state);
	}

	public override void Exit() {
		accTimeStaying = 0f;
	}

	public override void AbnormalExit() {
		accTimeStaying = 0f;
	}

	public void HideTreeHoleDraggingCollider() {
		// The collider is hidden by moving it far away rather than disabling it.
		// ShowTreeHoleDraggingCollider restores the position recorded in Start.
		treeHoleDraggingCollider.position = new Vector3(0f, 0f, 10000f);
	}
	public void ShowTreeHoleDraggingCollider() {
		treeHoleDraggingCollider.position = treeHoleOriginalPos;
	}
	public void PushToysInHole() {
		// The back collider jumps to a fixed start point and tweens linearly for 0.2 s to a second
		// point. LeanTween then calls MoveTreeBackColliderBack by name on this object, which
		// restores the recorded position.
		treeHoleBackCollider.position = new Vector3(-2.358f, 2.37f, 3.08f);
		
		LeanTweenParams param = new LeanTweenParams();
		param.easeType = LeanTweenType.linear;
		param.onCompleteTarget = gameObject;
		param.onComplete = "MoveTreeBackColliderBack";
		LeanTween.move(treeHoleBackCollider.gameObject, new Vector3(-1.44f, 2.34f, 2.32f), 0.2f, param.ToHash());
	}

	public bool IsFrogOutOfTree() {
		// Any status other than IdleInTree counts as out of the tree.
		return frog.Status != BathRoomFrogStatus.IdleInTree;
	}

	public Transform GetFrogTransform() {
		return frog.transform;
	}

	private void MoveTreeBackColliderBack(){
		treeHoleBackCollider.position = treeHoleBackColliderOriginalPos;
	}

	private void Start () {
		type = BathRoomMiniGameType.PlayingWithFrog;

		frog.onFrogInTreeTouched += OnFrogInTreeTouched;
		// Original positions are recorded before the dragging collider is hidden, so Show can
		// restore it.
		treeHoleOriginalPos = treeHoleDraggingCollider.position;
		treeHoleBackColliderOriginalPos = treeHoleBackCollider.position;

		HideTreeHoleDraggingCollider();
	}

	private void Update () {
		if(accTimeStaying < 0f) {
			accTimeStaying += Time.deltaTime;

			// Fires only once, because after this frame the counter is no longer negative.
			if(accTimeStaying >= 0f) {
				MoveTotoBackToWashingPlace();
			}
		}
	}

	private void OnSwimedToTarget() {
		accTimeStaying = - Random.Range(1f, 3f);
	}

	private void OnFrogInTreeTouched() {
		// The head follows the frog only while the pet is playing with toys or swimming.
		if( BathRoomMain.Instance().pet.stateMachine.GetCurrentStateName() == StateEnum.PlayingWithToys || BathRoomMain.Instance().pet.stateMachine.GetCurrentStateName() == StateEnum.SwimAround) {
			BathRoomMain.Instance().pet.HeadController.FollowTarget(frog.transform);
			BathRoomMain.Instance().pet.HeadController.SetLockEyes(false);
			BathRoomMain.Instance().pet.HeadController.SetLockHead(false);
		}
	}
}
