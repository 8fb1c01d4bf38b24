using UnityEngine;

// State of mouse.
public enum PlayRoomMouseStateEnum {
    /// <summary>
    /// States run in declaration order. Cancel may return the mouse to InDock from any of the three
    /// moving or winding states.
    /// </summary>
    InDock, // Mouse is in dock
        MoveToWindUpPoint, // Mouse is moving to wind up point
        WindingUp, // Mouse is winding up
        MoveToGround, // Mouse is moving to ground
        RunningOnGround, // Mouse is running on ground
        StillOnGround // Mouse stays in ground
        }

// it controls the logic of mouse in playroom
public class PlayRoomMouse : MonoBehaviour {
    // Common event handler of mouse.
    public delegate void MouseEventHandler();
    // Events
    public event MouseEventHandler onMovedToWindingUpPointComplete; 
    public event MouseEventHandler onWindingUpComplete; 
    public event MouseEventHandler onMovedToRunningStartPointComplete; 
    public event MouseEventHandler onRunningComplete; 
    public event MouseEventHandler onCanceledBeforeRunning; 

    // Speed of mouse running
    private float runningSpeed = 3.0f;
    // If the origin distance to the target is longer than this distance, the mouse's target would be changed
    [SerializeField] private float distanceToChangeTarget = 0.2f;
    // Distance when chasing target is near.
    private float stoppingDistance = 0.15f;
    // How many times will mouse run along the path when run out of points
    private int pathLoopTimes = 2;
    // Animation of mouse running
    [SerializeField] private Animation targetAnimation;
    // Clockwork of mouse
    [SerializeField] private PlayRoomClockwork clockwork;
    // Chasing target of this mouse (which pet would obsever)
    [SerializeField] private Transform chasingTarget;
    // Target of this mouse
    [SerializeField] private Transform lookingAtTarget;
    // Play loop time
    private int curPathLoopTimes;
    // The mouse will stay some time after running, this param is used to record the time.
    private float accMouseRunningTime;
    // The time duration of mouse staying before disappear
    [SerializeField] private float[] runningTimeArray;

    // State of mouse
    private PlayRoomMouseStateEnum curState;
    // Position generater of mouse running
    private PlayRoomMouseRunningRandomPosition randomPositionGenerater;
    // Navigation agent of Robot.
    private NavMeshAgent navAgent;
    // Instance of sound manager.
    private SoundManager soundManager;

    // Set position generater
    public void SetRandomPositionGenerater(PlayRoomMouseRunningRandomPosition rdPositionGenerater) {
        randomPositionGenerater = rdPositionGenerater;
    }

    // Get method of target
    public Transform ChasingTarget {
        get {
            return chasingTarget;
        }
    }

    // Get method of target
    public Transform LookingAtTarget {
        get {
            return lookingAtTarget;
        }
    }

    // Move to the point where will be wind up by pet
    public void MoveToWindingUpPoint(Transform target, float duration) {
        curState = PlayRoomMouseStateEnum.MoveToWindUpPoint;
        // The callback is invoked by name on this GameObject, so the method must keep exactly this
        // name.
        MoveAndRotate(target.position, target.rotation.eulerAngles, duration, "OnMovedToWindingUpPoint");
    }

    // Move to point from where mouse will start running
    public void MoveToRunningStartPoint(Transform target, float duration) {
        curState = PlayRoomMouseStateEnum.MoveToGround;
        MoveAndRotate(target.position, target.rotation.eulerAngles, duration, "OnMovedToRunningStartPoint");
    }

    // Get dock item
    public DockItem GetDockItem() {
        return gameObject.GetComponent<DockItem>();
    }

    // Cancel mouse playing
    public void Cancel() {
        switch (curState) {
        // Cancelling before running resets the mouse and reports it. Cancelling during a run stops
        // it like a normal finish. InDock and StillOnGround ignore Cancel.
        case PlayRoomMouseStateEnum.MoveToWindUpPoint:
        case PlayRoomMouseStateEnum.WindingUp:
        case PlayRoomMouseStateEnum.MoveToGround:
            // If other mice is in the scene, they will be removed, and their state is still in transforming,
            // so we have to reset it here.
            Reset();
            // Get notification of canceled before running
            if (onCanceledBeforeRunning != null) {
                onCanceledBeforeRunning();
            }
            break;
        case PlayRoomMouseStateEnum.RunningOnGround:
            // StopMouse raises onRunningComplete, so a cancelled run notifies listeners just as a
            // natural end does.
            StopMouse();
            randomPositionGenerater.ResetSequence();
            break;
        default:
            break;
        }
    }

    // Disappear
    public void Disappear() {
        // Scale mouse down to nothing
        LeanTweenParams p = new LeanTweenParams();
        p.easeType = LeanTweenType.easeInOutCubic;
        // The scale is not restored anywhere in this class.
        LeanTween.scale(gameObject, Vector3.zero, 0.2f, p.ToHash());
    }

    // Use this for initialization
    void Awake () {
        curState = PlayRoomMouseStateEnum.InDock;

        // Get navigation agent
        navAgent = gameObject.GetComponent<NavMeshAgent>();
        // The agent stays off until running starts, so it does not move the transform while the
        // tweens are driving it.
        navAgent.enabled = false;
    }

    // Use this for initialization
    void Start () {
        soundManager = RoomActivityController.GetController().GetSoundManager();
    }

