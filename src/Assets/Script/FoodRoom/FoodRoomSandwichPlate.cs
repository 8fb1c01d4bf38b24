/*
 * Keeps plate dirt from 0 to 1 as the alpha of the crumb renderer, set at once or faded by a
 * coroutine. The collider stays off until OnSandwichEaten. Once it is on, the plate can be
 * dragged, and while its trigger touches a PetHeadCollider, Update lowers the dirt by cleanSpeed
 * per second. At zero, Update raises OnPlateClean, switches the collider off and tweens the plate
 * back to its start. OnFarFromPet follows OnCloseToPet both when the head leaves the trigger and
 * when DisableCollider runs during contact.
 */
using UnityEngine;
using System.Collections;

// The sandwich plate: it gets dirty while the sandwich is made; after the sandwich is eaten it can be
// dragged to the pet, who licks it (its head collider in the plate's trigger) until it is clean.
public class FoodRoomSandwichPlate : MonoBehaviour
{
	public delegate void PlateEventHandler();
	public event PlateEventHandler OnPlateClean;
	public event PlateEventHandler OnCloseToPet;
	public event PlateEventHandler OnFarFromPet;
	public event PlateEventHandler OnPlateTouch;

	// crumbs on the plate; their alpha is how dirty the plate is
	[SerializeField]
	private Renderer dirtRenderer;
	// dirt licked away per second
	[SerializeField]
	private float cleanSpeed = 0.5f;

	private Drag drag;
	private Vector3 originPos;
	private float dirty;
	private bool isCloseToPet;

	void Start()
	{
		drag = GetComponent<Drag>();
		originPos = transform.position;
		GetComponent<UnityInputDetectorBehaviour>().OnTouch += OnTouch;
		SetDirty(0);
		DisableCollider();
	}

	void Update()
	{
		if (isCloseToPet && dirty > 0)
		{
			// Example: dirt 1 with cleanSpeed 0.5 reaches 0 after 2 s of contact.
			SetDirty(dirty - cleanSpeed * Time.deltaTime);
			if (dirty <= 0)
			{
				if (OnPlateClean != null)
				{
					OnPlateClean();
				}
				DisableCollider();
				MoveBack();
			}
		}
	}

	public void SetDirty(float dirty)
	{
		// Stops a running FadingToDirty, which would otherwise overwrite this value on the next
		// frame.
		StopAllCoroutines();
		SetDirtValue(dirty);
	}

	public void FadeToDirty(float targetDirty, float time)
	{
		StopAllCoroutines();
		StartCoroutine(FadingToDirty(targetDirty, time));
	}

	private IEnumerator FadingToDirty(float targetDirty, float time)
	{
		float startDirty = dirty;
		float passedTime = 0;
		// A time of zero or less skips the loop, and the line after it sets the target at once.
		while (passedTime < time)
		{
			passedTime += Time.deltaTime;
			SetDirtValue(Mathf.Lerp(startDirty, targetDirty, passedTime / time));
			yield return null;
		}
		SetDirtValue(targetDirty);
	}

	private void SetDirtValue(float dirty)
	{
		this.dirty = Mathf.Clamp01(dirty);
		Color color = dirtRenderer.material.color;
		color.a = this.dirty;
		dirtRenderer.material.color = color;
	}

	public void OnSandwichEaten()
	{
		collider.enabled = true;
	}

	public void OnBreadDragged(Transform bread)
	{
		DisableCollider();
		MoveBack();
	}

	public void DisableCollider()
	{
		collider.enabled = false;
		if (isCloseToPet)
		{
			isCloseToPet = false;
			if (OnFarFromPet != null)
			{
				OnFarFromPet();
			}
		}
	}

	private void OnTouch(UnityInputDetectorTouch touch)
	{
		LeanTween.cancel(gameObject);
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += OnRelease;
		ToggleDragColliders(true);
		drag.StartDragging(touch.fingerId, touch.camera);
		if (OnPlateTouch != null)
		{
			OnPlateTouch();
		}
	}

	private void OnRelease(UnityInputDetectorTouch touch)
	{
		MoveBack();
	}

	private void MoveBack()
	{
		// Update and OnBreadDragged also reach this without any touch; removing a handler that is
		// not in the event leaves the event unchanged.
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnRelease;
		drag.StopDragging();
		ToggleDragColliders(false);
		LeanTween.move(gameObject, originPos, 0.5f);
	}

	private void ToggleDragColliders(bool isEnabled)
	{
		foreach (Collider col in drag.colliders)
		{
			col.enabled = isEnabled;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<PetHeadCollider>() != null)
		{
			isCloseToPet = true;
			if (OnCloseToPet != null)
			{
				OnCloseToPet();
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.GetComponent<PetHeadCollider>() != null)
		{
			isCloseToPet = false;
			if (OnFarFromPet != null)
			{
				OnFarFromPet();
			}
		}
	}
}
