/*
 * Listens to the ThinkingController's wishes, maps each activity to its room through RoomManager,
 * and raises OnThinkingAboutRoom with that room. While shown, the bubble jumps to the
 * UIMapRoomInput of that room and pops in with a scale tween. Hide shrinks the bubble to nothing
 * and deactivates it when the tween completes. Initialize must run before Show or Hide, so the
 * resting scale is read before any tween changes it.
 */
using System.Collections.Generic;
using UnityEngine;

// The pet's wish on the map: a bubble over the room where the activity the pet thinks about takes place.
public class UIMapThinkingBubbleController : MonoBehaviour
{
	public delegate void UIMapThinkingBubbleControllerHandler(RoomType roomType);

	public event UIMapThinkingBubbleControllerHandler OnThinkingAboutRoom;

	[SerializeField]
	private Transform bubble;
	[SerializeField]
	private List<UIMapRoomInput> roomInputs = new List<UIMapRoomInput>();

	private Vector3 bubbleScale;
	/// <summary>
	/// If no room input reports this room, including None before the first wish, PlaceBubble does
	/// nothing and the bubble stays as it is.
	/// </summary>
	private RoomType roomType = RoomType.None;
	private bool isShown;

	public void Initialize()
	{
		bubbleScale = bubble.localScale;
		ThinkingController thinkingController = UnityObjectHelper.FindObjectByType<ThinkingController>();
		thinkingController.OnThinkingAboutActivity += HandleOnThinkingAboutActivity;
		HideImmediately();
	}

	private void HandleOnThinkingAboutActivity(RoomActivityType activityType)
	{
		roomType = RoomManager.GetManager().GetRoomForActivity(activityType);
		if (isShown)
		{
			PlaceBubble();
		}
		if (OnThinkingAboutRoom != null)
		{
			OnThinkingAboutRoom(roomType);
		}
	}

	public void Show()
	{
		isShown = true;
		PlaceBubble();
	}

	public void Hide()
	{
		isShown = false;
		LeanTween.cancel(bubble.gameObject);
		LeanTweenParams param = new LeanTweenParams();
		// LeanTween calls OnBubbleHidden by name on this object once the shrink ends.
		param.onComplete = "OnBubbleHidden";
		param.onCompleteTarget = gameObject;
		LeanTween.scale(bubble.gameObject, Vector3.zero, 0.3f, param.ToHash());
	}

	public void HideImmediately()
	{
		isShown = false;
		LeanTween.cancel(bubble.gameObject);
		OnBubbleHidden();
	}

	private void OnBubbleHidden()
	{
		bubble.gameObject.SetActive(false);
	}

	private void PlaceBubble()
	{
		foreach (UIMapRoomInput roomInput in roomInputs)
		{
			if (roomInput.GetRoomType() == roomType)
			{
				LeanTween.cancel(bubble.gameObject);
				bubble.gameObject.SetActive(true);
				bubble.position = roomInput.transform.position;
				bubble.localScale = Vector3.zero;
				LeanTweenParams param = new LeanTweenParams();
				param.easeType = LeanTweenType.easeOutBack;
				LeanTween.scale(bubble.gameObject, bubbleScale, 0.3f, param.ToHash());
			}
		}
	}
}
