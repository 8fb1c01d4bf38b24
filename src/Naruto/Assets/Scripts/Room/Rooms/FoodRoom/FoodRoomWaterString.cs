/*
 * Reveals and hides a water stream by stepping shader thresholds once per frame. FadeIn shows the
 * renderer and lowers the start threshold from 1 by 0.05 each frame, about twenty frames; FadeOut
 * holds start at 0 and lowers the end threshold the same way.
 */
using UnityEngine;
using System.Collections;

public class FoodRoomWaterString : MonoBehaviour {


    // Use this for initialization
    void Start() {
        renderer.enabled = false;
    }

    // Update is called once per frame
    void Update() {

    }

    public void StartWater() {
        StartCoroutine(FadeIn());
    }

    public void EndWater() {
        StartCoroutine(FadeOut());
    }

    IEnumerator FadeIn() {
        renderer.enabled = true;
        float percentage = 1f;
        while (percentage > 0) {
            // Writes to sharedMaterial, so every renderer using it changes.
            renderer.sharedMaterial.SetFloat("_ThresholdPointEnd", 1);
            renderer.sharedMaterial.SetFloat("_ThresholdPointStart", percentage);
            percentage -= 0.05f;
            yield return 0; 
        }
    }

    IEnumerator FadeOut() {
        float percentage = 1f;
        while (percentage > 0) {
            renderer.sharedMaterial.SetFloat("_ThresholdPointStart", 0);
            renderer.sharedMaterial.SetFloat("_ThresholdPointEnd", percentage);
            percentage -= 0.05f;
            yield return 0;
        }
    }
}
