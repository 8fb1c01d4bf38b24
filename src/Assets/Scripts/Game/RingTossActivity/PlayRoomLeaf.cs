using UnityEngine;
using System.Collections.Generic;

public class PlayRoomLeaf : MonoBehaviour {
	// Animator of leaf
	[SerializeField] private Animator leafAnimator;
	// Input detector of leaf
	[SerializeField] private List<UnityInputDetectorBehaviour> leafInputDetectors;

	// Use this for initialization
	void Start () {
		// Every detector in the list triggers the same tap animation and sound.
		foreach (UnityInputDetectorBehaviour inputDetector in leafInputDetectors) {
			inputDetector.OnTouch += HandleOnTouch;
		}
	}

	// Action method
	void HandleOnTouch (UnityInputDetectorTouch touch)
	{
		// Crossfading restarts LeafTap even when it is already playing.
		leafAnimator.CrossFade("LeafTap", 0.1f);
        RoomActivityController.GetController().GetSoundManager().PlayOneShot("taptree", 0.4f);
	}
}
