/*
 * Happiness state that runs the base layer fade-in and then has the mood manager begin the sick
 * fade.
 */
using UnityEngine;

public class HappinessSickState : HappinessState {	

	public HappinessSickState()
	{
		
	}
	
	protected override void OnStartActions()
	{
		base.OnStartActions ();	
		pet.MoodManager.StartBeingSick ();
	}
	
	protected override void OnStopActions()
	{
		base.OnStopActions ();
	}
}
