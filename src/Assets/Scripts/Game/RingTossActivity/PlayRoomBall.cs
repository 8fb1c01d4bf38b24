using UnityEngine;

// This class handles the click and drag action on ball and convert it to navigation.
public class PlayRoomBall : MonoBehaviour {
    // Max time of drag statistic
    [SerializeField] private float maxDragStatisticTime = 0.5f;
    // The speed of throw when slow touch
    [SerializeField] private float minSpeedOnXZ = 2.0f;
    // The speed of throw when quick touch
    [SerializeField] private float maxSpeedOnXZ = 7.0f;

	// Target renderer need to be faded
	[SerializeField] private Renderer targetRenderer;

    // The ability of throwing.
    private PlayRoomThrowAbility throwAbility;
    // Drag abililty of this ball
    private Drag drag;
    // Position of this ball appears at first time
    private Vector3 originalPos;
    // Statistic drag data on screen.
    private DragStatistics dragStatisticsOnScreen;
    // Statistic drag data in world.
    private DragStatistics dragStatisticsInWorld;
    // Whether ball is dragged
    private bool isDragged;
    // Target position in world
    private Vector3 lastPositionInWorld;
    // Whether ball is on the ground
    private bool isOnTheGround = true;
	// Ball's parent
	private Transform parent;
	// Whether ball is hitting tree, this param is used to control the sound of ball droping on tree
	private bool hitTree = false;
	
	// Use this for initialization
	void Awake () {
		// Kept so ResetParent can put the ball back under this parent after it has been reparented
		// elsewhere.
		parent = transform.parent;
        originalPos = transform.position;

        // Get throw ability
        throwAbility = gameObject.GetComponent<PlayRoomThrowAbility>();
        // When the scripted throw ends, control goes back to physics here.
        throwAbility.onMovingFinished += OnThrowFinished;
        
        // Getdrag ability
        drag = gameObject.GetComponent<Drag>();
        drag.OnDragStart += OnDragStart;
        drag.OnDragEnd += OnDragEnd;

        // Both statistics use the same time window, so the screen direction and the world velocity
        // describe the same span of the drag.
        dragStatisticsOnScreen = new DragStatistics(maxDragStatisticTime);
        dragStatisticsInWorld = new DragStatistics(maxDragStatisticTime);

        // The ball can go to sleep once its speed drops below 0.1, so it settles instead of
        // creeping along the ground.
        rigidbody.sleepVelocity = 0.1f;
	}

    // Method called when throwing finished
    void OnThrowFinished() {
        // Gravity is off during the scripted throw and must be turned back on before physics takes
        // over.
        rigidbody.useGravity = true;
        // Add a bit force
        rigidbody.AddForce(throwAbility.GetCurrentVelocity() - rigidbody.velocity, ForceMode.VelocityChange);
    }

    // Method called when dragging
    void OnDragStart(Drag drag) {
        isDragged = true;
        // Clear the samples so a new drag never mixes with data from the previous one.
        dragStatisticsOnScreen.Reset();
        dragStatisticsInWorld.Reset();

        // Enable colliders in Fingers so that it can interact with toto
        for (int i = 0;i < drag.colliders.Count;i ++) {
            drag.colliders[i].enabled = true;
        }
        // Start from the grab point, so the first sample is not measured from wherever the last
        // drag ended.
        lastPositionInWorld = transform.position;

        RoomActivityController.GetController().GetSoundManager().PlayOneShot("pickball", 0.4f);
    }

    // Method called when drag end
    void OnDragEnd(Drag drag) {
        // Set flag
        isDragged = false;

        // Disable colliders in Fingers
        for (int i = 0;i < drag.colliders.Count;i ++) {
            // The finger colliders only interact while the ball is held.
            drag.colliders[i].enabled = false;
        }
    }

	// Update is called once per frame
	void Update () {
        // Record velocity on screen and in world
        if (isDragged) {
            RecordVelocity();
        }
	}

    #region Public method
	// Set useGravity
	public void SetUseGravity(bool useGravity) {
		rigidbody.useGravity = useGravity;
	}

    // Set nav obstacle
    public void SetAsNavObstacle(bool isObstacle) {
        NavMeshObstacle navObstacle = gameObject.GetComponent<NavMeshObstacle>();
        if (navObstacle != null) {
            navObstacle.enabled = isObstacle;
        }
    }

    // Reset parent
	public void ResetParent() {
		transform.parent = parent;
	}

    // Check whether this ball is out of view.
    public bool IsOutOfView() {
        // Anything at or below y = -10 counts as having fallen out of view.
        return transform.position.y <= - 10;
    }

    // Scale
    public void Scale(Vector3 from, Vector3 to, float duration) {
        // The start scale is applied at once, then the tween runs to the target scale.
        transform.localScale = from;
        ScaleTo(to, duration);
    }

	// Appear
	public void Appear() {
		FadeTo(1.0f, 0.3f);
		// Cancel a pending hide from an earlier Disappear, or the renderer would switch off after
		// this fade-in has started.
		CancelInvoke("DisableRenderer");
		targetRenderer.enabled = true;
	}

	// Disappear
	public void Disappear() {
		FadeTo(0.0f, 0.3f);
		CancelInvoke("DisableRenderer");
		// The 0.3 s delay matches the fade, so the renderer is switched off only once it is fully
		// transparent.
		Invoke("DisableRenderer", 0.3f);
	}

