/*
 * Controls a bath toy's cycle. The toy is taken from the dock and dragged, then released into
 * physics and floated on the water with bobbing and a ripple. While floating it is nudged at
 * random and pushed by waves or falling water, and it respawns after lying on the ground. Timing
 * uses fields that count up from a negative value, each acting once when it crosses zero. The
 * collision switch dispatches on the other collider's name.
 */
using UnityEngine;

public class BathRoomToy : MonoBehaviour
{
	public float RandomForceWhileFloating
	{
		get { return randomForceWhileFloating; }
		set { randomForceWhileFloating = value; }
	}

	public float TimeToAddForceWhileFloating
	{
		get { return timeToAddForceWhileFloating; }
		set { timeToAddForceWhileFloating = value; }
	}

	[SerializeField]
	private string touchSoundName;

	private Vector3 originalXZ;
	private bool isDraggingOnYDirection;
	private bool isFirstTimeFallingToWater;
	private float accTimeAddForce;
	private float accTimeToAddWaveForce;
    private Vector3 curWaveForce;
	private float randomForceWhileFloating = 6.0f;
	private float timeToAddForceWhileFloating = 4.0f;
    private float accTimeStayingOnGround;

	private BathRoomToyStatus curStatus;

	[SerializeField]
	private BathRoomRipple ripple;

	public BathRoomToyStatus GetCurrentStatus()
	{
		return curStatus;
	}

	public void CollideWithGround()
	{
		rigidbody.isKinematic = true;
        // The toy respawns through DockItem after five seconds, unless a new drag resets this
        // countdown to zero.
        accTimeStayingOnGround = -5.0f;
	}

	public void AddForce(Vector3 force)
	{
		rigidbody.AddForce(force);
		// Also postpones the next random floating nudge to five seconds from now.
		accTimeAddForce = -5.0f;
	}

	public void AddWaveForce(Vector3 force, float delay)
	{
		// A new call replaces any pending wave force. A delay of zero leaves the countdown at
		// zero, so DetectWave does not apply that force.
		accTimeToAddWaveForce = -delay;
        curWaveForce = force;
	}

	void Awake()
	{
		DockItem dockItem = GetComponent<DockItem>();
		dockItem.OnItemStartDrag += OnDockItemDragStart;
	}

	/// <summary>
	/// The first drag starts through DockItem before the Drag events are wired, so OnDragStart is
	/// called directly. This hookup then unsubscribes itself, so it runs once.
	/// </summary>
	void OnDockItemDragStart()
	{
		Drag dragItem = gameObject.GetComponent<Drag>();
		dragItem.OnDragStart += OnDragStart;
		dragItem.OnDragEnd += OnDragEnd;
		OnDragStart(null);

		DockItem dockItem = GetComponent<DockItem>();
		dockItem.OnItemStartDrag -= OnDockItemDragStart;
	}
	
	// Use this for initialization
	void Start()
	{
		isDraggingOnYDirection = false;
		isFirstTimeFallingToWater = true;
	}

	void OnDragStart(Drag drag)
	{
		BathRoomMain.Instance().soundManager.PlayOneShot(touchSoundName, 1.0f);
        accTimeStayingOnGround = 0.0f;
		rigidbody.isKinematic = true;
		EnableDragColliders(true);
		originalXZ = transform.position;
		isDraggingOnYDirection = true;
		gameObject.layer = LayerMask.NameToLayer("Default");
		gameObject.GetComponent<BathRoomWave>().Enable(false);
		rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		ripple.Stop();
		curStatus = BathRoomToyStatus.IsDragged;
	}

	void OnDragEnd(Drag drag)
	{
        // While still parented, the toy stays kinematic and keeps its dragged state.
        if (transform.parent != null)
        {
            return;
        }

		EnableDragColliders(false);
		isDraggingOnYDirection = false;
		rigidbody.isKinematic = false;
		rigidbody.drag = 0.0f;
		rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		curStatus = BathRoomToyStatus.Unknown;
		rigidbody.WakeUp();
    }

