/*
 * Builds a sandwich from bread and up to three ingredients parented under this object, then lets
 * the player drag it to the pet. Ready scales the bottom bread in, and its tween completion raises
 * OnSandwichInPlace. Each released ingredient is counted again from the child hierarchy, and the
 * third one brings in the top bread. OnSandwichMade then tweens the ingredients into their final
 * slots and raises OnSandwichReady. Once the top bread settles, the touch point collider is
 * enabled so the sandwich can be dragged. A trigger hit by the pet's head stops the drag, shrinks
 * the sandwich into the pet's mouth and raises OnSandwichEaten, and Hide then resets everything.
 * The drag plane height follows the ingredient count.
 */
using UnityEngine;
using System.Collections.Generic;

public class FoodRoomSandwichContainer : MonoBehaviour
{
	public delegate void SandwichEventHandler();

	public event SandwichEventHandler OnSandwichInPlace;
	public event SandwichEventHandler OnSandwichReady;
	public event SandwichEventHandler OnSandwichEaten;

	public Transform bottomBread;
	public Transform topBread;

	[SerializeField]
	private Collider dragPlane;

	[SerializeField]
	private Pet pet;

	[SerializeField]
	private Color32 crunchesColor;

	[SerializeField]
	private FoodRoomBasketBread basketBread;

	[SerializeField]
	private Transform[] sandwichFinalPositions;

	private FoodRoomSandwichTouchPoint touchPoint;
	private Drag drag;

	/// <summary>
	/// Captured in Start; Reset and MoveBack return the container here.
	/// </summary>
	private Vector3 originPos;
	/// <summary>
	/// Base height for the drag plane, the bread placement and the top bread target.
	/// </summary>
	private Vector3 bottomBreadStartPosition;
	private Vector3 breadOriginScale;
	/// <summary>
	/// Height added to the drag plane for each ingredient.
	/// </summary>
	private float YOffset = 0.05f;

	[SerializeField]
	private float distanceBetweenIngredient = 0.009f;

    [SerializeField]
    private float ingredientHeight = 0.03f;

	[SerializeField]
	private Transform petMouthPos;

	private KeepInSquareArea keepManager;

	// Use this for initialization
	void Start ()
	{
		keepManager = GetComponent<KeepInSquareArea>();
		// Enabled only while a drag is in progress.
		keepManager.enabled = false;

		touchPoint = GetComponentInChildren<FoodRoomSandwichTouchPoint>();
		touchPoint.OnTriggerEntered += OnTouchPointTriggerEntered;
		UnityInputDetectorBehaviour touchPointDetector = touchPoint.GetComponent<UnityInputDetectorBehaviour>();
		// Touching the touch point starts dragging the whole container.
		touchPointDetector.OnTouch += OnStartDrag;

		drag = GetComponent<Drag>();
		originPos = transform.position;
		bottomBreadStartPosition = bottomBread.transform.position;
		breadOriginScale = bottomBread.transform.localScale;

		UpdateDragPlanePosition();
	}

	public void Ready()
	{
		Reset();
		ShowBottomBread();
	}

	public int GetIngredientNum()
	{
		// Counts the active ingredients currently parented under the container; the add, finish
		// and eat logic all depend on this count.
		FoodRoomIngredient[] ingredients = GetComponentsInChildren<FoodRoomIngredient>();
		return ingredients.Length;
	}

	public void Reset()
	{
		transform.position = originPos;
		UpdateDragPlanePosition();
	}

	public void OnIngredientTouched(FoodRoomIngredient ingredient)
	{
		UpdateDragPlanePosition();
	}

	public void OnIngredientReleased(FoodRoomIngredient ingredient)
	{
		UpdateDragPlanePosition();

		FoodRoomIngredient[] ingredients = GetComponentsInChildren<FoodRoomIngredient>();
		// Exactly three ingredients finish the sandwich. One or two let more bread be taken from
		// the basket, and none disables it.
		if (ingredients.Length == 3)
		{
			DisableAllIngredientColliders();
			PutTopBread(ingredient.transform.position);
		}
		else if (ingredients.Length > 0)
		{
			basketBread.EnableCollider();
		}
		else
		{
			basketBread.DisableCollider();
		}
	}

	public void MoveBack()
	{
		Collider collider = touchPoint.GetComponent<Collider>();
		// The touch point collider is on only after OnAdjustPositionEnd and before Hide, so the
		// sandwich moves back only once it is finished.
		if (collider.enabled)
		{
			LeanTween.cancel(gameObject);
			LeanTween.move(gameObject, originPos, 0.5f);
		}
	}

	void DisableIngredientsCollider(FoodRoomIngredient[] ingredients)
	{
		foreach (FoodRoomIngredient ingredient in ingredients)
		{
			ingredient.DisableCollider();
		}
	}


