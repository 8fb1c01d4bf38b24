/*
 * Hygiene mood state. On start it plays or stops the fly effect according to hasFlies and takes
 * the mood manager's renderer list. Each update applies the base mood change and then sets
 * _DirtyFadeFactor on those renderers.
 */
using UnityEngine;
using System.Collections.Generic;

public class HygieneState : PetMoodBaseState {

	[SerializeField]
	private bool hasFlies;

    private List<Renderer> affectedRenderers;

    public HygieneState()
    {
		
    }

    protected override void OnStartActions()
    {
        affectedRenderers = pet.MoodManager.affectRenderers;

        if (hasFlies)
        {
            pet.EffectManager.PlayFliesEffect();
        }
        else
        {
            pet.EffectManager.StopFliesEffect();
        }
    }

	protected override void OnStopActions()
	{
		
	}
    
    public override void OnUpdate()
    {
        base.OnUpdate();
        // Rises as the mood value falls. Example: with a range of 0–10, a value of 10 gives 0 and
        // a value of 2 gives 0.8.
        float mudValue = 1f- ownerStateMachine.moodData.value / (ownerStateMachine.totalMoodRange.Max - ownerStateMachine.totalMoodRange.Min);
        foreach (Renderer r in affectedRenderers)
        {
            r.sharedMaterial.SetFloat("_DirtyFadeFactor", mudValue);
        }


    }

}
