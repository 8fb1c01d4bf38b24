/*
 * Makes a touched branch shake its leaves: each child Leaf emits a few particles and the leaf
 * sound plays, with the leaves gathered once in Start.
 */
using UnityEngine;

public class FoodRoomBranch : MonoBehaviour {

    UnityInputDetectorBehaviour inputDetector;
    Leaf[] leafs;


    // Use this for initialization
    void Start () {
        inputDetector = GetComponent<UnityInputDetectorBehaviour>();
        inputDetector.OnTouchAndRelease += OnTouched;

        leafs = GetComponentsInChildren<Leaf>();
    }
    
    void OnTouched(UnityInputDetectorTouch touch) {
        foreach (Leaf leaf in leafs) {
            leaf.Play();
        }
        RoomActivityController.GetController().GetSoundManager().PlayOneShot("leaf", 1f);
    }
}
