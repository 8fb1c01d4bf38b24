/*
 * Lets the user blow bubbles by touching the blower. A touch creates a bubble at the start point
 * at scale 0.3 and grows it to full size while moving it to the release point over two seconds.
 * The bubble is released to the container when that finishes, or earlier if the touch is released
 * first. Only one bubble grows at a time, and the tool also plays burst sounds pitched by bubble
 * size.
 */
using UnityEngine;

public class PlayRoomBubbleBlowerTool : MonoBehaviour
{
	[SerializeField]
	Transform bubbleStartPoint;
	[SerializeField]
	Transform bubbleReleasePoint;
	[SerializeField]
	PlayRoomBubble bubblePrefab;
	PlayRoomBubble currentBubble;

	[SerializeField]
	UnityInputDetectorBehaviour blowerToolInput;
	[SerializeField]
	CapsuleCollider blowerToolCollider;
	[SerializeField]
	Renderer blowerToolRenderer;

	[SerializeField]
	PlayRoomBubbleContainer bubblesContainer;
	PlayRoomBubbleBlowerRewardManager rewardManager;
	SoundManager soundManager;

	[SerializeField]
	AudioSource soundPlayer;
	[SerializeField]
	AudioClip[] clips;

	void Start()
	{
		rewardManager = PlayRoomBubbleBlowerRewardManager.GetManager();
		soundManager = RoomActivityController.GetController().GetSoundManager();
	}

	/// <summary>
	/// The release event is static, so the handler must be removed or it keeps calling into a
	/// destroyed tool.
	/// </summary>
	void OnDestroy()
	{
		DisableInput();
	}

	public void EnableInput()
	{
		// Unsubscribing first keeps the handlers from being added twice when EnableInput is called
		// repeatedly.
		DisableInput();
		blowerToolInput.OnTouch += HandleOnTouch;
		blowerToolCollider.enabled = true;
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += HandleOnTouchReleaseAnywhere;
	}

	public void DisableInput()
	{
		blowerToolInput.OnTouch -= HandleOnTouch;
		blowerToolCollider.enabled = false;
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= HandleOnTouchReleaseAnywhere;
	}

	public void Show()
	{
		ToggleBlowerRenderer(true);
	}

	public void Hide()
	{
		ToggleBlowerRenderer(false);
	}

	void ToggleBlowerRenderer(bool isEnabled)
	{
		blowerToolRenderer.enabled = isEnabled;
	}

	void HandleOnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
	{
		if (AssertCurrentBubble())
		{
			// Releasing early hands over a smaller bubble, which later gets a different burst
			// sound.
			InterruptMakingBubble();
		}
	}

	void HandleOnTouch(UnityInputDetectorTouch touch)
	{
		soundManager.Play("tapbubbleblower", 0.5f);
		if (!AssertCurrentBubble())
		{
			StartMakingBubble();
		}
	}

	bool AssertCurrentBubble()
	{
		bool hasCurrentBubble = currentBubble != null;
		return hasCurrentBubble;
	}

	void StartMakingBubble()
	{
		currentBubble = InstantiateBubble();
		currentBubble.SetSoundPlayer(this);
		AnimateMakingBubble(currentBubble);
	}

	PlayRoomBubble InstantiateBubble()
	{
		PlayRoomBubble bubble = (PlayRoomBubble)Instantiate(bubblePrefab);
		Transform bubbleTransform = bubble.transform;
		bubbleTransform.parent = transform.parent;
		bubbleTransform.position = bubbleStartPoint.position;
		bubbleTransform.localScale = 0.3f * Vector3.one;
		return bubble;
	}

	void AnimateMakingBubble(PlayRoomBubble bubble)
	{
		LeanTweenParams leanTweenParams = new LeanTweenParams();
		leanTweenParams.onComplete = "OnBubbleMade";
		leanTweenParams.onCompleteTarget = gameObject;
		// The bubble is passed to OnBubbleMade, which is called by name on this object.
		leanTweenParams.onCompleteParams = bubble;
		GameObject bubbleObject = bubble.gameObject;
		// The move tween has no callback; the scale tween of equal length carries the completion.
		LeanTween.move(bubbleObject, bubbleReleasePoint.position, 2);
		LeanTween.scale(bubbleObject, Vector3.one, 2, leanTweenParams.ToHash());

	}

	void InterruptMakingBubble()
	{
		// Cancelling both tweens keeps the scale tween's callback from releasing the bubble a
		// second time.
		LeanTween.cancel(currentBubble.gameObject);
		OnBubbleMade(currentBubble);
	}

	void OnBubbleMade(PlayRoomBubble bubble)
	{
		rewardManager.OnBubbleMade();
		bubblesContainer.FlyInBubble(bubble);
		// Cleared so the next touch starts a new bubble.
		currentBubble = null;
		soundManager.Play("bubblerelease", 0.5f);
	}

	public void PlayBurstSound(float size)
	{
		// Size is the bubble's X scale, between 0.3 and 1. Example: a full-size bubble plays clip
		// 0 at pitch 0.5 to 0.8, while one released at 0.5 plays a random clip from index 1 on at
		// pitch 0.5 to 1.5.
		if (size > 0.8f)
		{
			soundPlayer.pitch = Random.Range(0.5f,0.8f);
			soundPlayer.PlayOneShot(clips[0]);
		}
		else
		{
			//Play random burst sounds
			soundPlayer.pitch = Random.Range(0.5f,1.5f);
			// The integer Random.Range excludes its upper bound, so this never picks clip 0 and
			// needs at least two clips.
			soundPlayer.PlayOneShot(clips[Random.Range(1,clips.Length)]);
		}
	}
}
