/*
 * MonoBehaviour that holds the pet's single current state and passes Unity's Update, FixedUpdate
 * and LateUpdate to it while one is set. StartState exits the old state, keeps it as the previous
 * one, gives the new state the pet and enters it. Animation events reach the current state by
 * method name through reflection.
 */
using System;
using System.Reflection;
using UnityEngine;

public class PetStateMachine : MonoBehaviour
{
	[SerializeField]
	private Pet pet;

	private PetBaseState currentState;

	private PetBaseState previousState;

	private void Start()
	{
		if (pet == null)
		{
			Debug.LogError("Pet State Machine Error: Cannot find pet");
		}
	}

	public void Update()
	{
		if (AssertCurrentState())
		{
			currentState.OnUpdate();
			OnUpdate();
		}
	}

	public void OnUpdate()
	{
	}

	public void FixedUpdate()
	{
		if (AssertCurrentState())
		{
			currentState.OnFixedUpdate();
			OnFixedUpdate();
		}
	}

	public void OnFixedUpdate()
	{
	}

	public void LateUpdate()
	{
		if (AssertCurrentState())
		{
			currentState.OnLateUpdate();
		}
	}

	public void OnStateEvent(string functionName)
	{
		Type type = currentState.GetType();
		// This overload finds only public methods, and they are called with no arguments. A name
		// that is not found only logs a warning.
		MethodInfo method = type.GetMethod(functionName);
		if (method != null)
		{
			method.Invoke(currentState, null);
		}
		else
		{
			Debug.LogWarning("Mecanim Event Reciever warning: Can't find method " + functionName + " in class " + type);
		}
	}

	public void OnAnimationEvent(string functionName)
	{
		OnStateEvent(functionName);
	}

	private bool AssertCurrentState()
	{
		bool result = currentState != null;
		return result;
	}

	public void StartState(PetBaseState state)
	{
		// A null state is ignored, and the current state keeps running.
		if (state != null)
		{
			if (AssertCurrentState())
			{
				currentState.OnExit();
			}
			previousState = currentState;
			currentState = state;
			currentState.SetPet(pet);
			currentState.OnEnter();
		}
	}

	public StateEnum GetCurrentStateName()
	{
		return GetStateName(currentState);
	}

	public StateEnum GetPreviousStateName()
	{
		return GetStateName(previousState);
	}

	private StateEnum GetStateName(PetBaseState state)
	{
		StateEnum result = StateEnum.None;
		if (state != null)
		{
			result = state.stateName;
		}
		return result;
	}
}
