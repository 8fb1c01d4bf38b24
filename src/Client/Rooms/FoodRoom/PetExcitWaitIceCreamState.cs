/*
 * Teasing wait while ice cream is held near the pet. SetIceCream must be called before the state
 * starts, because OnStart measures the head-to-ice-cream distance as maxDistance. Each late update
 * maps the current distance to a 0–1 TeasingDistance animator value. Callbacks switch between the
 * teasing, expect-before-eat and licking animations, and isExciting and isLicking keep them from
 * overriding one another. On completion, moods resume, the head collider is switched off and both
 * teasing sounds stop.
 */
using UnityEngine;

public class PetExcitWaitIceCreamState : PetBaseState
{
	private Transform iceCream;
	private PetHeadCollider headCollider;

	private float maxDistance;
	private string teasingDistance = "TeasingDistance";
	/// <summary>
	/// Distances at or below this value map to 0 after clamping.
	/// </summary>
	private float minDistance = 0.4f;

	private bool isExciting;
	private bool isLicking;
	private float rate;
	private bool playSound;
	public PetExcitWaitIceCreamState()
	{
		OnStarted += new PetStateEventHandler (OnStart);
		OnCompleted += new PetStateEventHandler(OnComplete);
	}

		
	private void OnStart()
	{
		headCollider = pet.GetComponentInChildren<PetHeadCollider> ();
			headCollider.ToggleCollider (true);
		// Uses the ice cream's height, so only horizontal separation counts.
		Vector3 headVector = new Vector3 (headCollider.transform.position.x,
		                                  iceCream.position.y, headCollider.transform.position.z);
		maxDistance = Vector3.Distance (iceCream.position, headVector);

		pet.MoodManager.StopAllMoods ();
		pet.animationManager.CrossFadeAnimation (PetAnimationNames.teasing, 0.1f);
		// Starts at 1, the far end, until the first late update recomputes it.
		pet.animationManager.SetFloat (teasingDistance, 1);
		isExciting = false;
		isLicking = false;

		playSound = true;

	}
	
	public void SetIceCream(Transform iceCream)
	{
		this.iceCream = iceCream;
	}



	public override void OnUpdate()
	{
		base.OnUpdate ();
	}


	public override void OnLateUpdate()
	{
		base.OnLateUpdate ();
		UpdateTeasingDistance();
	}

	private void UpdateTeasingDistance()
	{		
		Vector3 headVector = new Vector3 (headCollider.transform.position.x,
		                                iceCream.position.y, headCollider.transform.position.z);
		float distance = Vector3.Distance (iceCream.position, headVector);
		distance = Mathf.Clamp (distance, minDistance, maxDistance);

		// Example: with a minimum of 0.4, a maximum of 1.4 and a distance of 0.9, the rate is 0.5.
		rate = (distance - minDistance) / (maxDistance - minDistance);
		pet.animationManager.SetFloat (teasingDistance, rate);
	}

	private void OnComplete()
	{
		pet.MoodManager.StartAllMoods ();
		headCollider.ToggleCollider (false);
		pet.SoundManager.Stop ("teasingfar", 0.0f);
		pet.SoundManager.Stop ("teasingclose", 0.0f);

	}


	public void OnPuttingSprinkles()
	{	
		// Skipped while already excited or while expect-before-eat is playing, so repeated
		// sprinkles do not restart the animation.
		if (!isExciting && !pet.animationManager.IsAnimationPlaying(PetAnimationNames.expectBeforeEat))
		{
			isExciting = true;
			pet.animationManager.CrossFadeAnimation(PetAnimationNames.expectBeforeEat, 0.3f);		
		}
	}
	public void OnExpectBeforeEatStart()
	{
		isExciting = true;
	}
	public void OnExpectBeforeEatEnd()
	{
		isExciting = false;
		// Returns to teasing only when not licking. Otherwise StopLicking restores it later.
		if (!isLicking)
		{
			pet.animationManager.CrossFadeAnimation(PetAnimationNames.teasing, 0.1f);
		}
	}

	public void StartLicking()
	{
		isLicking = true;
		pet.animationManager.CrossFadeAnimation ("LickIceCream", 0.3f);
	}

	public void StopLicking()
	{
		isLicking = false;
		pet.animationManager.CrossFadeAnimation (PetAnimationNames.teasing, 0.3f);
	}

	public void OnLicking()
	{
		FoodRoomIceCream iceCreamObj = iceCream.GetComponent<FoodRoomIceCream>();
		iceCreamObj.OnLicked();
	}

	public void OnTeasing()
	{
		// playSound is set true on each start, so teasingfar plays once per entry.
		if (playSound)
		{
		pet.SoundManager.Play("teasingfar", 0.8f, false, 0.0f);
		playSound = false;
		}
	}






}
