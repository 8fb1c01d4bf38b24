/*
 * OnEnter and OnExit raise OnStarted and OnExited. Subclasses hook those events and call
 * OnStateComplete to raise OnCompleted. The update methods do nothing unless overridden. SetPet
 * must come first, because start handlers use pet.
 */
using UnityEngine;

public class PetBaseState
{
	public delegate void PetStateEventHandler();

	public event PetStateEventHandler OnStarted;

	public event PetStateEventHandler OnCompleted;

	public event PetStateEventHandler OnExited;

	protected Pet pet;

	public StateEnum stateName = StateEnum.None;

	public void SetPet(Pet pet)
	{
		this.pet = pet;
	}

	public virtual void OnEnter()
	{
		RaiseEvent(OnStarted);
	}

	public virtual void OnExit()
	{
		RaiseEvent(OnExited);
	}

	public virtual void OnUpdate()
	{
	}

	public virtual void OnLateUpdate()
	{
	}

	public virtual void OnFixedUpdate()
	{
	}

	protected void OnStateComplete()
	{
		RaiseEvent(OnCompleted);
	}

	private void RaiseEvent(PetStateEventHandler handler)
	{
		if (handler != null)
		{
			handler();
		}
	}
}
