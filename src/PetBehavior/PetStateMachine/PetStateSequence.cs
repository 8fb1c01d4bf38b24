/*
 * First-in, first-out holder of pet states to run one after another. GetNextState hands them out
 * in the order they were added and returns null once empty, which StartState ignores.
 */
using System.Collections.Generic;

public class PetStateSequence
{
	private Queue<PetBaseState> states;

	public PetStateSequence()
	{
		states = new Queue<PetBaseState>();
	}

	public PetStateSequence(PetBaseState state)
	{
		states = new Queue<PetBaseState>();
		AddState(state);
	}

	public PetStateSequence(List<PetBaseState> stateList)
	{
		states = new Queue<PetBaseState>();
		AddState(stateList);
	}

	public void AddState(PetBaseState state)
	{
		states.Enqueue(state);
	}

	public void AddState(List<PetBaseState> stateList)
	{
		// Items keep the list's order, and null entries are queued as they are.
		foreach (PetBaseState state in stateList)
		{
			states.Enqueue(state);
		}
	}

	public PetBaseState GetNextState()
	{
		if (states.Count > 0)
		{
			return states.Dequeue();
		}
		return null;
	}

	public void ClearAll()
	{
		states.Clear();
	}

	public int GetCount()
	{
		return states.Count;
	}
}
