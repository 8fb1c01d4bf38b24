using System;
using System.Collections.Generic;
using UnityEngine;

// The pet's wish: an activity it thinks about, shown in a bubble over its head while it idles.
// Completing that activity makes it think about another one. OnThinkingAboutActivity is raised on each new
// wish and each time the bubble shows (the map hints at the wished room then).
public class ThinkingController : MonoBehaviour {
  public delegate void ThinkingControllerHandler(RoomActivityType activityType);

  public event ThinkingControllerHandler OnThinkingAboutActivity;

  // the bubble; its children are the activity icons, each named after its RoomActivityType
  [SerializeField]
  private GameObject thinkingBubble;

  private RandomList<RoomActivityType> wishes;
  private RoomActivityType activity;

  private void Awake() {
    wishes = new RandomList<RoomActivityType>(new List<RoomActivityType>((RoomActivityType[])Enum.GetValues(typeof(RoomActivityType))));
    thinkingBubble.SetActive(false);
  }

  private void Start() {
    ThinkAboutNextActivity();
  }

  public void ShowThinkingBubble() {
    thinkingBubble.SetActive(true);
    foreach (Transform icon in thinkingBubble.transform) {
      icon.gameObject.SetActive(icon.name == activity.ToString());
    }
    if (OnThinkingAboutActivity != null) {
      OnThinkingAboutActivity(activity);
    }
  }

  public void HideThinkingBubble() {
    thinkingBubble.SetActive(false);
  }

  public void HandleOnActivityCompleted(RoomActivityType activityType) {
    if (activityType == activity) {
      ThinkAboutNextActivity();
    }
  }

  private void ThinkAboutNextActivity() {
    activity = wishes.GetAny();
    if (thinkingBubble.activeSelf) {
      ShowThinkingBubble();
    }
    else if (OnThinkingAboutActivity != null) {
      OnThinkingAboutActivity(activity);
    }
  }
}