	void UpdateDragPlanePosition()
	{
		FoodRoomIngredient[] ingredients = GetComponentsInChildren<FoodRoomIngredient>();
		// With two ingredients the plane sits at the start y plus 0.05 × 3 = 0.15.
		float YValue = bottomBreadStartPosition.y + YOffset * (ingredients.Length + 1);
		dragPlane.transform.position = Vector3Helper.ModifyY(dragPlane.transform.position, YValue);
	}

	void PutTopBread(Vector3 topIngredientPosition)
	{
		basketBread.DisableCollider();
		Vector3 topPosition = bottomBreadStartPosition;
		// With the default 0.009 and three final positions, this is 4 × 0.009 + 0.5 = 0.536 above
		// the bottom bread start.
		topPosition.y += (sandwichFinalPositions.Length + 1) * distanceBetweenIngredient + 0.5f;

		ShowTopBread(topPosition);
	}

	void ShowTopBread(Vector3 targetPosition)
	{
		topBread.transform.position = targetPosition;
		Renderer renderer = topBread.GetComponentInChildren<Renderer>();
		renderer.enabled = true;

		Vector3 oriScale = breadOriginScale;
		// The bread grows from zero to its stored scale with an overshoot ease; LeanTween calls
		// OnSandwichMade on this object when the tween ends.
		topBread.transform.localScale = Vector3.zero;
		LeanTweenParams param = new LeanTweenParams();
		param.easeType = LeanTweenType.easeOutBack;
		param.onComplete = "OnSandwichMade";
		param.onCompleteTarget = gameObject;
		LeanTween.scale(topBread.gameObject, oriScale, 0.2f, param.ToHash());
		// Ingredients can't be dragged once the top bread is coming.
		DisableAllIngredientColliders();
    }

	void ShowBottomBread()
	{
		Vector3 bottomPosition = bottomBreadStartPosition;
		bottomBread.transform.position = bottomPosition;

		Renderer renderer = bottomBread.GetComponentInChildren<Renderer>();
		renderer.enabled = true;

		Vector3 oriScale = breadOriginScale;
		bottomBread.transform.localScale = Vector3.zero;
		LeanTweenParams param = new LeanTweenParams();
		param.easeType = LeanTweenType.easeOutBack;
		param.onComplete = "OnSandwichPlaced";
		param.onCompleteTarget = gameObject;
		LeanTween.scale(bottomBread.gameObject, oriScale, 0.25f, param.ToHash());
		RoomActivityController.GetController().GetSoundManager().PlayOneShot("sandwishappear");
	}

	void OnSandwichPlaced()
	{
		if (OnSandwichInPlace != null)
		{
			OnSandwichInPlace();
		}
	}

	void OnSandwichMade()
	{
		// Ingredient and top bread tweens start here, before listeners hear OnSandwichReady.
		AdjustToFinalPosition();

		if (OnSandwichReady != null)
		{
			OnSandwichReady();
		}
	}

	void ToggleCollider(bool isEnabled)
	{
		Collider collider = touchPoint.GetComponent<Collider>();
		collider.enabled = isEnabled;
	}

	void ToggleDragCollider(bool isEnabled)
	{
		List<Collider> colliders = drag.colliders;
		foreach (Collider collider in colliders)
		{
			collider.enabled = isEnabled;
		}		
	}

	void DisableAllIngredientColliders()
	{
		FoodRoomIngredient[] ingredients = GetComponentsInChildren<FoodRoomIngredient>();
		foreach (FoodRoomIngredient ingredient in ingredients)
		{
			ingredient.DisableCollider();
		}
	}

	void OnStartDrag(UnityInputDetectorTouch touch)
	{
		keepManager.enabled = true;
		ToggleDragCollider(true);
		drag.StartDragging(touch.fingerId, touch.camera);

		// The handler is a static event, so it is removed again in OnStopDrag or when the pet's
		// head is reached.
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += OnStopDrag;
	}

	void OnStopDrag(UnityInputDetectorTouch touch)
	{
		drag.StopDragging();
		ToggleDragCollider(false);
		keepManager.enabled = false;
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnStopDrag;
	}

	void OnTouchPointTriggerEntered( Collider other )
	{
		// is triggered by the pet's head?
		PetHeadCollider head = other.gameObject.GetComponent<PetHeadCollider>();
		if (head != null)
		{
			// Same teardown as OnStopDrag, except that the drag colliders stay on until Hide.
			drag.StopDragging();
			UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnStopDrag;
			keepManager.enabled = false;
			ScaleToEat();

			if (OnSandwichEaten != null)
			{
				OnSandwichEaten();
			}
		}
	}

