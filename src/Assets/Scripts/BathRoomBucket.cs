/*
 * Runs the hot-water bucket, which the player tips by dragging downward. After a touch, Update
 * reads the mouse or first touch each frame, HandleMove turns the downward pull into a fraction of
 * maxLengthOnY, and PlayAnimation scrubs the "bucket" clip to that fraction. Releasing below
 * triggerPercentage sends the bucket back; reaching it starts an automatic tilt to
 * finalpercentage, followed by the water animations, OnWaterFallDownEvent after 1.5 s and the
 * return. The waterfall area's collider and navmesh obstacle are switched on while the bucket is
 * in use, and OnWaterFallComingEvent is raised on touch so listeners can react first.
 */
using UnityEngine;

public class BathRoomBucket : MonoBehaviour
{
    public delegate void WaterBucketHandler();

    public event WaterBucketHandler OnWaterFallComingEvent;
    public event WaterBucketHandler OnWaterFallDownEvent;

    public Animation bucketAnimation;
    public BathRoomInputDetector bucketInputDetector;

    public Animation waterAnimation;

    public EffectPlayer splashEffect;
    public EffectPlayer steamEffect;

    public Transform waterfallAttachPoint;
    public BathRoomBucketWaterfallArea waterfallArea;

    public Collider bucketWaterCollider;

    /// <summary>
    /// Screen-space pull that counts as 100%; at 200, a 100-unit pull gives 0.5.
    /// </summary>
    public float maxLengthOnY = 200;
	
    /// <summary>
    /// Seconds for a full 0-to-1 sweep; a return from a fraction p takes 1.5 × p seconds.
    /// </summary>
    private float fallbackTime = 1.5f;
	
    private Vector2 touchStartPosition;
    private bool touched = false;
	
    /// <summary>
    /// Negative while the bucket swings back, counting up to zero; new touches are accepted only at
    /// zero or above.
    /// </summary>
    private float accTimeToBeBack;
    private float percentage;
	
    private float triggerPercentage = 0.4f;
    private float finalpercentage = 0.75f;
	
    private bool startAutomaticallyAnimating;
    /// <summary>
    /// Negative while the automatic tilt runs, counting up to zero.
    /// </summary>
    private float accTimeAutomaticallyAnimating;

    private SoundManager soundManager;
	
    // Use this for initialization
    void Start()
    {
        bucketInputDetector.OnTouchEvent += OnTouch;
		
        BathRoomMain.Instance().AddEventHandlerWhileReleaseTouchAnywhere(OnTouchReleaseAnyWhere);

        soundManager = BathRoomMain.Instance().soundManager;
		
        Vector3 oldPose = splashEffect.transform.position;
        // Parents the splash effect to waterfallAttachPoint so it follows that point, with
        // identity rotation.
        splashEffect.transform.parent = waterfallAttachPoint;
        splashEffect.transform.localPosition = oldPose;
        splashEffect.transform.rotation = Quaternion.identity;

        // Stays off until the water actually pours.
        bucketWaterCollider.enabled = false;
    }
	
    private void OnTouch(UnityInputDetectorTouch touch)
    {
        if (accTimeToBeBack >= 0)
        {
            touched = true;
			
            touchStartPosition = touch.position;

            waterfallArea.EnableCollider(true);
			
            if (OnWaterFallComingEvent != null)
            {
                OnWaterFallComingEvent();
            }

            // The obstacle is raised only when the pet is not already inside the area.
            if (!waterfallArea.IsIn(BathRoomMain.Instance().pet.transform.position))
            {
                waterfallArea.EnableMeshObstacle(true);
            }
        }
    }
	
    private void OnTouchReleaseAnyWhere(UnityInputDetectorTouch touch)
    {
        // A release after the trigger point is ignored, and the automatic tilt carries on.
        // Example: a release at 0.3 sets -0.45, so the bucket returns in 0.45 s.
        if (touched && percentage < triggerPercentage)
        {
            startAutomaticallyAnimating = false;
            touched = false;
            accTimeToBeBack = -fallbackTime * percentage;
            waterfallArea.EnableCollider(false);
            waterfallArea.EnableMeshObstacle(false);
        }
    }
	
