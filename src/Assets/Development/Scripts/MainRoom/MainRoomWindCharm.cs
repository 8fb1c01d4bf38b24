/*
 * Plays a wind charm's shake on touch and makes the pet watch it. A touch plays a sound and the
 * touch animation, and turns the pet's head to follow the charm. After the animation's length, the
 * head stops following and the charm returns to idle.
 */
using UnityEngine;

public class MainRoomWindCharm : MonoBehaviour 
{
	Animation animation;
	UnityInputDetectorBehaviour inputDetector;
	
	[SerializeField]
	Pet pet;
	
	void Start () 
	{		
		animation = GetComponentInChildren<Animation>();
		inputDetector = GetComponentInChildren<UnityInputDetectorBehaviour>();
		inputDetector.OnTouchAndRelease += OnTouch;

	}
	
	
	void Update () 
	{
	}

	public void DisableTouch ()
	{
		ToggleTouch(false);
	}

	public void EnableTouch ()
	{
		ToggleTouch(true);
	}

	void ToggleTouch (bool isEnabled)
	{
		// Switches the collider on the input detector's object, so touches stop reaching the charm
		// while it is disabled.
		inputDetector.GetComponent<Collider>().enabled = isEnabled;
	}

	void PlayIdle ()
	{
		animation.CrossFade("windCharmIdle");		
	}
	
	void OnTouch(UnityInputDetectorTouch touch)
	{		
		PlayTouch();
	}
	void PlayTouch ()
	{
		RoomActivityController.GetController().GetSoundManager().PlayOneShot("dreamcatcher", 0.6f);
		animation.CrossFade("windCharmTouch");
		
		float animationLength = animation["windCharmTouch"].length;
		
		Invoke("OnShakeEnd", animationLength);
		
		pet.HeadController.FollowTarget(transform);
	}
	
	void OnShakeEnd ()
	{
		pet.HeadController.StopFollowingTarget();
		PlayIdle();
	}
}
