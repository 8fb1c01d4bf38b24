/*
 * Shows the shampoo model with its squirt animation and sound, enables its collider and adds the
 * caller's handler. A touch reported by the UnityInputDetectorBehaviour on the same object then
 * raises shampooExtruded.
 */
using UnityEngine;

public class BathRoomShampoo : MonoBehaviour {
	public delegate void ShampooEventHandle();

	public GameObject shampooModel;

	public void Show(ShampooEventHandle shampooTouchedHandle) {
		shampooModel.SetActive(true);
		shampooModel.GetComponentInChildren<Animation>().Play("shampooSquirt");
		BathRoomMain.Instance().soundManager.PlayOneShot("pressshampoo", 1f);

		collider.enabled = true;

		// Handlers stay subscribed until RemoveShampooExtrudedEvent is called, and Hide does not
		// remove them. Calling Show again with the same handler adds it a second time, so it then
		// runs twice per touch.
		shampooExtruded += shampooTouchedHandle;
	}

	public void RemoveShampooExtrudedEvent(ShampooEventHandle shampooTouchedHandle) {
		shampooExtruded -= shampooTouchedHandle;
	}

	public void DisableCollider() {
		collider.enabled = false;
	}

	public void Hide() {
		collider.enabled = false;
		shampooModel.SetActive(false);
	}

	void Awake () {
		collider.enabled = false;
		shampooModel.SetActive(false);

		// A UnityInputDetectorBehaviour must be on this GameObject when Awake runs.
		gameObject.GetComponent<UnityInputDetectorBehaviour>().OnTouch += OnTouched;
	}

	private void OnTouched(UnityInputDetectorTouch touch) {
		Debug.Log("Shampoo touched!");

		if(shampooExtruded != null) {
			shampooExtruded();
		}
	}

	private event ShampooEventHandle shampooExtruded;
}
