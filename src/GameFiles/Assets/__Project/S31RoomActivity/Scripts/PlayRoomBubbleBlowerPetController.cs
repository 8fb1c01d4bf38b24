/*
 * Drives the pet during the bubble activity. MoveInToto attaches collider prefabs to the pet and
 * runs it to the start position. Each time the pet becomes free, it jumps at an arrived bubble,
 * watches one flying in, or waits. Bubble container events move a waiting pet to watching and a
 * watching pet to jumping. TryCancel stops at once except mid-jump, where it waits for the jump to
 * finish, then removes the colliders and raises OnCancelled.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayRoomBubbleBlowerPetController : MonoBehaviour
{
	[SerializeField]
	List<PlayRoomBubbleBlowerPetCollider> petColliderPrefabs;
	/// <summary>
	/// Instances attached to the pet for the current run; DetachPetColliders destroys and clears
	/// them.
	/// </summary>
	List<PlayRoomBubbleBlowerPetCollider> petColliders = new List<PlayRoomBubbleBlowerPetCollider>();
	[SerializeField]
	PlayRoomBubbleContainer bubbleContainer;
	[SerializeField]
	Transform petStartPosition;

	Pet pet;
	PetStateMachine petStateMachine;
	public delegate void PlayRoomBubbleBlowerPetControllerHandler();
	public event PlayRoomBubbleBlowerPetControllerHandler OnCancelled;

	enum PetCotrollerState
	{
		Idle,
		TotoMovingIn,
		TotoWaitsForBubble,
		TotoWatching,
		TotoJumping,
		Cancelling
	}
	/// <summary>
	/// Starts as Idle, the first enum value, which MoveInToto requires.
	/// </summary>
	PetCotrollerState state;

	void Start()
	{
		bubbleContainer.OnBubbleFlyingIn += HandleOnBubbleFlying;
		bubbleContainer.OnBubbleArrived += HandleOnBubbleArrived;
	}

	public void SetPet(Pet pet)
	{
		this.pet = pet;
		petStateMachine = pet.stateMachine;
	}

	void AttachPetColliders()
	{
		foreach(var petColliderPrefab in petColliderPrefabs)
		{
			PlayRoomBubbleBlowerPetCollider collider = (PlayRoomBubbleBlowerPetCollider)Instantiate(petColliderPrefab);
			pet.Attach(collider.transform, collider.GetColliderAttachPointType());
			petColliders.Add(collider);
		}
	}

	void DetachPetColliders()
	{
		foreach(var collider in petColliders)
		{
			Destroy(collider.gameObject);
		}
		petColliders.Clear();
	}

	bool AssertState(PetCotrollerState state)
	{
		bool isEqual = this.state == state;
		return isEqual;
	}

	void SetState(PetCotrollerState state)
	{
		this.state = state;
	}


	bool AssertBubbleJumpable(PlayRoomBubble bubble)
	{
		bool isJumpable = false;
		if(bubble != null)
		{
			float petHeight = petStateMachine.transform.position.y ;
			// Example: a bubble at (2, 1.5, 3) with the pet at height 0 is tested at (2, 0, 3).
			Vector3 bubblePositionJumpable = Vector3Helper.ModifyY(bubble.transform.position, petHeight);
			NavMeshHit hit;
			// A zero search distance with area mask 1 succeeds only when that point lies on the
			// navigation mesh in that area, meaning the pet can stand under the bubble.
			if (NavMesh.SamplePosition(bubblePositionJumpable, out hit, 0.0f, 1))
			{
				isJumpable = true;
			}
		}
		return isJumpable;
	}

	void HandleOnBubbleArrived(PlayRoomBubble bubble)
	{
		if (AssertBubbleJumpable(bubble))
		{
			// Outside TotoWatching the arrival is not acted on here.
			if (AssertState(PetCotrollerState.TotoWatching))
			{
				StartTotoJumpingState(bubble);
			}
		}
		else
		{
			// A bubble the pet cannot reach is flown out whatever the pet is doing.
			bubbleContainer.FlyOutBubble(bubble);
		}
	}

	void HandleOnBubbleFlying(PlayRoomBubble bubble)
	{
		if (AssertState(PetCotrollerState.TotoWaitsForBubble))
		{
			StartTotoWatchingState(bubble);
		}
	}

	public void MoveInToto()
	{
		if (AssertState(PetCotrollerState.Idle))
		{
			SetState(PetCotrollerState.TotoMovingIn);
			AttachPetColliders();
			PetPlayRoomRunToState petPlayRoomRunToState = new PetPlayRoomRunToState();
			petPlayRoomRunToState.SetWalkingDestination(petStartPosition.position);
			petPlayRoomRunToState.EnableRotateBehaviour(petStartPosition);
			// When the run ends, OnTotoFree picks the next action or finishes a pending cancel.
			petPlayRoomRunToState.OnCompleted += OnTotoFree;
			petStateMachine.StartState(petPlayRoomRunToState);
		}
	}

	public void TryCancel()
	{
		switch(state)
		{
			case PetCotrollerState.TotoMovingIn :
			case PetCotrollerState.TotoWaitsForBubble :
			case PetCotrollerState.TotoWatching :
				CancelTotoAction();
			break;
			case PetCotrollerState.TotoJumping :
				// A jump is not interrupted; OnTotoFree finishes the cancel when the jump
				// completes.
				SetState(PetCotrollerState.Cancelling);

			break;
		}
	}

	void CancelTotoAction()
	{
		// Returns to Idle before raising OnCancelled, which the activity uses to complete, so a
		// later MoveInToto is accepted.
		SetState(PetCotrollerState.Idle);
		DetachPetColliders();
		if (OnCancelled != null)
		{
			OnCancelled();
		}
	}

	void OnTotoFree()
	{
		// Idle means the run was already cancelled, so a late completion callback does nothing.
		if (AssertState(PetCotrollerState.Cancelling))
		{
			CancelTotoAction();
		}
		else if (!AssertState(PetCotrollerState.Idle))
		{
			ContinueChasingBubbles();
		}
	}

	void ContinueChasingBubbles()
	{
		bool hasBubblesArrived = bubbleContainer.HasBubblesArrived();
		if (hasBubblesArrived)
		{
			PlayRoomBubble bubbleArrived = bubbleContainer.GetBubbleArrived();
			StartTotoJumpingState(bubbleArrived);
		}
		else
		{
			bool hasBubblesFlyingIn = bubbleContainer.HasBubblesFlyingIn();
			if (hasBubblesFlyingIn)
			{
				PlayRoomBubble bubbleFlyingIn = bubbleContainer.GetBubbleFlyingIn();
				StartTotoWatchingState(bubbleFlyingIn);
			}
			else
			{
				StartTotoWaitingState();
			}
		}
	}

	void StartTotoWaitingState()
	{
		SetState(PetCotrollerState.TotoWaitsForBubble);
		// This state has no completion handler; the pet leaves it only through
		// HandleOnBubbleFlying or a cancel.
		PetPlayRoomBubbleWaitingState petPlayRoomBubbleWaitingState = new PetPlayRoomBubbleWaitingState(petStartPosition);
		petStateMachine.StartState(petPlayRoomBubbleWaitingState);
	}

	void StartTotoWatchingState(PlayRoomBubble bubble)
	{
		SetState(PetCotrollerState.TotoWatching);
		PetPlayRoomBubbleWatchingState petPlayRoomBubbleWatchingState = new PetPlayRoomBubbleWatchingState(bubble);
		petPlayRoomBubbleWatchingState.OnCompleted += HandleOnCompletedTotoWatching;
		petStateMachine.StartState(petPlayRoomBubbleWatchingState);
	}

	void StartTotoJumpingState(PlayRoomBubble bubble)
	{
		SetState(PetCotrollerState.TotoJumping);
		PetPlayRoomBubbleJumpState petPlayRoomBubbleJumpState = new PetPlayRoomBubbleJumpState(bubble);
		petPlayRoomBubbleJumpState.OnCompleted += HandleOnCompletedJumpingState;
		// A failed jump sends the bubble away.
		petPlayRoomBubbleJumpState.OnJumpAtBubbleFailed += HandleOnJumpAtBubbleFailed;
		petStateMachine.StartState(petPlayRoomBubbleJumpState);
	}

	void HandleOnJumpAtBubbleFailed(PlayRoomBubble bubble)
	{
		bubbleContainer.FlyOutBubble(bubble);
	}

	void HandleOnCompletedJumpingState()
	{
		OnTotoFree();
	}

	void HandleOnCompletedTotoWatching()
	{
		OnTotoFree();
	}
}
