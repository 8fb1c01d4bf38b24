using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Food room ingredient.
/// 
/// </summary>
public class FoodRoomIngredient : MonoBehaviour
{
    /// <summary>
    /// Ingredient event handler.
    /// 
    /// 
    /// Activity events
    /// 
    /// 
    /// On Ingredient Touched
    /// On Ingredient Released
    /// On Ingredient Return
    /// On Ingredient Eaten
    /// On Ingredient Created
    /// On Ingredient Put
    /// 
    /// </summary>
    /// <param name="ingredient">Ingredient.</param>
    public delegate void IngredientEventHandler(FoodRoomIngredient ingredient);

    public event IngredientEventHandler OnIngredientTouched;

    public event IngredientEventHandler OnIngredientReleased;

    public event IngredientEventHandler OnIngredientReturn;

    public event IngredientEventHandler OnIngredientEaten;

    public event IngredientEventHandler OnIngredientCreated;

    public event IngredientEventHandler OnIngredientPut;

    /// <summary>
    /// The bread collider.
    /// 
    /// 
    /// bread collider that on food.  we use this collider to place ingredient on food
    /// you need to put a Collider prefab on food model object.
    /// 
    /// </summary>
    [SerializeField]
    private Collider breadCollider;

    /// <summary>
    /// The sandwich container.
    /// 
    /// </summary>
    [SerializeField]
    private FoodRoomSandwichContainer sandwichContainer;

    private UnityInputDetectorBehaviour inputDetector;

    private Drag drag;

    /// <summary>
    /// The touch point.
    /// 
    /// </summary>
    [SerializeField]
    private FoodRoomSandwichTouchPoint touchPoint;

    /// <summary>
    /// The color of the crunches.
    /// 
    /// </summary>
    [SerializeField]
    private Color32 crunchesColor;

    /// <summary>
    /// The follow target.
    /// 
    /// 
    /// used pet following
    /// 
    /// </summary>
    [SerializeField]
    private Transform followTarget;

    /// <summary>
    /// The original position.
    /// 
    /// </summary>
    private Vector3 originPos;

    /// <summary>
    /// The original rotation.
    /// 
    /// </summary>
    private Quaternion originRot;

    /// <summary>
    /// The original parent.
    /// 
    /// </summary>
    private Transform originParent;

    private Pet pet;

    private bool isEating;

    private void Start()
    {
        // The touch point supplies both the input detector and the trigger that detects the pet's
        // mouth.
        touchPoint = gameObject.GetComponentInChildren<FoodRoomSandwichTouchPoint>();
        inputDetector = touchPoint.gameObject.GetComponent<UnityInputDetectorBehaviour>();
        inputDetector.OnTouch += OnTouch;

        touchPoint.OnTriggerEntered += OnTriggerEnter;

        drag = GetComponent<Drag>();

        // The sandwich container hears touch and release directly. The manager subscribes
        // separately.
        this.OnIngredientTouched += sandwichContainer.OnIngredientTouched;

        this.OnIngredientReleased += sandwichContainer.OnIngredientReleased;

        sandwichContainer.OnSandwichReady += DisableCollider;

        // Origin is captured once in Start. A clone has its parent and position set before its own
        // Start runs, so it records the same spot.
        StoreOriginData();

        isEating = false;
    }

    /// <summary>
    /// Ons the ingredient event.
    /// 
    /// </summary>
    /// <param name="eventHandler">Event handler.</param>
    private void OnIngredientEvent(IngredientEventHandler eventHandler)
    {
        if(eventHandler != null)
        {
            eventHandler(this);
        }
    }

    /// <summary>
    /// Sets the pet.
    /// 
    /// </summary>
    /// <param name="pet">Pet.</param>
    public void SetPet(Pet pet)
    {
        this.pet = pet;
    }

    /// <summary>
    /// Raises the trigger enter event.
    /// 
    /// 
    /// If ingredient component collied with mouth, clone ingredient and eat it
    /// 
    /// </summary>
    /// <param name="other">Other.</param>
    private void OnTriggerEnter(Collider other)
    {
        PetHeadCollider mouth = other.gameObject.GetComponent<PetHeadCollider>();
        // isEating stops a second trigger contact from cloning and eating the same object again.
        if(mouth != null && isEating == false)
        {
            // Removing the release handler keeps the coming finger release from raycasting and
            // sending back an object that is being eaten.
            UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnRelease;

            drag.StopDragging();
            ToggleDragColliders(false);

            // Unsubscribed because this object is destroyed once it has been eaten.
            sandwichContainer.OnSandwichReady -= DisableCollider;

            // The clone is made before the shrink tween starts, so the replacement is created at
            // full scale.
            Clone();
            ScaleToEat();

            isEating = true;

            OnIngredientEvent(OnIngredientEaten);
            // Released is raised after Eaten so that listeners tracking drags also see this drag
            // end.
            OnIngredientEvent(OnIngredientReleased);
        }
    }

