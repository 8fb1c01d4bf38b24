/*
 * Mood state that drives the pet's body blend shape from the owning machine's mood value on every
 * late update. blendShapeManager is taken from the pet on start.
 */
using UnityEngine;

public class BodySizeState : PetMoodBaseState {

	protected BlendShapeManager blendShapeManager;

	public BodySizeState()
	{

	}

    protected override void OnStartActions()
    {
		blendShapeManager = pet.blendShapeManager;
    }

	protected override void OnStopActions()
	{
		
	}

    public override void OnLateUpdate()
    {        
        // Scales by 100 over the range width. Example: with a range of 0–10, a value of 5 gives
        // 50.
        float moodValue = ownerStateMachine.moodData.value * (100f / (ownerStateMachine.totalMoodRange.Max - ownerStateMachine.totalMoodRange.Min));
        blendShapeManager.ChangeBodyShape(moodValue, 0f);

    }



}
