/*
 * Wraps one Animator. Playback, parameters and state queries pass straight through, and layer
 * weights are either set at once or faded over time by coroutines run through Task. layerFades
 * keeps at most one fade per layer, and both starting a fade and setting a weight stop that
 * layer's running fade first, so two writers never fight over one weight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationManager {
  private Animator animator;

  // running layer weight fades, by layer
  private Dictionary<int, Task> layerFades = new Dictionary<int, Task>();

  public AnimationManager(Animator animator) {
    this.animator = animator;
  }

  public Animator GetAnimator() {
    return animator;
  }

  public void CrossFadeAnimation(string name, float transitionTime = 0.3f, float normalizedTime = float.NegativeInfinity, int layer = -1) {
    // The defaults, layer -1 and a normalizedTime of negative infinity, are the ones
    // Animator.CrossFade uses itself.
    animator.CrossFade(name, transitionTime, layer, normalizedTime);
  }

  public void PlayAnimation(string name, float normalizedTime = float.NegativeInfinity, int layer = -1) {
    animator.Play(name, layer, normalizedTime);
  }

  public void SetLayerWeight(int layer, float weight) {
    StopLayerFade(layer);
    animator.SetLayerWeight(layer, weight);
  }

  // fades the weight of a layer to the given weight in the given time
  public void CrossFadeToLayer(int layer, float weight, float time) {
    StopLayerFade(layer);
    layerFades[layer] = new Task(FadeLayer(layer, weight, time), true);
  }

  private void StopLayerFade(int layer) {
    Task fade;
    if (layerFades.TryGetValue(layer, out fade)) {
      fade.Stop();
      layerFades.Remove(layer);
    }
  }

  private IEnumerator FadeLayer(int layer, float weight, float time) {
    float startWeight = animator.GetLayerWeight(layer);
    float passedTime = 0f;
    // Example: a fade from 0 to 1 over 0.5 s at 0.1 s frames sets 0.2, 0.4 and so on, and Lerp
    // clamps any overshoot. The final set after the loop also covers a time of zero or less, where
    // the loop never runs.
    while (passedTime < time) {
      passedTime += Time.deltaTime;
      animator.SetLayerWeight(layer, Mathf.Lerp(startWeight, weight, passedTime / time));
      yield return null;
    }
    animator.SetLayerWeight(layer, weight);
  }

  public float GetCurrentAnimationLength(int layer) {
    return animator.GetCurrentAnimatorStateInfo(layer).length;
  }

  public bool IsAnimationPlaying(string name, int layer = 0) {
    return animator.GetCurrentAnimatorStateInfo(layer).IsName(name);
  }

  public float GetFloat(string name) {
    return animator.GetFloat(name);
  }

  public void SetFloat(string name, float value) {
    animator.SetFloat(name, value);
  }

  public void SetBool(string name, bool value) {
    animator.SetBool(name, value);
  }
}
