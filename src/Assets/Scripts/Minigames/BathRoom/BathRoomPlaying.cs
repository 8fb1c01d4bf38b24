/*
 * Runs the toy-playing mini-game. Enter puts the pet into the playing-with-toys state and relays
 * pet taps as an animation event. Nav touches move the pet through a swim state, with a one-second
 * cooldown kept in Update. The class also tracks which toys have entered the pool, giving a reward
 * for each new one, and adjusts their floating force and wave motion when bubbles switch on or
 * off.
 */
using UnityEngine;
using System.Collections.Generic;

public class BathRoomPlaying : BathRoomMiniGame {
	/// <summary>
	/// Created in Start, so adding toys or switching bubbles must happen after Start has run.
	/// </summary>
	private List<BathRoomToy> toysInPool;

	public Collider waterAreaCollider;
	public Collider totoHeadDraggingCollider;
	public BathRoomToy[] allToys;
	/// <summary>
	/// Zero or above means a move is allowed; an accepted move sets it to -1, and Update counts it
	/// back up.
	/// </summary>
	private float timeIntervalToMoveToto;
	
	public override void Enter() {
		// register event for petbody in order to receive touch step, resume from face animation
		BathRoomMain.Instance().totoCollider.OnTouchEvent += OnPetTap;

		BathRoomMain.Instance().pet.stateMachine.StartState(new PetPlayingWithToysState() );
	}
	/// <summary>
	/// Exit only unsubscribes the tap handler and leaves the pet's state to the next mini-game.
	/// </summary>
	public override void Exit() {
		BathRoomMain.Instance().totoCollider.OnTouchEvent -= OnPetTap;
	}
	
	private void OnPetTap(UnityInputDetectorTouch touch) {
		// The tap is forwarded by message name to the pet's OnAnimationEvent method, with OnPetTap
		// as the argument.
		BathRoomMain.Instance().pet.SendMessage("OnAnimationEvent", "OnPetTap");
	}
	
	/// <summary>
	/// Returns false without restarting anything when the pet is already playing with toys.
	/// </summary>
	public override bool StartInsideState() {
		if(BathRoomMain.Instance().pet.stateMachine.GetCurrentStateName() == StateEnum.PlayingWithToys) {
			return false;
		}
		
		BathRoomMain.Instance().pet.stateMachine.StartState(new PetPlayingWithToysState() );
		return true;
	}

	/// <summary>
	/// Duplicates are skipped, so each toy is rewarded only the first time it enters the pool.
	/// </summary>
	public void AddToyToPool(BathRoomToy toy) {
		bool isFound = false;
		foreach(BathRoomToy floater in toysInPool) {
			if(floater == toy) {
				isFound = true;
				break;
			}
		}
		
		if(!isFound) {
			toysInPool.Add(toy);
			
			RewardManager.GetRewardManager().GiveReward(BathRoomMain.Instance().rewards.floatingToysReward);
		}
	}
	
	/// <summary>
	/// Returns the live list, not a copy.
	/// </summary>
	public List<BathRoomToy> GetAllToysInPool() {
		return toysInPool;
	}

	public void NavTouched(Vector3 touchPoint) {
		ExecuteMovingTouch(touchPoint);
	}

	/// <summary>
	/// Checks every toy in allToys, not only those in the pool.
	/// </summary>
	public bool IsAnyToyDragged() {
		foreach(BathRoomToy toy in allToys) {
			if(toy.GetCurrentStatus() == BathRoomToyStatus.IsDragged) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Compared with BubblesOff, bubbles raise the random float force from 6 to 18, shorten its
	/// interval from 4 to 1.5 s, and raise wave scale from 0.03 to 0.05 and wave speed from 2 to 4.
	/// Each pool toy needs a BathRoomWave component.
	/// </summary>
	public void BubblesOn() {
		foreach(BathRoomToy toy in BathRoomMain.Instance().bathRoomPlaying.GetAllToysInPool() ) {
			toy.RandomForceWhileFloating = 18f;
			toy.TimeToAddForceWhileFloating = 1.5f;
			
			toy.GetComponent<BathRoomWave>().ChangeWaveScale(0.05f);
			toy.GetComponent<BathRoomWave>().ChangeWaveSpeed(4f);
		}
	}
	public void BubblesOff() {
		foreach(BathRoomToy toy in BathRoomMain.Instance().bathRoomPlaying.GetAllToysInPool() ) {
			toy.RandomForceWhileFloating = 6f;
			toy.TimeToAddForceWhileFloating = 4f;
			
			toy.GetComponent<BathRoomWave>().ChangeWaveScale(0.03f);
			toy.GetComponent<BathRoomWave>().ChangeWaveSpeed(2f);
		}
	}
	
	private void Start () {
		type = BathRoomMiniGameType.PlayingToysGame;
		// The water collider stays disabled except while IsTargetingWaterArea runs.
		waterAreaCollider.enabled = false;
		toysInPool = new List<BathRoomToy>();

		// The head-dragging collider is reparented to the pet at a fixed local offset, so it
		// follows the pet.
		totoHeadDraggingCollider.transform.parent = BathRoomMain.Instance().pet.transform;
		totoHeadDraggingCollider.transform.localPosition = new Vector3(0.01f, 2.38f, 0.1f);
	}

	private void Update() {
		// Counting stops once the value reaches zero or more.
		if(timeIntervalToMoveToto < 0f) {
			timeIntervalToMoveToto += Time.deltaTime;
		}

	}

	private bool IsTargetingWaterArea(Vector3 screenPoint) {
		bool isRayAtCollider = false;
		
		// Enabled only for this raycast and disabled again right after it.
		waterAreaCollider.enabled = true;
		Ray ray = Camera.main.ScreenPointToRay(screenPoint);
		RaycastHit hit;
		
		if (waterAreaCollider.Raycast(ray, out hit, Mathf.Infinity)) {
			isRayAtCollider = true;
		}
		waterAreaCollider.enabled = false;
		
		return isRayAtCollider;
	}

	private void ExecuteMovingTouch(Vector3 point) {
		if(timeIntervalToMoveToto >= 0f) {
			// A touch within roughly one second of the last accepted one is ignored. The very
			// first touch passes, because the field starts at 0.
			timeIntervalToMoveToto = -1f;
			PetSwimAroundState state = new PetSwimAroundState(point, true, 
			                                                  BathRoomMain.Instance().bathRoomWashing.washingPosition.forward
			                                                  , PetEndMovingRotateType.BeforeEndByDistance,
			                                                  true);
			BathRoomMain.Instance().pet.stateMachine.StartState(state);
		}
	}

	private float GetDistanceToDestination(Vector3 dest) {
		// Enables the agent only long enough to set the destination and measure the straight-line
		// distance from the pet to it, then disables it again.
		BathRoomMain.Instance().pet.GetNavMeshAgent().enabled = true;
		
		BathRoomMain.Instance().pet.GetNavMeshAgent().SetDestination(dest);
		
		float dist = Vector3.Distance(BathRoomMain.Instance().pet.transform.position, BathRoomMain.Instance().pet.GetNavMeshAgent().destination);
		BathRoomMain.Instance().pet.GetNavMeshAgent().enabled = false;
		
		return dist;
	}

}
