using UnityEngine;

/// <summary>
/// Food room condiment.
/// 
/// </summary>
public class FoodRoomCondiment : MonoBehaviour
{
    /// <summary>
    /// Activity events
    /// 
    /// 
    /// On Condiment Dragged
    /// 
    /// 
    ///   event for teach help
    /// 
    /// </summary>
    public delegate void FoodRoomCondimentEventHandler();

    public event FoodRoomCondimentEventHandler OnCondimentDragged;

    /// <summary>
    /// The condiment bottle.
    /// 
    /// 
    ///   Holding transfrom
    /// 
    /// </summary>
    [SerializeField]
    private Transform condimentBottle;

    /// <summary>
    /// The bottle neck.
    /// 
    /// 
    /// Transform that particles generate from
    /// 
    /// </summary>
    [SerializeField]
    private Transform bottleNeck;

    /// <summary>
    /// The condiment particle.
    /// 
    /// 
    ///   particle prefab shakes
    /// 
    /// </summary>
    [SerializeField]
    private ParticleSystem condimentParticle;

    /// <summary>
    /// The rotate center.
    /// 
    /// 
    /// Rotate center
    /// 
    /// </summary>
    [SerializeField]
    private Transform rotateCenter;

    /// <summary>
    /// The top limit.
    /// 
    /// </summary>
    [SerializeField]
    private Transform topLimit;

    /// <summary>
    /// The pet.
    /// 
    /// </summary>
    [SerializeField]
    private Pet pet;

    private UnityInputDetectorBehaviour inputDetector;

    private Drag drag;

    /// <summary>
    /// The is drag.
    /// 
    /// 
    ///   state of dragging
    /// 
    /// </summary>
    private bool isDrag;

    /// <summary>
    /// The original position.
    /// 
    /// 
    /// The original position of bottle, it have to go back when user release it
    /// 
    /// </summary>
    private Vector3 originPosition;

    /// <summary>
    /// The pre position y.
    /// 
    /// 
    ///   previous position y
    /// 
    /// </summary>
    private float prePosY;

    /// <summary>
    /// The original rotation.
    /// 
    /// 
    /// original rotation of bottle when user release it, it back to this original rotation
    /// 
    /// </summary>
    private Quaternion originRotation;

    private void Start()
    {
        drag = GetComponent<Drag>();
        inputDetector = GetComponentInChildren<UnityInputDetectorBehaviour>();

        inputDetector.OnTouch += StartDrag;

        originPosition = transform.position;
        originRotation = condimentBottle.rotation;
        prePosY = transform.position.y;
    }

    /// <summary>
    /// Lates the update.
    /// 
    /// 
    ///   update after drag due to datail calc
    /// 
    /// </summary>
    private void LateUpdate()
    {
        // Rotation and shake checks run only while a touch holds the bottle; after release the
        // bottle is left to the return tweens.
        if(isDrag)
        {
            UpdateRotation();

            // if changing position condiment bottle, shake it
            if(CheckShaking())
            {
                // Particles are moved to the neck each burst, so they spawn wherever the bottle
                // currently is; five particles per qualifying frame.
                condimentParticle.transform.position = bottleNeck.transform.position;
                condimentParticle.Emit(5);

                RoomActivityController.GetController().GetSoundManager().PlayOneShot("salt", 0.5f);
            }
        }
    }

    /// <summary>
    /// Updates the rotation.
    /// 
    /// </summary>
    private void UpdateRotation()
    {
        Vector3 center = rotateCenter.position;
        // Points the bottle's forward axis at rotateCenter, with its up axis facing the camera, so
        // the bottle tilts toward the centre as it is dragged around it.
        condimentBottle.LookAt(center, -Camera.main.transform.forward);
    }

    /// <summary>
    /// Starts the drag.
    /// 
    /// 
    /// Condiment bottle can be dragged by player (mouse rdag)
    /// 
    /// </summary>
    /// <param name="touch">Touch.</param>
    private void StartDrag(UnityInputDetectorTouch touch)
    {
        // Subscribed on every touch and removed in StopDrag; the pair must stay matched or
        // StopDrag would run once per extra subscription on a single release.
        UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += StopDrag;

        // Drag colliders are on only while dragging and are switched off again in StopDrag.
        ToggleDragColliders(true);
        drag.StartDragging(touch.fingerId, touch.camera);

        isDrag = true;

        // add for new pet interaction
        pet.HeadController.SetLockEyes(false);
        // Head and eyes are unlocked here so the pet can follow the bottle; StopDrag locks them
        // again after it stops following.
        pet.HeadController.SetLockHead(false);
        pet.HeadController.FollowTarget(transform);

        if(OnCondimentDragged != null)
        {
            OnCondimentDragged();
        }
    }