    /// <summary>
    /// Scales to eat.
    /// 
    /// 
    /// When ingredient eaten, it moves to petfs mouse and scale down
    /// 
    /// </summary>
    private void ScaleToEat()
    {
        LeanTweenParams param = new LeanTweenParams();
        // LeanTween calls SelfDestroy by name when the scale tween ends, 0.3 s later.
        param.onComplete = "SelfDestroy";
        param.onCompleteTarget = gameObject;

        Transform mouth = pet.GetAttachPointTransform(PetAttachPointType.Mouth);
        LeanTween.move(gameObject, mouth.position, 0.3f);
        // Move and scale share the same 0.3 s, so the object reaches the mouth just as it
        // vanishes.
        LeanTween.scale(gameObject, Vector3.zero, 0.3f, param.ToHash());

        //change the crunches color by crunchesColor
        PetCrunches petCrunches = pet.GetComponentInChildren<PetCrunches>();
        petCrunches.SetColor(crunchesColor);
    }

    /// <summary>
    /// Selfs the destroy.
    /// 
    /// </summary>
    private void SelfDestroy()
    {
        // Destroy takes effect at the end of the frame, so the event fields below are still
        // cleared on a live object.
        Destroy(gameObject);

        OnIngredientTouched = null;
        OnIngredientReleased = null;
        OnIngredientReturn = null;
        OnIngredientEaten = null;
        OnIngredientCreated = null;
        OnIngredientPut = null;
    }

    /// <summary>
    /// Raises the touch event.
    /// 
    /// 
    /// When ingredient clicked (draged), event OnIngredientTouched occured
    /// 
    /// </summary>
    /// <param name="touch">Touch.</param>
    private void OnTouch(UnityInputDetectorTouch touch)
    {
        // for new intersection parenting
        if(transform.parent != null && transform.parent != sandwichContainer.transform)
        {
            // When the ingredient sits under a parent other than the sandwich container, it is
            // turned -90° on z and detached, so the drag works in world space.
            AdjustRotation();
            transform.parent = null;
        }

        // Matched by the removal in OnRelease, or in OnTriggerEnter if the pet eats it mid-drag.
        UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += OnRelease;

        ToggleDragColliders(true);
        drag.StartDragging(touch.fingerId, touch.camera);

        OnIngredientEvent(OnIngredientTouched);
    }

    /// <summary>
    /// Raises the release event.
    /// 
    /// 
    /// When ingredient droped, calculate position on food
    /// 
    /// </summary>
    /// <param name="touch">Touch.</param>
    private void OnRelease(UnityInputDetectorTouch touch)
    {
        drag.StopDragging();
        ToggleDragColliders(false);

        UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnRelease;

        // Placement runs before Released is raised, so listeners see the ingredient already
        // parented to the container or already sent back.
        CalculatePositionOnSandwich();

        OnIngredientEvent(OnIngredientReleased);
    }

    /// <summary>
    /// Toggles the drag colliders.
    /// 
    /// </summary>
    /// <param name="isEnabled">If set to <c>true</c> is enabled.</param>
    private void ToggleDragColliders(bool isEnabled)
    {
        List<Collider> colliders = drag.colliders;

        foreach(Collider collider in colliders)
        {
            collider.enabled = isEnabled;
        }
    }

    /// <summary>
    /// Adjusts the rotation.
    /// 
    /// </summary>
    private void AdjustRotation()
    {
        Vector3 angles = transform.localRotation.eulerAngles;
        // Euler z angle minus 90°. For example, a local z of 90 becomes 0.
        angles.z -= 90;

        transform.localRotation = Quaternion.Euler(angles);
    }

    /// <summary>
    /// Calculates the position on sandwich.
    /// 
    /// 
    /// --  ingredient calulate itself position on sandwich.
    /// 
    /// </summary>
    private void CalculatePositionOnSandwich()
    {
        Vector3 direction = transform.position - Camera.main.transform.position;
        // The ray runs from the camera through the ingredient. Any hit on the bread collider, even
        // behind other objects, counts as placed on the sandwich.
        RaycastHit[] hits = Physics.RaycastAll(Camera.main.transform.position, direction, Mathf.Infinity);

        bool isOnSandwich = false;

        foreach(RaycastHit hitInfo in hits)
        {
            if(hitInfo.transform == breadCollider.transform)
            {
                PutOnSandwich(hitInfo.point);
                isOnSandwich = true;
            }
        }

        if(!isOnSandwich)
        {
            MoveBack();
        }
    }

    /// <summary>
    /// Puts the on sandwich.
    /// 
    /// </summary>
    /// <param name="hitPosition">Hit position.</param>
    private void PutOnSandwich(Vector3 hitPosition)
    {
        // Parenting to the container is what places it. The ingredient keeps the world position
        // where it was dropped.
        transform.parent = sandwichContainer.transform;

        OnIngredientEvent(OnIngredientPut);
    }

    /// <summary>
    /// Stores the origin data.
    /// 
    /// </summary>
    private void StoreOriginData()
    {
        originPos = transform.localPosition;
        originRot = transform.rotation;
        originParent = transform.parent;
    }

