/*
 * Runs the pet to a seat, which SetSitPosition must provide before the state starts. OnStart
 * pauses moods, crossfades into RunToSit, tweens the position over 0.5 and disables the nav mesh
 * agent. OnStartTurnToSit turns the pet to the seat's yaw over 30% of the current clip. The end
 * callback snaps the pet onto the seat and raises OnPetInPlace.
 */
using UnityEngine;

public class PetRunToSitState : PetBaseState
{
	public delegate void PetRunToPlaceEventHandler();

	public event PetRunToPlaceEventHandler OnPetInPlace;

	private bool isReachTarget;
	
	private Transform sitPosition;

	public PetRunToSitState()
	{		
		OnStarted += new PetStateEventHandler(OnStart);
	}
	

	private void OnStart()
	{
		pet.MoodManager.StopAllMoods ();
		RunToSitPosition ();
		DisableNavMeshAgent ();
	}

	private void DisableNavMeshAgent()
	{
		// Disables the agent only if it is enabled.
		if (pet.IsNavMeshAgentEnabled ())
		{
			pet.DisableNavMeshAgent();
		}
	}

	public void SetSitPosition(Transform sitPos)
	{
		sitPosition = sitPos;
	}
	
	private void MoveToTarget(Vector3 target, float speed)
	{	
		float moveStep = speed * Time.deltaTime;
		pet.transform.position = Vector3.MoveTowards(pet.transform.position, target, moveStep);
		pet.transform.LookAt(target);


	}
	
	private void RunToSitPosition()
	{
		pet.animationManager.CrossFadeAnimation ("RunToSit", 0.1f);
		float animationLength = pet.animationManager.GetCurrentAnimationLength (PetAnimationNames.baseLayer);
		LeanTween.move (pet.gameObject, sitPosition.position, 0.5f);
	}
	
	public void OnStartTurnToSit()
	{

		float animationLength = pet.animationManager.GetCurrentAnimationLength (PetAnimationNames.baseLayer);
		// Example: a 1-second clip gives a 0.3-second turn.
		LeanTween.rotateY (pet.gameObject, sitPosition.rotation.eulerAngles.y, animationLength * 0.3f);
	}
	
	public void OnRunToSit001End()
	{
		SitInPlace ();
		if (OnPetInPlace != null)
		{
			OnPetInPlace();
		}




	}

	private void SitInPlace()
	{
		// Snaps exactly onto the seat, so any gap left by the tween or the turn is removed.
		pet.transform.position = sitPosition.position;
		pet.transform.rotation = sitPosition.rotation;
		pet.animationManager.CrossFadeAnimation (PetAnimationNames.sit, 0.3f);
	}

	

	
}
