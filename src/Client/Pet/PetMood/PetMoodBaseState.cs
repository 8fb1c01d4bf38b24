/*
 * Base component for one mood state. SetupReference links the state to the pet, to the pet's mood
 * manager and to the state machine registered for moodType. OnEnter and OnExit route to
 * overridable start and stop hooks. Unless paused, OnUpdate turns each affectedMoods rate into a
 * per-frame delta and adds it through the mood manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetMoodBaseState : MonoBehaviour
{
    public Moods moodType;
    public MoodStateType name;
    public NewMoodRange moodRange = new NewMoodRange();
    public List<MoodDataObj> affectedMoods = new List<MoodDataObj>();

    protected Pet pet;
    protected PetMoodManager moodManager;
    protected PetMoodStateMachine ownerStateMachine;

    public bool pauseAction { get; private set; }

    
    private float timeFactor;
    void Start()
    {
        // Makes each affectedMoods value a rate per 60 seconds. The field stays 0 until Start
        // runs, so updates before Start add nothing.
        timeFactor = 1.0f / 60.0f;
    }

	public void SetupReference(Pet pet)
    {
        this.pet = pet;
        moodManager = pet.MoodManager;
        PetMoodStateMachine stateMachine;
		// If no machine is registered for moodType, ownerStateMachine keeps its previous value,
		// which is null on a fresh state.
		if (moodManager.GetStateMachine (moodType, out stateMachine))
		{
			ownerStateMachine = stateMachine;
		}
    }

	public void OnEnter()
	{		
		OnStartActions();
	}

	public void OnExit()
	{		
		OnStopActions();
	}

    public void PauseAction()
    {
        pauseAction = true;
    }

    public void UnpauseAction()
    {
        pauseAction = false;
    }

    public virtual void OnUpdate()
    {
        if (!pauseAction)
        {
            foreach (MoodDataObj data in affectedMoods)
            {
                // Example: a rate of 6 with a deltaTime of 0.02 gives 6 × (1/60) × 0.02 = 0.002
                // for this frame. The manager then clamps the resulting total.
                float value = data.value * timeFactor * Time.deltaTime;
                MoodDataObj moodData = new MoodDataObj(data.name, value);                
                moodManager.AddMoodValue(moodData);
            }
        }
    }

    public virtual void OnLateUpdate()
    {

    }

    protected virtual void OnStartActions()
    {

    }
    protected virtual void OnStopActions()
    {

    }
}