    // Set throw factor
    public void SetThrowFactor(float factor) {
        // A factor of 0 gives the fast speed and 1 gives the slow one. Mathf.Lerp clamps the
        // factor, so 0.5 gives 4.5 and 2 gives 2.0.
        throwAbility.SpeedOnXZ = Mathf.Lerp(maxSpeedOnXZ, minSpeedOnXZ, factor);
    }

    // Throw to target
    public void Throw(Vector3 target, Vector3 gravity) {
        throwAbility.StartThrow(target, gravity);

        // Start throwing sound
        RoomActivityController.GetController().GetSoundManager().PlayOneShot("throwball1", 1.0f);
    }

	// Throw to target in direction
	public void Throw(Vector3 startDir, Vector3 target, Vector3 gravity) {
		throwAbility.StartThrow(startDir, target, gravity);
	}

	// Add drag start event
	public void AddDragStartEvent(Drag.DragHandler handler) {
		drag.OnDragStart += handler;
	}

	// Add drag end event
	public void AddDragEndEvent(Drag.DragHandler handler) {
		drag.OnDragEnd += handler;
	}

	// Add throwing finished event
	public void AddThrowingFinishedEvent(PlayRoomThrowAbility.ThrowingAbilityHandler handler) {
		throwAbility.onMovingFinished += handler;
	}

	// Remove throwing finished event
	public void RemoveThrowingFinishedEvent(PlayRoomThrowAbility.ThrowingAbilityHandler handler) {
		throwAbility.onMovingFinished -= handler;
	}

    // Get drag direction
    public Vector3 GetDragDirectionOnScreen() {
        // Only the direction is returned. A near-zero result stays zero after normalizing.
        return dragStatisticsOnScreen.GetResult().normalized;
    }

    // Get drag velocity
    public Vector3 GetDragVelocityInWorld() {
        return dragStatisticsInWorld.GetResult();
    }

    // Get current velocity
    public Vector3 GetCurrentVelocity() {
        if (throwAbility.IsRunning()) {
            // During the scripted throw the velocity comes from the throw ability, and afterwards
            // from the rigidbody.
            return throwAbility.GetCurrentVelocity();
        }
        return rigidbody.velocity;
    }

    // Indicate whether ball is on the ground
    public bool IsOnTheGround() {
        // This checks only height, with y between 0 and 0.5 inclusive.
        return (transform.position.y <= 0.5f && transform.position.y >= 0.0f);
    }
    #endregion Public method

    #region private method
	// Scale to
	void ScaleTo(Vector3 to, float duration = 0.2f) {
		LeanTweenParams p = new LeanTweenParams();
		p.easeType = LeanTweenType.easeInOutBack;
		LeanTween.scale(transform.gameObject, to, duration, p.ToHash());
	}

	// Fade to
	void FadeTo(float alpha, float duration) {
		LeanTween.alpha(targetRenderer.gameObject, alpha, duration);
	}

    // Record 
    void RecordVelocity() {
        // Distance on screen
        Vector3 onScreen = Camera.main.WorldToScreenPoint(transform.position);
        // Depth is dropped so only on-screen movement counts toward the screen velocity.
        onScreen.z = 0;
        // LastPositionInWorld on screen
        Vector3 lastPositionInWorldOnScreen = Camera.main.WorldToScreenPoint(lastPositionInWorld);
        lastPositionInWorldOnScreen.z = 0;

        // Velocity on screen
        Vector3 velocityOnScreen = (onScreen - lastPositionInWorldOnScreen) / Time.deltaTime;
        dragStatisticsOnScreen.Record(velocityOnScreen, Time.deltaTime);

        // Distance in world
        Vector3 disInWorld = transform.position - lastPositionInWorld;
        // Velocity in world
        Vector3 velocityInWorld = disInWorld / Time.deltaTime;
        dragStatisticsInWorld.Record(velocityInWorld, Time.deltaTime);

        // Save last position
        lastPositionInWorld = transform.position;
    }
    #endregion private method

    #region Sound

	// Ball hits the ground
	void OnCollisionEnter (Collision col) {
		if (col.gameObject.layer == LayerMask.NameToLayer("Ground")) {
			isOnTheGround = true;
			if (col.collider.GetComponent<TreeCollider>() == null) {
				// Volume grows with impact speed, so 4 units/s plays at 2.0.
				RoomActivityController.GetController().GetSoundManager().PlayOneShot("ballfall", rigidbody.velocity.magnitude * 0.5f);
			} else {
				// hitTree throttles the tree sound to at most once per second, however many
				// contacts occur.
				if (!hitTree) {
					hitTree = true;
					RoomActivityController.GetController().GetSoundManager().PlayOneShot("ballhittree", 0.6f);
					Invoke("DisableHitTree", 1.0f);
				}
			}
		}
	}

	void DisableHitTree() {
		hitTree = false;
	}

	// The ball leaves the ground
	void OnCollisionExit (Collision col) {
		if (col.gameObject.layer == LayerMask.NameToLayer("Ground")) {
			isOnTheGround = false;
		}
	}

    #endregion Sound

    // Diabling renderer
    void DisableRenderer () {
        targetRenderer.enabled = false;
    }
}