	void ScaleToEat()
	{
		LeanTweenParams scaleParam = new LeanTweenParams();
		scaleParam.onComplete = "Hide";
		scaleParam.onCompleteTarget = gameObject;
		LeanTween.move(gameObject, petMouthPos.position, 0.3f);
		// Move and shrink run together for 0.3 s, and Hide runs when the shrink finishes.
		LeanTween.scale(gameObject, Vector3.zero, 0.3f, scaleParam.ToHash());

        PetCrunches crunches = pet.GetComponentInChildren<PetCrunches>();
        crunches.SetColor(crunchesColor);
	}

	public void Hide()
	{
		ToggleCollider(false);
		ToggleDragCollider(false);
		// Scale goes back to one after the shrink; the sandwich stays invisible through its
		// renderers instead.
		transform.localScale = Vector3.one;

		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in renderers)
		{
			renderer.enabled = false;
		}

		if (LeanTween.isTweening(bottomBread.gameObject) == true)
		{
			LeanTween.cancel(bottomBread.gameObject);
		}

		FoodRoomIngredient[] ingredients = GetComponentsInChildren<FoodRoomIngredient>();
		foreach(FoodRoomIngredient ingredient in ingredients)
		{
			// Each ingredient is reset, which may take it out of this hierarchy before the drag
			// plane is recomputed.
			ingredient.Reset();
		}

		UpdateDragPlanePosition();
	}

	void AdjustToFinalPosition()
	{
		int index = 0;
		// Ingredients cycle through sandwichFinalPositions, with the index wrapping. Slot i sits
		// at the bottom bread y plus distance × (i+1), so with three slots and 0.009 the offsets
		// are 0.009, 0.018 and 0.027, and a fourth ingredient would return to slot 0.
		Vector3 targetPosition = sandwichFinalPositions[index].position;
		targetPosition.y = bottomBread.transform.position.y + distanceBetweenIngredient * (index + 1);

		FoodRoomIngredient[] ingredients = GetComponentsInChildren<FoodRoomIngredient>();
		foreach( FoodRoomIngredient ingredient in ingredients)
		{
			LeanTween.move(ingredient.gameObject, targetPosition, 0.5f);

			index++;
			if (index >= sandwichFinalPositions.Length)
			{
				index = 0;
			}

			targetPosition = sandwichFinalPositions[index].position;
			targetPosition.y = bottomBread.transform.position.y + distanceBetweenIngredient * (index + 1);
		}

		Vector3 topBreadPosition = GetTopBreadPosition();
		LeanTweenParams param = new LeanTweenParams();
		param.onComplete = "OnAdjustPositionEnd";
		param.onCompleteTarget = gameObject;
		// When the top bread arrives, OnAdjustPositionEnd enables the touch point and the sandwich
		// becomes draggable.
		LeanTween.move(topBread.gameObject, topBreadPosition, 0.5f, param.ToHash());
	}

	void OnAdjustPositionEnd()
	{
		ToggleCollider(true);
	}

	public void PutBread(Transform bread)
	{
		if (bread == bottomBread)
		{
			LeanTweenParams param = new LeanTweenParams();
			param.easeType = LeanTweenType.easeOutQuad;
			param.onComplete = "OnSandwichPlaced";
			param.onCompleteTarget = gameObject;

			// Duration is distance over 5, a constant speed of 5 units per second; 2 units takes
			// 0.4 s.
			float seconds = Vector3.Distance(bread.position, bottomBreadStartPosition) / 5.0f; 
			LeanTween.move(bread.gameObject, bottomBreadStartPosition, seconds, param.ToHash());
		}
		else if (bread == topBread)
		{
			LeanTweenParams param = new LeanTweenParams();
			param.easeType = LeanTweenType.easeOutQuad;
			param.onComplete = "OnSandwichMade";
			param.onCompleteTarget = gameObject;
			Vector3 targetPos = GetTopBreadPosition();
			// The top bread lands one extra ingredientHeight above the computed top position.
			targetPos.y += ingredientHeight;
			float seconds = Vector3.Distance(bread.position, targetPos) / 5.0f;
            LeanTween.move(bread.gameObject, targetPos, seconds, param.ToHash());

            DisableAllIngredientColliders();
		}
	}

	Vector3 GetTopBreadPosition()
	{
		Vector3 topBreadPos = bottomBread.transform.position;
		FoodRoomIngredient[] ingredients = GetComponentsInChildren<FoodRoomIngredient>();
		// With no ingredients the offset is 0.01 + ingredientHeight. With n ingredients it is
		// (n+1) × distance + ingredientHeight, so three ingredients with the defaults give 4 ×
		// 0.009 + 0.03 = 0.066.
		if (ingredients.Length == 0)
		{
			topBreadPos.y += 0.01f;
		}
		else
		{
			topBreadPos.y += (ingredients.Length + 1) * distanceBetweenIngredient;
		}
		topBreadPos.y += ingredientHeight;

		return topBreadPos;
	}
}
