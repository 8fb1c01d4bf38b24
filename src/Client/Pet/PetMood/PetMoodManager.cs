/*
 * Owns the pet's per-mood state machines and its health state. Initialize restores both from the
 * PetStateManager, and they are written back whenever any machine reports a state change and when
 * the component is destroyed. Mood values change through AddMoodValue, which clamps them to 0–10.
 * The Start and Stop methods pause or resume the machines. Health changes fade the _SickFactor
 * shader float on the shared materials of affectRenderers through per-frame coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PetMoodManager : MonoBehaviour {
   
    [SerializeField]
	private Pet pet;

    [SerializeField]
    private PetMoodStateMachine[] stateMachines;

    /// <summary>
    /// Keyed by each machine's inspector mood name and filled only in InitializeMoodStateMachines,
    /// so lookups need Initialize to have run first.
    /// </summary>
    private Dictionary<Moods, PetMoodStateMachine> stateMachineLookup;

    public List<Renderer> affectRenderers;


    private PetStateManager stateManager;
	private MoodStateType petHealthState = MoodStateType.Healthy;

    public void Initialize()
    {        
        // The state manager must be fetched first, because both of the following steps read stored
        // data from it.
        stateManager = PetStateManager.GetManager();
        InitializeHealthState();
        InitializeMoodStateMachines();
    }

    void OnDestroy()
    {		
        StorePetMood();
    }

    

    private void InitializeMoodStateMachines()
    {
        stateMachineLookup = new Dictionary<Moods, PetMoodStateMachine>();
        foreach (PetMoodStateMachine stateMachine in stateMachines)
        {
            // The key is taken before any stored data replaces moodData. Two machines with the
            // same mood name make Dictionary.Add throw.
            Moods moodType = stateMachine.moodData.name;
            MoodDataObj storedMoodData;
            if (stateManager.GetMoodData(moodType, out storedMoodData))
            {
                stateMachine.moodData = storedMoodData;
            }
            stateMachineLookup.Add(moodType, stateMachine);

            // The handler is attached after Initial, so a state change raised inside Initial does
            // not trigger a store.
            stateMachine.Initial(pet);
            stateMachine.OnStateChanged += HandleOnMoodStateChanged;
        }
    }

    void HandleOnMoodStateChanged (PetMoodStateMachine stateMachine)
	{
        StorePetMood();
	}



    private void StoreMoodValues()
    {
        Dictionary<Moods, MoodDataObj> moodLookup = new Dictionary<Moods, MoodDataObj>();
        foreach (KeyValuePair<Moods, PetMoodStateMachine> pair in stateMachineLookup)
        {
            PetMoodStateMachine stateMachine = pair.Value;
            MoodDataObj moodData = stateMachine.moodData;
            moodLookup.Add(moodData.name, moodData);
        }
        // Builds the lookup afresh on each store and keys it by each machine's moodData.name.
        stateManager.StoreMoodDataLookup(moodLookup);
    }
   

    private void StoreHealthState()
    {        
        stateManager.StoreHealthState(petHealthState);
    }

    /// <summary>
    /// Writes moods, then health, and only then commits both to the state manager.
    /// </summary>
    private void StorePetMood()
    {
		

		StoreMoodValues ();
		StoreHealthState ();
        stateManager.Commit();
    }

    public PetMoodStateMachine[] GetStateMachines()
    {
        return stateMachines;
    }

    public bool GetStateMachine(Moods moodName, out PetMoodStateMachine stateMachine)
    {
        stateMachine = null;
        // TryGetValue sets stateMachine to null on a miss, so callers get false and null.
        bool result = stateMachineLookup.TryGetValue(moodName, out stateMachine);
        return result;
    }

	public void AddMoodValue(MoodDataObj moodData)
	{
		Moods moodName = moodData.name;
		PetMoodStateMachine stateMachine;
		if (GetStateMachine(moodName, out stateMachine))
		{
			// Example: a stored 9.5 plus 0.8 becomes 10, and 0.3 minus 0.5 becomes 0. A mood with
			// no machine is ignored.
			float newValue = Mathf.Clamp(stateMachine.moodData.value + moodData.value, 0f, 10f);
            stateMachine.moodData.value = newValue; 
		}
	}

    public void StopMoodEffect(Moods moodName)
    {
        PetMoodStateMachine stateMachine;
        if (GetStateMachine(moodName, out stateMachine))
        {
            stateMachine.OnStop();
        }
    }

    public void StopAllMoods()
    {
        // Each machine is paused before it is stopped. StartAllMoods reverses this order: it
        // unpauses and then starts, so a start hook that checks pauseAction, as HappinessState's
        // does, sees it false if OnStart reaches that hook.
        foreach (KeyValuePair<Moods, PetMoodStateMachine> pair in stateMachineLookup)
        {
            PetMoodStateMachine stateMachine = pair.Value;
            stateMachine.PauseActions();
            stateMachine.OnStop(); 
        }
    }

    public void StartMoodEffect(Moods moodName)
    {
        PetMoodStateMachine stateMachine;
        if (GetStateMachine(moodName, out stateMachine))
        {
            stateMachine.OnStart();
            stateMachine.UnpauseActions();
        }
    }

    public void StartAllMoods()
    {
        foreach (KeyValuePair<Moods, PetMoodStateMachine> pair in stateMachineLookup)
        {
            PetMoodStateMachine stateMachine = pair.Value;
            stateMachine.UnpauseActions();
            stateMachine.OnStart();
        }
    }

	private void InitializeHealthState()
	{		
		petHealthState = stateManager.GetHealthState();
		// Applies the stored health at once, without a fade: 1 when sick, 0 otherwise.
		float factor = petHealthState == MoodStateType.Sick ? 1f : 0f;
		foreach (Renderer r in affectRenderers)
		{
			r.sharedMaterial.SetFloat("_SickFactor", factor);
		}
	}

	public void StartBeingHealthy()
	{
		petHealthState = MoodStateType.Healthy;
		StartCoroutine(OnStartBeingHealthy());
	}

	public void StartBeingSick()
	{
		petHealthState = MoodStateType.Sick;
		StartCoroutine(OnStartBeingSick());

	}



	private IEnumerator OnStartBeingHealthy()
	{
		if (affectRenderers.Count > 0)
		{
			// The first renderer's material supplies the starting point for all renderers. An
			// empty list skips the fade entirely.
			float illFactor = affectRenderers[0].sharedMaterial.GetFloat("_SickFactor");
			float healthFactor = 0.5f;
			// Falls at 0.5 per second, so a full 1 reaches 0 in about 2 seconds. The loop stops
			// early if health switches back to sick.
			while (illFactor > 0f && petHealthState == MoodStateType.Healthy)
			{
				illFactor = Mathf.Clamp(illFactor - healthFactor * Time.deltaTime,0f, 1f);
				foreach (Renderer r in affectRenderers)
				{
					r.sharedMaterial.SetFloat("_SickFactor", illFactor);
				}
				// Any ordinary yield value resumes the coroutine on the next frame.
				yield return 1;
			}
		}
	}

	private IEnumerator OnStartBeingSick()
	{		
		if (affectRenderers.Count > 0)
		{
			float illFactor = affectRenderers[0].sharedMaterial.GetFloat("_SickFactor");
			float healthFactor = 1.0f;
			// Rises at 1 per second, reaching 1 from 0 in about 1 second. The loop stops if health
			// switches back to healthy.
			while (illFactor < 1f && petHealthState == MoodStateType.Sick)
			{
				illFactor = Mathf.Clamp(illFactor + healthFactor * Time.deltaTime,0f, 1f);
				foreach (Renderer r in affectRenderers)
				{
					r.sharedMaterial.SetFloat("_SickFactor", illFactor);
				}
				yield return 1;
			}
		}
	}

	public bool IsInState(MoodStateType stateName)
	{
		bool result = false;
		// The health state is checked first, then each machine's current state until one matches.
		if (petHealthState == stateName)
		{
			result = true;
		}
		else
		{
			foreach (KeyValuePair<Moods, PetMoodStateMachine> pair in stateMachineLookup)
			{
				PetMoodStateMachine stateMachine = pair.Value;
				
				if (stateMachine.GetCurrentState().name == stateName)
				{
					result = true;
					break;
				}
			}
		}	

		return result;
	}

	public List<MoodStateType> GetMoodStates()
	{
		List<MoodStateType> stateList = new List<MoodStateType>();
		// The health state always comes first, followed by one entry per machine in dictionary
		// order.
		stateList.Add (petHealthState);
		foreach(KeyValuePair<Moods ,PetMoodStateMachine> pair in stateMachineLookup)
		{
			PetMoodStateMachine stateMachine = pair.Value;

			MoodStateType stateType = stateMachine.GetCurrentState().name;
			stateList.Add(stateType);
		}
		return stateList;
	}

}
