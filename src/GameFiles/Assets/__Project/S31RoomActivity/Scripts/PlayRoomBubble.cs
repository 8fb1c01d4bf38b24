/*
 * A single soap bubble that moves through three states. It starts in Production while the blower
 * grows it, becomes Flying once StartFloating is called, and ends in Burst when a touch or a
 * physics collision destroys it. Only a Flying bubble can burst. StartFlyIn and StartFlyOut move
 * the whole object with tweens, while the floating bob and the camera-facing turn act on the
 * sprite transform. Arrival and bursting are reported through events, and the blower tool passed
 * to SetSoundPlayer plays the burst sound.
 */
using UnityEngine;

public class PlayRoomBubble : MonoBehaviour
{
	[SerializeField]
	Transform bubbleSprite;
	[SerializeField]
	ParticleSystem bubbleParticle;
	[SerializeField]
	PlayRoomBubbleCollider bubbleCollider;
	[SerializeField]
	UnityInputDetectorBehaviour bubbleInput;

	Transform roomCameraTransform;
	Transform bubbleTransform;
	Vector3 bubbleFlyDestination;
	bool flyAway;
	PlayRoomBubbleBlowerTool bubbleTool;

	public delegate void PlayRoomBubbleHandler(PlayRoomBubble bubble);
	public event PlayRoomBubbleHandler OnBubbleBurst;
	public event PlayRoomBubbleHandler OnBubbleFlyIn;

	/// <summary>
	/// Caches transforms and hooks the collider relay and touch input; both callbacks lead to the
	/// burst methods, which ignore them unless the bubble is Flying.
	/// </summary>
	void Start()
	{
		Camera camera = RoomActivityController.GetController().GetCameraManager().GetCamera();
		roomCameraTransform = camera.transform;
		bubbleTransform = transform;

		bubbleCollider.OnBubbleColliderEnter += OnCollisionEnter;
		bubbleInput.OnTouch += HandleOnTouch;

	}

	/// <summary>
	/// Runs after movement each frame so the sprite turns toward the camera from its final
	/// position.
	/// </summary>
	void LateUpdate()
	{
		bubbleSprite.LookAt(roomCameraTransform);
	}

	/// <summary>
	/// PlayBurstSound calls into this tool, so it must be set before a bubble can burst with sound;
	/// the tool sets it right after creating the bubble.
	/// </summary>
	public void SetSoundPlayer(PlayRoomBubbleBlowerTool tool)
	{
		bubbleTool = tool;
	}


	enum BubbleState
	{
		Production,
		Flying,
		Burst
	}
	/// <summary>
	/// Defaults to Production, the first enum value, so a new bubble cannot burst until
	/// StartFloating runs.
	/// </summary>
	BubbleState bubbleState;
	void SetState(BubbleState bubbleState)
	{
		this.bubbleState = bubbleState;
	}
	bool AssertState(BubbleState bubbleState)
	{
		bool isEqual = this.bubbleState == bubbleState;
		return isEqual;
	}

	void OnCollisionEnter(Collision c)
	{
		BurstByCollision(c);
	}

	void HandleOnTouch(UnityInputDetectorTouch touch)
	{
		BurstByTouch();
	}

	void BurstByCollision(Collision c)
	{
		if (AssertState(BubbleState.Flying))
		{
			// Hitting the container area bursts the bubble silently; any other collider also plays
			// the sound.
			if (c.collider.GetComponent<PlayRoomBubbleContainerArea>() == null)
			{
				PlayBurstSound();
			}
			// Destroy takes effect at the end of the frame, so the particle setup below still runs
			// on live objects.
			DoBurst();
			ShowBubbleParticle();

			// A collider carrying the pet collider component credits the burst to the pet.
			if (c.collider.GetComponent<PlayRoomBubbleBlowerPetCollider>() != null)
				PlayRoomBubbleBlowerRewardManager.GetManager().OnBubbleBurstByToto();
		}
	}

	void BurstByTouch()
	{
		if (AssertState(BubbleState.Flying))
		{
			PlayRoomBubbleBlowerRewardManager.GetManager().OnBubbleBurstByUser();
			DoBurst();
			PlayBurstSound();
			ShowBubbleParticle();
		}
	}

	void DoBurst()
	{
		SetState(BubbleState.Burst);
		if (OnBubbleBurst != null)
		{
			OnBubbleBurst(this);
		}
		Destroy(gameObject);
	}

	void PlayBurstSound()
	{
		bubbleTool.PlayBurstSound(transform.localScale.x);
	}

	/// <summary>
	/// Reparents the particle system to the bubble's parent so it survives the bubble's
	/// destruction, then destroys it once its start lifetime has passed.
	/// </summary>
	void ShowBubbleParticle()
	{
		bubbleParticle.transform.parent = bubbleTransform.parent;
		bubbleParticle.Play();
		Destroy(bubbleParticle.gameObject, bubbleParticle.startLifetime);
	}

	public void StartFloating()
	{
		if (AssertState(BubbleState.Production))
		{
			SetState(BubbleState.Flying);
			StartFloatingAnimation();
		}
	}

	void StartFloatingAnimation()
	{
		// Example: at scale 0.5 the sprite moves to local Y 0.3 and back, each leg taking 1.25
		// seconds, looping.
		float destinationY = 0.15f / bubbleTransform.localScale.y;
		LeanTweenParams leanTweenParams = new LeanTweenParams();
		leanTweenParams.easeType = LeanTweenType.easeInOutSine;
		leanTweenParams.loopType = LeanTweenType.pingPong;
		LeanTween.moveLocalY(bubbleSprite.gameObject, destinationY, 1.25f, leanTweenParams.ToHash());
	}

	public void StartFlyIn(Vector3 destinationFlyIn)
	{
		bubbleFlyDestination = destinationFlyIn;
		LeanTweenParams leanTweenParams = new LeanTweenParams();
		leanTweenParams.easeType = LeanTweenType.easeOutSine;
		// OnFlyIn is invoked by name on this object, so renaming it breaks the arrival event.
		leanTweenParams.onComplete = "OnFlyIn";
		leanTweenParams.onCompleteTarget = gameObject;
		LeanTween.move(gameObject, destinationFlyIn, 3, leanTweenParams.ToHash());
	}

	void OnFlyIn()
	{
		if (OnBubbleFlyIn != null)
		{
			OnBubbleFlyIn(this);
		}
	}

	public void StartFlyOut(Vector3 destinationFlyOut)
	{
		flyAway = true;
		bubbleFlyDestination = destinationFlyOut;
		LeanTweenParams leanTweenParams = new LeanTweenParams();
		leanTweenParams.easeType = LeanTweenType.easeInSine;
		// The fly-out takes 15 seconds and has no completion callback, so no event is raised when
		// it ends.
		LeanTween.move(gameObject, destinationFlyOut, 15, leanTweenParams.ToHash());
	}

	public Vector3 GetBubbleFlyDestination()
	{
		return bubbleFlyDestination;
	}
}