    /// <summary>
    /// Stops the drag.
    /// 
    /// 
    /// When stop drag, move bottle back to its original transform and rotation
    /// 
    /// </summary>
    /// <param name="touch">Touch.</param>
    private void StopDrag(UnityInputDetectorTouch touch)
    {
        // Removed first so that this release is the only one handled for this drag.
        UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= StopDrag;

        drag.StopDragging();
        ToggleDragColliders(false);
        isDrag = false;

        MoveBottleBack();

        // add for new pet interaction
        pet.HeadController.StopFollowingTarget();
        pet.HeadController.SetLockEyes(true);
        pet.HeadController.SetLockHead(true);
    }

    /// <summary>
    /// Moves the bottle back.
    /// 
    /// </summary>
    private void MoveBottleBack()
    {
        // Return time grows with distance at 2 units per second, with a floor of 0.5 s. For
        // example, 3 units gives 1.5 s and 0.4 units gives 0.5 s. Rotation finishes in half that
        // time.
        float time = Vector3.Distance(transform.position, originPosition) / 2.0f;
        time = Mathf.Clamp(time, 0.5f, time);
        // Cancels any return tween still running from an earlier release, so two tweens never move
        // the bottle at once.
        LeanTween.cancel(gameObject);
        LeanTween.cancel(condimentBottle.gameObject);

        LeanTween.move(gameObject, originPosition, time);
        LeanTween.rotate(condimentBottle.gameObject, originRotation.eulerAngles, time * 0.5f);
    }

    /// <summary>
    /// Updates the bottle rotation.
    /// 
    /// (not used)
    /// 
    /// </summary>
    private void UpdateBottleRotation()
    {
        Vector3 toCamera = Camera.main.transform.position - condimentBottle.transform.position;
        const float rotateForce = 2.0f;
        condimentBottle.Rotate(condimentBottle.transform.up, rotateForce, Space.World);
    }

    // -- is not used
    private void OnRotateUpdate()
    {
        condimentBottle.up = Camera.main.transform.position - condimentBottle.transform.position;
    }

    /// <summary>
    /// Toggles the drag colliders.
    /// 
    /// </summary>
    /// <param name="isEnabled">If set to <c>true</c> is enabled.</param>
    private void ToggleDragColliders(bool isEnabled)
    {
        foreach(Collider collider in drag.colliders)
        {
            collider.enabled = isEnabled;
        }
    }

    /// <summary>
    /// Checks the shaking.
    /// 
    /// 
    /// Checks the shaking for particle (salt sprinkled)
    /// 
    /// </summary>
    /// <returns><c>true</c>, if shaking was checked, <c>false</c> otherwise.</returns>
    private bool CheckShaking()
    {
        // A shake needs three things: the bottle is below topLimit, its neck points down, and it
        // moved down faster than forceWeight units per second this frame.
        const float forceWeight = 0.5f;

        bool canShake = false;
        // The threshold scales with frame time. At 60 fps it is about 0.5 × 0.0167 ≈ 0.008 units
        // per frame.
        float deltaPosY = forceWeight * Time.deltaTime;

        // check position of condiment bottle exist order limit
        if(transform.position.y < topLimit.position.y)
        {
            // check bottle's angle mast be neck is down. (and each position)
            float dot = Vector3.Dot(condimentBottle.transform.forward, Vector3.down);
            // A dot above 0.85 means the bottle's forward axis is within about 32 degrees of
            // straight down.
            if(dot > 0.85f)
            {
                // check y position movement
                if(prePosY - transform.position.y > deltaPosY)
                {
                    canShake = true;
                }
            }
        }

        // if return true, shake particle in LateUpdate

        prePosY = transform.position.y;

        // prePosY is updated on every call, whether or not a shake fired, so each check compares
        // against the previous frame only.
        return canShake;
    }

    /// <summary>
    /// Enable and Disable need Start to have run, because inputDetector is assigned there.
    /// </summary>
    public void Enable()
    {
        ToggleCollider(true);
    }

    public void Disable()
    {
        ToggleCollider(false);
    }

    private void ToggleCollider(bool enabled)
    {
        inputDetector.collider.enabled = enabled;
    }
}