    // Rset mouse
    void Reset() {
        curState = PlayRoomMouseStateEnum.InDock;
        clockwork.DisableWindingUp();
        // Cancelling the tweens stops their completion callbacks from firing after the reset.
        LeanTween.cancel(gameObject);
    }
	
    // Update is called once per frame
    void Update () {
        // Update
        switch (curState) {
        // Only these two states need work every frame.
        case PlayRoomMouseStateEnum.WindingUp:
            WindingUp();
            break;
        case PlayRoomMouseStateEnum.RunningOnGround:
            RunningOnGround();
            break;
        default:
            break;
        }
    }

    // Move and rotate
    void MoveAndRotate(Vector3 moveTarget, Vector3 rotateTarget, float duration, string callBack) {
        // Appear besides of wind up point
        MoveTo(moveTarget, duration, callBack);
        // Adjust rotation of mouse
        RotateTo(rotateTarget, duration);
    }

    // Rotate to target over duration
    void RotateTo(Vector3 targetRotation, float duration) {
        LeanTweenParams p = new LeanTweenParams();
        p.orientToPath = false;
        p.easeType = LeanTweenType.easeInOutCubic;
        LeanTween.rotate(gameObject, targetRotation, duration, p.ToHash());
    }

    // Move to target over duration
    void MoveTo(Vector3 targetPosition, float duration, string callBack) {
        LeanTweenParams p = new LeanTweenParams();
        p.orientToPath = false;
        p.easeType = LeanTweenType.easeOutQuad;
        // LeanTween calls this method name on onCompleteTarget when the move ends.
        p.onComplete = callBack;
        p.onCompleteTarget = gameObject;

        LeanTween.move(gameObject, targetPosition, duration, p.ToHash());
    }

    // Method called when mouse reached winding up point
    void OnMovedToWindingUpPoint() {
        // State change
        curState = PlayRoomMouseStateEnum.WindingUp;

        // Disable collider of touchpoint because we use two colliders to detect two touch points, one is used to 
        // detect winding; another is used to detect mouse dragging. The two colliders are overlapped now,
        // which will make the collider detect the head of mouse and the body of mouse simultaneously, but we 
        // capability to handle that. So we have to disable collider of one of them, and this TouchPoint is
        // at the head of mouse, in this way player can drag the mouse by body.
        gameObject.GetComponentInChildren<TouchPoint>().collider.enabled = false;

        // Enable guide now
        clockwork.EnableWindingUp(true);

        // Get notification of moved to winding up point
        if (onMovedToWindingUpPointComplete != null) {
            onMovedToWindingUpPointComplete();
        }
    }

    // Method called when mouse reached running start point
    void OnMovedToRunningStartPoint() {
        // State change
        curState = PlayRoomMouseStateEnum.RunningOnGround;

        // Start running now
        StartRunningOnGround();

        // Get notification of moved to running start point
        if (onMovedToRunningStartPointComplete != null) {
            onMovedToRunningStartPointComplete();
        }
    }

    #region running on the ground
    // Start run on ground
    void StartRunningOnGround() {
        // State change
        curState = PlayRoomMouseStateEnum.RunningOnGround;

        // Setup nav agent.
        navAgent.enabled = true;
        navAgent.speed = runningSpeed;
        // Every run starts from the first sequence point.
        randomPositionGenerater.ResetSequence();
        navAgent.SetDestination(randomPositionGenerater.GetSequencePosition());

        // Start mouse animation
        targetAnimation.Play("mouseUnwind");

        // Start mouse running sound
        if (!soundManager.IsPlaying("mouserun")) {
            // The sound loops, and it is not restarted if it is already playing.
            soundManager.Play("mouserun", 1.0f, true);
        }

        // Clear cache data
        curPathLoopTimes = 0;
		
		if (runningTimeArray.Length <= 0) {
			Debug.LogError("runningTimeArray is empty!");
		}
        // Random.Range with ints excludes the maximum, so the index is 0 to Length-1.
        int rdTimeIndex = Random.Range(0, runningTimeArray.Length);
        // The timer starts negative and counts up to zero. A 5 s entry gives -5, so the run lasts
        // 5 s.
        accMouseRunningTime = -runningTimeArray[rdTimeIndex];
    }

    // Mouse is winding up now
    void WindingUp() {
        // If winding up is complete
        if (clockwork.IsWindingUpComplete()) {
            // This fires on every frame that winding is complete while the state is still
            // WindingUp. MoveToRunningStartPoint changes the state and stops it.
            if (onWindingUpComplete != null) {
                onWindingUpComplete();
            }
        }
    }

    // Stop mouse
    void StopMouse() {
        // Stop animation
        targetAnimation.Stop();
        // Stop sound
        soundManager.Stop("mouserun", 0.0f);
        // Turn off nav agent
        navAgent.enabled = false;
        // State change
        curState = PlayRoomMouseStateEnum.StillOnGround;

        // It time is over, call back
        if (onRunningComplete != null) {
            onRunningComplete();
        }
    }

    // Mouse is running along the sequence on the ground
    void RunningOnGround() {
        // Change destination
        float leftDistance = navAgent.remainingDistance;
        // Within 0.2 of the current point, the mouse heads for the next point in the sequence.
        if (leftDistance <= distanceToChangeTarget) {
            navAgent.SetDestination(randomPositionGenerater.GetSequencePosition());
        }

        // Decount time
        if (accMouseRunningTime < 0) {
            accMouseRunningTime += Time.deltaTime;
            if (accMouseRunningTime >= 0) {
                // Stop mouse
                StopMouse();
            }
        }
    }
    #endregion running
}
