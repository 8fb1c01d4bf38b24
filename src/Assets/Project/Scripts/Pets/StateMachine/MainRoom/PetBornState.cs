/// <summary>
/// Keeps moods stopped while the pet sits in its egg; ComeOut plays the break-out animation, whose
/// finish event completes the state and restarts moods.
/// </summary>
public class PetBornState : PetBaseState
{
	public PetBornState() : base(){
		OnStarted += OnStart;
		OnCompleted += OnComplete;
	}
	
	private void OnStart(){
		pet.MoodManager.StopAllMoods();
		pet.animationManager.CrossFadeAnimation("SitInEgg", 0.3f);
	}
	
	private void OnComplete(){
		pet.MoodManager.StartAllMoods();
	}
	
	public void ComeOut(){
		pet.animationManager.CrossFadeAnimation("BreakEggOut", 0.3f);
	}
	
	public void OnBreakEggOutFinish(){
		OnStateComplete();
	}
}
