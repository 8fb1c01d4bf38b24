/*
 * Shows a line across the pet's eyes when they are nearly shut, measured as the angle at the
 * center point between the up and down eyelid points. Below 10 degrees a 0.05 s delay runs, then
 * the renderer turns on and _FadeOutFactor ramps from 0 to 1 over 0.15 s. At 10 degrees or more it
 * hides at once. Two negative timers count up to zero to drive the delay and the fade.
 */
using UnityEngine;

public class PetEyeManager : MonoBehaviour {

  public MeshRenderer eyesLineRender;
  public Transform eyeUpPoint;
  public Transform eyeCenterPoint;
  public Transform eyeDownPoint;

  private float showDelay = 0.05f;
  private float minAngleToShow = 10.0f;
  private float accTimeToShowLine;

  private float timeToFade = 0.15f;
  private float accTimeToFadeIn;

	// Use this for initialization
  void Awake () {
    eyesLineRender.material.SetFloat("_FadeOutFactor", 1.0f);
	}

  // Update is called once per frame
  void Update () {
    // A timer at or above zero means no delay is pending, so the countdown is armed once rather
    // than every frame.
    if (GetEyeAngle() < minAngleToShow &&
        !eyesLineRender.enabled &&
        accTimeToShowLine >= 0.0f) {
      accTimeToShowLine = -showDelay;
    }
    
    if (accTimeToShowLine < 0.0f) {
      accTimeToShowLine += Time.deltaTime;
      if (accTimeToShowLine >= 0.0f) {
        EnableLineRenderer();
      }
    }

    // Fade In
    if (accTimeToFadeIn < 0.0f) {
      accTimeToFadeIn += Time.deltaTime;
      if (accTimeToFadeIn >= 0.0f) {
        accTimeToFadeIn = 0.0f;
      }
      // Maps the timer's -0.15..0 range onto 0..1; for example, -0.075 gives (-0.075 + 0.15) /
      // 0.15 = 0.5.
      float percentage = (accTimeToFadeIn + timeToFade) / timeToFade;
      eyesLineRender.material.SetFloat("_FadeOutFactor", percentage);
    }

    if (GetEyeAngle() >= minAngleToShow && eyesLineRender.enabled) {
      accTimeToFadeIn = 0.0f;
      eyesLineRender.material.SetFloat("_FadeOutFactor", 0.0f);
      eyesLineRender.enabled = false;
    }
  }

  private float GetEyeAngle() {
    Vector3 eyelash1 = eyeCenterPoint.position - eyeUpPoint.position;
    Vector3 eyelash2 = eyeCenterPoint.position - eyeDownPoint.position;
    float result = Vector3.Angle(eyelash1, eyelash2);
    return result;
  }
  
  private void EnableLineRenderer() {
    // The eyes may have opened during the delay; if so, the line stays off and a later Update can
    // rearm the delay.
    if (GetEyeAngle() < minAngleToShow) {
      eyesLineRender.enabled = true;
      accTimeToFadeIn = -timeToFade;
    }
  }
}
