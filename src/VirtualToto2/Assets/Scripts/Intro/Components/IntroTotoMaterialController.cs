/*
 * Sets shader floats on every listed material from the saved pet state when Initialize runs.
 * _SickFactor is 1 when health is Sick and 0 otherwise, and _DirtyFadeFactor is derived from the
 * hygiene value.
 */
using UnityEngine;
using System.Collections.Generic;

public class IntroTotoMaterialController : MonoBehaviour
{
    [SerializeField]
    private List<Material> affectedMaterials;

    private PetStateManager stateManager;

    // Use this for initialization
    public void Initialize()
    {
        stateManager = PetStateManager.GetManager();
        InitializeHealthState();
        InitializeHygieneState();
    }

    private void InitializeHealthState()
    {
        MoodStateType healthState = stateManager.GetHealthState();
        float sickFactor = healthState == MoodStateType.Sick ? 1f : 0;
        foreach (Material material in affectedMaterials)
        {
            material.SetFloat("_SickFactor", sickFactor);
        }
    }

    private void InitializeHygieneState()
    {
        MoodDataObj hygieneData;

        if (stateManager.GetMoodData(Moods.Hygiene, out hygieneData))
        {
            // The factor falls as hygiene rises: a value of 10 gives 0, 4 gives 0.6 and 0 gives 1.
            // If no hygiene data is found, the materials keep their current _DirtyFadeFactor.
            float fadeFactor = (1f - hygieneData.value / 10f);
            foreach (Material material in affectedMaterials)
            {
                material.SetFloat("_DirtyFadeFactor", fadeFactor);
            }
        }
    }
}
