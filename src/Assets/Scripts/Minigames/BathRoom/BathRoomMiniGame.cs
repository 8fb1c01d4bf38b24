/*
 * Base class for the bath room mini-games, whose hooks BathRoomMain calls: Enter and Exit on a
 * switch, AbnormalExit on a dock press, and StartInsideState from StartGlobalMinigame. The
 * defaults do nothing and return false. Subclasses set type, which CheckIfTotoIsOnTheWayBackToWash
 * compares against WahingGame.
 */
using UnityEngine;

public class BathRoomMiniGame : MonoBehaviour {
	public delegate void AbnormalExitHandler();

	protected BathRoomMiniGameType type;
	public BathRoomMiniGameType Type {
		get {
			return type;
		}
	}

	public virtual bool StartInsideState() {
		return false;
	}
	public virtual void Enter() {}
	public virtual void Exit() {}
	public virtual void AbnormalExit() {}

	/// <summary>
	/// Swims the pet to the washing spot, facing the spot's forward direction. On arrival,
	/// OnTotoMovedToWashingPlace switches to the playing mini-game unless a subclass overrides it.
	/// </summary>
	public virtual void MoveTotoBackToWashingPlace() {
		BathRoomMain.Instance().CheckIfTotoIsOnTheWayBackToWash();

		Debug.Log("MoveTotoBackToWashingPlace");
		PetSwimAroundState swimAroundState = new PetSwimAroundState(BathRoomMain.Instance().bathRoomWashing.washingPosition.position, true
		                                                            , BathRoomMain.Instance().bathRoomWashing.washingPosition.forward, PetEndMovingRotateType.BeforeEndByDistance
		                                                            , false);
		swimAroundState.OnCompleted += OnTotoMovedToWashingPlace;
		BathRoomMain.Instance().pet.stateMachine.StartState(swimAroundState);
	}
	public virtual void OnTotoMovedToWashingPlace() {
		BathRoomMain.Instance().SwitchToMiniGame(BathRoomMain.Instance().bathRoomPlaying);
	}
}
