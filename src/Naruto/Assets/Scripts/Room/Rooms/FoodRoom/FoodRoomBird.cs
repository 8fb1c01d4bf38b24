/*
 * Drives one perched bird that turns to face the pet and plays its idle clip at random moments. On
 * request it flies a short (busy) or long (play) LeanTween path and then returns to where it
 * started. A flight is a chain of tween callbacks named by string: MoveToPoint reaches the path's
 * first point, FlyOnBusyPath or FlyOnPlayPath follows the path, the matching end method tweens
 * back, and OnBackToNest settles before OnBirdBack fires. isFlying covers the whole flight and
 * blocks touch events, idle clips and facing the pet. Only PlayFly arms returnCollider, so
 * OnBirdStartReturn can fire during that flight.
 */
using UnityEngine;
using System.Collections;

public class FoodRoomBird : MonoBehaviour {

	[SerializeField]
	Pet pet;

	[SerializeField]
	LeanTweenPath birdBusyPath;
	[SerializeField]
	LeanTweenPath birdPlayPath;
	[SerializeField]
    Collider returnCollider;

	Animator animator;
	
	public delegate void FoodRoomBirdEventHandler(FoodRoomBird bird);

	public event FoodRoomBirdEventHandler OnBirdTouched;
	public event FoodRoomBirdEventHandler OnBirdStartReturn;
	public event FoodRoomBirdEventHandler OnBirdBack;

	bool isFlying = false;
	/// <summary>
	/// Recorded once in Start, so every flight returns to the spawn position, while the rotation to
	/// return to is captured at the start of each flight.
	/// </summary>
	Vector3 originPos;
	Vector3 originRotate;

	void Start () {
		animator = gameObject.GetComponentInChildren<Animator>();

		UnityInputDetectorBehaviour inputDetector = gameObject.GetComponent<UnityInputDetectorBehaviour>();
		inputDetector.OnTouchAndRelease += HandleOnTouchAndRelease;
		originPos = transform.position;
		LookAtPet();
		StartCoroutine(PlayIdleAnimation());

        // Kept off until PlayFly, so touching the trigger outside a play flight raises nothing.
        returnCollider.enabled = false;
	}
    
    void OnEvent(FoodRoomBirdEventHandler eventHandler) {
        if (eventHandler != null) {
            eventHandler(this);
        }
    }

	void HandleOnTouchAndRelease (UnityInputDetectorTouch touch)
	{
		if (!isFlying)
		{
            OnEvent(OnBirdTouched);
		}
	}

	void Update () {
		if (!isFlying)
		{
			LookAtPet();
		}
    }

	void OnTriggerEnter(Collider other)
	{
		// Fires only with a listener attached, and the collider is then turned off so one flight
		// raises the event once.
		if (other == returnCollider && OnBirdStartReturn != null)
		{
            OnEvent(OnBirdStartReturn);
            returnCollider.enabled = false;
		}
	}

	IEnumerator PlayIdleAnimation()
	{
		float randomTime = Random.Range(1f, 5f);
		yield return new WaitForSeconds(randomTime);
		if (!isFlying)
		{
			animator.CrossFade("Idle", 0.3f);
		}
		// Restarts itself after each random wait of 1 to 5 seconds, so the idle check repeats for
		// the bird's lifetime; while flying it only waits.
		StartCoroutine(PlayIdleAnimation());
	}

	void LookAtPet()
	{
		Vector3 lookAt = pet.transform.position;
		// Aims at the pet's horizontal position but at 0.8 times the summed heights, e.g. bird at
		// y 2 and pet at y 0 gives a target y of 1.6.
		lookAt.y = (transform.position.y + pet.transform.position.y) * 0.8f;
		transform.LookAt(lookAt);
	}

	public void BusyFly()
	{
		originRotate = transform.rotation.eulerAngles;
		animator.CrossFade("Fly", 0.3f);
		MoveToPoint(birdBusyPath.pts[0].position, birdBusyPath.pts[0].rotation.eulerAngles, "FlyOnBusyPath", 0.5f);
		isFlying = true;

        RoomActivityController.GetController().GetSoundManager().PlayOneShot("birdflyshort", 1f);

    }

	public void PlayFly()
	{
		originRotate = transform.rotation.eulerAngles;
		animator.CrossFade("Fly", 0.3f);
		MoveToPoint(birdPlayPath.pts[0].position, birdPlayPath.pts[0].rotation.eulerAngles, "FlyOnPlayPath", 0.5f);
		isFlying = true;
        RoomActivityController.GetController().GetSoundManager().PlayOneShot("birdflylong", 1f);

        returnCollider.enabled = true;
    }

	void FlyOnBusyPath()
	{

		LeanTweenParams eventParam = new LeanTweenParams();
		eventParam.easeType = LeanTweenType.linear;
		eventParam.onComplete = "OnBusyFlyEnd";
		eventParam.onCompleteTarget = gameObject;
		LeanTween.move(gameObject, birdBusyPath.vec3, 2f, eventParam.ToHash());
	}

	void FlyOnPlayPath()
	{
		LeanTweenParams eventParam = new LeanTweenParams();
		eventParam.easeType = LeanTweenType.linear;
		eventParam.onComplete = "OnPlayFlyEnd";
		eventParam.onCompleteTarget = gameObject;
		LeanTween.move(gameObject, birdPlayPath.vec3, 6f, eventParam.ToHash());
	}

	void OnBusyFlyEnd()
	{
		MoveToPoint(originPos, originRotate, "OnBackToNest", 0.5f);
	}

	void OnPlayFlyEnd()
	{
		MoveToPoint(originPos, originRotate, "OnBackToNest", 0.5f);
	}

	void OnBackToNest()
	{
		Invoke("OnBackToNestFinish", 0.3f);
		animator.CrossFade("Idle", 0.3f);
	}

	void OnBackToNestFinish()
	{
		isFlying = false;
        OnEvent(OnBirdBack);
	}

	/// <summary>
	/// Move and rotation run for the same time, but only the move carries the named callback, so
	/// renaming a callback method breaks the flight chain.
	/// </summary>
	void MoveToPoint(Vector3 targetPos, Vector3 targetRotation, string onComplete, float time)
	{
		LeanTweenParams eventParam = new LeanTweenParams();
		eventParam.onComplete = onComplete;
		eventParam.onCompleteTarget = gameObject;
		LeanTween.move(gameObject, targetPos, time, eventParam.ToHash());
		LeanTween.rotate(gameObject, targetRotation, time);
	}

	

}