    /// <summary>
    /// Reset this instance.
    /// 
    /// 
    /// Reset this ingredient (return from sandwich k drop)
    /// 
    /// </summary>
    public void Reset()
    {
        // Parent is restored first because originPos is a local position under originParent.
        transform.parent = originParent;
        transform.localPosition = originPos;
        transform.rotation = originRot;
    }

    /// <summary>
    /// Moves the back.
    /// 
    /// 
    /// return originposition
    /// 
    /// </summary>
    private void MoveBack()
    {
        // Reparented before measuring distance and tweening, so localPosition and originPos are in
        // the same space.
        transform.parent = originParent;

        // Touch is blocked during the return tween. OnMoveBack enables it again.
        DisableCollider();

        LeanTweenParams param = new LeanTweenParams();
        param.easeType = LeanTweenType.easeOutBack;
        param.onComplete = "OnMoveBack";
        param.onCompleteTarget = gameObject;

        // Return time is distance at 3 units per second. For example, 1.5 units takes 0.5 s.
        float duration = Vector3.Distance(transform.localPosition, originPos) / 3.0f;
        LeanTween.moveLocal(gameObject, originPos, duration, param.ToHash());
    }

    /// <summary>
    /// Raises the move back event.
    /// 
    /// </summary>
    private void OnMoveBack()
    {
        // Snaps exactly to the stored origin after the easeOutBack overshoot settles.
        Reset();

        EnableCollider();

        OnIngredientEvent(OnIngredientReturn);
    }

    /// <summary>
    /// Disables the collider.
    /// 
    /// </summary>
    public void DisableCollider()
    {
        ToggleCollider(false);
    }

    /// <summary>
    /// Enables the collider.
    /// 
    /// </summary>
    public void EnableCollider()
    {
        ToggleCollider(true);
    }

    /// <summary>
    /// Toggles the collider.
    /// 
    /// </summary>
    /// <param name="isEnabled">If set to <c>true</c> is enabled.</param>
    private void ToggleCollider(bool isEnabled)
    {
        // Guards calls made before Start has assigned inputDetector.
        if(inputDetector != null)
        {
            Collider collider = inputDetector.GetComponent<Collider>();
            collider.enabled = isEnabled;
        }
    }

    /// <summary>
    /// Hide this instance.
    /// 
    /// </summary>
    private void Hide()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach(Renderer renderer in renderers)
        {
            renderer.enabled = false;
        }
    }

    /// <summary>
    /// Clone newIngredient when eaten.
    /// 
    /// 
    /// When the pet eats the ingredient, clone ingredient and put it back on its original place.
    /// (can draged more times)
    /// 
    /// </summary>
    private void Clone()
    {
        // Event subscriptions are not serialized and so are not copied. OnIngredientCreated lets
        // listeners subscribe to the new copy.
        Transform clone = Instantiate(transform) as Transform;
        clone.parent = originParent;
        clone.localPosition = originPos;
        clone.rotation = originRot;

        FoodRoomIngredient ingredient = clone.GetComponent<FoodRoomIngredient>();
        // The clone starts hidden, and FadeIn shows it one frame later at zero alpha.
        ingredient.Hide();
        ingredient.StartFadeIn();

        if(OnIngredientCreated != null)
        {
            OnIngredientCreated(ingredient);
        }
    }

    /// <summary>
    /// Starts the fade in.
    /// 
    /// </summary>
    public void StartFadeIn()
    {
        StartCoroutine(FadeIn());
    }

    /// <summary>
    /// Fades the in.
    /// 
    /// </summary>
    /// <returns>The in.</returns>
    private IEnumerator FadeIn()
    {
        float time = 3.0f;
        float curTime = 0.0f;

        Renderer renderer = gameObject.GetComponentInChildren<Renderer>();
        Color curColor = renderer.material.color;
        curColor.a = 0.0f;

        // Waits one frame so the clone's Start has run and inputDetector is set before the
        // collider is toggled.
        yield return 1;

        foreach(Renderer hiddenRenderer in GetComponentsInChildren<Renderer>())
        {
            hiddenRenderer.enabled = true;
        }

        // The clone cannot be touched until the fade completes, about 3 s later.
        ToggleCollider(false);

        while(curColor.a < 1.0f)
        {
            // Alpha rises by deltaTime / 3 each frame, reaching 1 after about 3 s. Only the first
            // renderer found has its colour changed.
            curColor.a += (Time.deltaTime / time);
            renderer.material.color = curColor;
            yield return 1;
        }

        ToggleCollider(true);
    }

    /// <summary>
    /// Gets the follow target.
    /// 
    /// 
    /// used when pet eat ingredient it will stare ythis object
    /// 
    /// </summary>
    /// <returns>The follow target.</returns>
    public Transform GetFollowTarget()
    {
        // Falls back to this transform when no followTarget is assigned.
        return (followTarget == null) ? transform : followTarget;
    }
}
