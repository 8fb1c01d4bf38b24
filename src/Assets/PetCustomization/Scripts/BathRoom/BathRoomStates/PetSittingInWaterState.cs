/// <summary>
/// Pauses the pet's moods and crossfades to Idle over 0.8 s while it sits in the water, restarting
/// moods when the state exits.
/// </summary>
public class PetSittingInWaterState : PetBaseState
{
    public PetSittingInWaterState()
    {
        stateName      = StateEnum.SittingInWater;
        OnStarted     += OnStart;
        OnExited      += OnExit;
    }

    private void OnStart()
    {
        BathRoomMain.Instance().pet.MoodManager.StopAllMoods();
        pet.animationManager.CrossFadeAnimation("Idle", 0.8f);
    }

    private void OnExit()
    {
        BathRoomMain.Instance().pet.MoodManager.StartAllMoods();
    }
}