	private void EnableDragColliders(bool enable)
	{
		foreach(Collider col in gameObject.GetComponent<Drag>().colliders)
		{
			col.enabled = enable;
		}
	}

	void OnCollisionEnter(Collision col)
	{
		switch(col.collider.name)
		{
			case "WaterCollider":
				CollideWithWater();
				break;

			case "DivingBoardCollider":
				rigidbody.angularDrag = 1.3f;
				break;

			case "BucketWaterFallCollider":
				gameObject.GetComponent<BathRoomWave>().RunIntoWater(0.18f);

				// Pushes the toy away from the first contact point with magnitude 40, which also
				// delays random nudges.
				Vector3 force = (transform.position - col.contacts[0].point).normalized * 40.0f;
				AddForce(force);

				break;
			case "BucketWaterCollider":
				rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
				break;

			default:
				break;
		}
	}

	private void CollideWithWater()
	{
		BathRoomMain.Instance().soundManager.PlayOneShot("toyfallinwater", 1.0f);
		curStatus = BathRoomToyStatus.IsInWater;
		transform.parent = null;
		transform.up = Vector3.up;
		gameObject.GetComponent<BathRoomWave>().RunIntoWater(0.08f);
		gameObject.layer = LayerMask.NameToLayer("ToysIgnoreWater");
		rigidbody.drag = 0.2f; 
		rigidbody.angularDrag = 0.3f;
		// Freezing Y position and X/Z rotation keeps the toy upright on the water plane, while
		// BathRoomWave moves its height directly.
		rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY;
		// Enabling after RunIntoWater captures the current position as the bobbing rest point
		// while the 0.08 splash amplitude fades.
		gameObject.GetComponent<BathRoomWave>().Enable(true);
		Vector3 splashPosition = transform.position;
		splashPosition.y = 0.1f;
		BathRoomMain.Instance().effectsManager.PlaySingleEffect(BathRoomEffectsType.ToyFallingSplash, splashPosition, 0.0f, null);
		ripple.RecordHeight(0.1f);
		ripple.Play();
		if(isFirstTimeFallingToWater)
		{
			BathRoomMain.Instance().bathRoomPlaying.AddToyToPool(this);
			isFirstTimeFallingToWater = false;
			// Random nudges start only after the first water landing. Until then this countdown is
			// zero and AddRandomForce does nothing.
			accTimeAddForce = -timeToAddForceWhileFloating;
		}
	}

	private void Update()
	{
		AddRandomForce();
		DetectWave();
        CheckStayingOnGround();
	}

    private void CheckStayingOnGround()
    {
        if (accTimeStayingOnGround < 0.0f)
        {
		    accTimeStayingOnGround += Time.deltaTime;
		    if (accTimeStayingOnGround >= 0.0f)
            {
                gameObject.GetComponent<DockItem>().Respawn();
		    }
        }
    }

	private void AddRandomForce()
	{
		if(accTimeAddForce < 0.0f)
		{
			accTimeAddForce += Time.deltaTime;
			if(accTimeAddForce >= 0.0f)
			{
				// Restarts the full period and drops the overshoot. The push picks forward, right
				// or left with equal chance, never backward.
				accTimeAddForce = -timeToAddForceWhileFloating;
				Vector3[] forceDirArray = { transform.forward, transform.right, -transform.right};
				int forceDirIndex = Random.Range(0, forceDirArray.Length);
				rigidbody.AddForce(forceDirArray[forceDirIndex] * (randomForceWhileFloating));
			}
		}
	}

	private void DetectWave()
	{
		if(accTimeToAddWaveForce < 0.0f)
		{
			accTimeToAddWaveForce += Time.deltaTime;
			if(accTimeToAddWaveForce >= 0.0f)
			{
				rigidbody.AddForce(curWaveForce);
			}
		}
	}
}