    private void HandleMove(Vector2 curPos)
    {
        // Screen y grows upward, so moving the finger down gives a positive length, clamped to
        // 0..maxLengthOnY.
        float moveLength = touchStartPosition.y - curPos.y;
        moveLength = Mathf.Clamp(moveLength, 0, maxLengthOnY);

        // A zero or negative maximum becomes infinity, so the division below gives zero instead of
        // dividing by zero.
        if (maxLengthOnY <= 0)
        {
            maxLengthOnY = float.PositiveInfinity;
        }

        percentage = moveLength / maxLengthOnY;
        if (percentage >= triggerPercentage)
        {
            // (0.75 − 0.4) × 1.5 = 0.525 s, the time Update needs at 1/1.5 per second to raise the
            // fraction from 0.4 to 0.75, so the timer and the fraction end together.
            accTimeAutomaticallyAnimating = -(finalpercentage - triggerPercentage) * fallbackTime;
            startAutomaticallyAnimating = true;
            soundManager.PlayOneShot("bucketpull", 1.0f);
        }
        PlayAnimation();
    }
	
    /// <summary>
    /// Enabling the state, setting normalizedTime, sampling and disabling it again poses the bucket
    /// at the given fraction without letting the clip play on by itself.
    /// </summary>
    private void PlayAnimation()
    {
        if (!bucketAnimation.IsPlaying("bucket"))
        {
            bucketAnimation.Play("bucket");
        }
        bucketAnimation["bucket"].enabled = true;
        bucketAnimation["bucket"].weight = 1;
        bucketAnimation["bucket"].normalizedTime = percentage;
        bucketAnimation.Sample();
        bucketAnimation["bucket"].enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (accTimeAutomaticallyAnimating < 0)
        {
            accTimeAutomaticallyAnimating += Time.deltaTime;
            percentage += Time.deltaTime / fallbackTime;
			
            // Whichever limit comes first ends the tilt, then the pour begins.
            if (percentage >= finalpercentage || accTimeAutomaticallyAnimating >= 0)
            {
                percentage = finalpercentage;
                accTimeAutomaticallyAnimating = 0;
				
                waterAnimation.Play("start");
                // The loop starts when the "start" clip ends, the down event fires at 1.5 s and
                // the water sound at 0.4 s, each counted from this frame.
                Invoke("PlayWaterFallLoop", waterAnimation["start"].clip.length);
                Invoke("OnWaterFallAnimationComplete", 1.5f);
				
                bucketWaterCollider.enabled = true;
                Invoke("PlayWaterSound", 0.4f);
            }
            PlayAnimation();
        }
		
        if (accTimeToBeBack < 0)
        {
            accTimeToBeBack += Time.deltaTime;
            // The fraction follows the remaining time: -0.45 gives 0.3, which falls to 0 as the
            // timer reaches zero.
            percentage = -accTimeToBeBack / fallbackTime;
            if (accTimeToBeBack >= 0)
            {
                percentage = 0;

                waterfallArea.EnableCollider(false);
                waterfallArea.EnableMeshObstacle(false);
            }
            PlayAnimation();
        }
		
        // Pointer tracking stops once the automatic tilt has started. The editor uses the mouse, a
        // device uses the first touch, and with no touch the position stays at zero.
        if (touched && !startAutomaticallyAnimating)
        {
            Vector3 curPos = Vector3.zero;
            if (Application.isEditor)
            {
                curPos = Input.mousePosition;
            }
            else if (Input.touchCount > 0)
            {
                curPos = Input.GetTouch(0).position;
            }
            HandleMove(curPos);
        }
    }

    private void PlayWaterSound()
    {
        soundManager.PlayOneShot("hotwater", 1.0f);
    }

    private void PlayWaterFallLoop()
    {
        splashEffect.transform.rotation = Quaternion.identity;
        splashEffect.Play(0);
        steamEffect.Play(0);
        waterAnimation.CrossFade("loop");
    }

    private void OnWaterFallAnimationComplete()
    {
        if (OnWaterFallDownEvent != null)
        {
            OnWaterFallDownEvent();
        }
        steamEffect.Stop();
        waterAnimation.CrossFade("end");
        Invoke("BucketRotateBack", waterAnimation["end"].clip.length);
    }

    /// <summary>
    /// Only after an automatic pour does this start the return, from 0.75 over 1.125 s.
    /// </summary>
    private void BucketRotateBack()
    {
        splashEffect.Stop();
        soundManager.PlayOneShot("bucketback", 1.0f);
        bucketWaterCollider.enabled = false;
		
        if (startAutomaticallyAnimating)
        {
            startAutomaticallyAnimating = false;
            touched = false;
            accTimeToBeBack = -fallbackTime * percentage;
        }
    }

    void OnDestroy()
    {
        BathRoomMain.Instance().RemoveEventHandlerWhileReleaseTouchAnywhere(OnTouchReleaseAnyWhere);
    }
}
