/*
 * Runs the bathing mini-game as a chain of callbacks. Enter subscribes to camera zoom-in and touch
 * release. Zoom-in brings the shampoo bottle, squeezing it shows shampoo, and touching the shampoo
 * spawns bubbles and enables the painter colliders. A later touch release slides the brush in.
 * When a brush release leaves 20 percent or less of the bubbles counted at slide-in, Leave resets
 * the items and either raises onLeaveGame or switches back to the playing game. isInProgress
 * guards Leave and ResetItems so the teardown runs once.
 */
using UnityEngine;

public class BathRoomWashing : BathRoomMiniGame 
{
	public delegate void WashingEventHandler();

	public Camera zoomInCamera;

	public DockItem shampooBottleItem;
	public BathRoomShampooBottle shampooBottle;
	public Transform shampooBottleControlPoint;

	public BathRoomShampoo shampoo;
	public BathRoomBrush brush;

	public Transform washingPosition;

	public Objectpainter3D[] objectPainters;

	[SerializeField]
	private PaintingObjectManager paintingManager;

	private bool brushSlideIn;
	private bool shampooAppeared;
	private int numberOfBubblesCanBeCleaned;	
	private bool isInProgress;
	private bool needWaitForPreparing;

	public event WashingEventHandler onShampooTouchedHandler;

	public event WashingEventHandler onBrushDragStartHandler;

	public event WashingEventHandler onBrushingStartHandler;

	public event WashingEventHandler onBrushReleasedHandler;

	public event WashingEventHandler onLeaveGame;

	public void Leave()
	{
		if(!isInProgress)
		{
			return;
		}

		EnableObjectPainterColliders(false);
		shampoo.DisableCollider();
		// Must run while isInProgress is still true, because ResetItems returns early otherwise
		// and clears the flag itself.
		ResetItems();

		// The pet is washed only when shampoo was shown: a dive sound follows 0.7 s later and
		// listeners take over. Otherwise play resumes directly.
		if(ShouldWashToto())
		{
			Invoke("PlayDiveSound", 0.7f);
			if(onLeaveGame != null)
			{
				onLeaveGame();
			}
        }
		else
		{
            BathRoomMain.Instance().SwitchToMiniGame(BathRoomMain.Instance().bathRoomPlaying);
        }
	}

	private void PlayDiveSound()
	{
		BathRoomMain.Instance().soundManager.PlayOneShot("petfallinwater", 1.0f);
	}

	public void ResetItems()
	{
		if(!isInProgress)
		{
			return;
		}

		isInProgress = false;
		brush.Hide();

		BathRoomMain.Instance().cameraManger.Reset();

		// Removing the running iTween components stops an unfinished move of the bottle before it
		// is respawned.
		iTween[] anims = shampooBottleItem.gameObject.GetComponents<iTween>();
		foreach(iTween anim in anims)
		{
			Destroy(anim);
		}
		shampooBottleItem.Respawn();
		shampooBottle.DisableTouch();
	}

	public void CleanAllBubbles()
	{
		if(shampooAppeared)
		{
			shampoo.Hide();
			shampooAppeared = false;
		}
		foreach(Objectpainter3D painter in objectPainters)
		{
			PaintingObject[] paintingObjects = painter.GetComponentsInChildren<PaintingObject>();
			foreach(PaintingObject obj in paintingObjects)
			{
				ObjectPoolManager.Unspawn(obj.gameObject);
			}
		}
		paintingManager.CleanList();
	}
	
	public int GetCleaningBubblesCount()
	{
		int count = 0;
		foreach(Objectpainter3D painter in objectPainters)
		{
			PaintingObject[] paintingObjects = painter.GetComponentsInChildren<PaintingObject>();
			foreach(PaintingObject obj in paintingObjects)
			{
				// Only bubbles whose collider is still enabled count as left to clean, unlike
				// GetBubbleCount, which counts every one.
				if(obj.collider.enabled)
				{
					++count;
				}
			}
		}
		return count;
	}
	
	public int GetNumberOfBubblesCanBeCleaned()
	{
		return numberOfBubblesCanBeCleaned;
	}

	public void SetNeedWaitForPreparing(bool toWait)
	{
		needWaitForPreparing = toWait;
	}
	
	public override void Enter()
	{
		isInProgress = true;
		// When preparation is awaited, the shower state and camera move wait for
		// OnTotoMovedToWashingPlace.
		if(!needWaitForPreparing)
		{
			
			BathRoomMain.Instance().pet.stateMachine.StartState(new PetShowerState());
			BathRoomMain.Instance().cameraManger.MoveTo(zoomInCamera);
		}

		BathRoomMain.Instance().cameraManger.OnCameraZoomIn += OnCameraZoomIn;
		BathRoomMain.Instance().AddEventHandlerWhileReleaseTouchAnywhere(OnTouchReleaseAnywhere);
		EnableObjectPainterColliders(false);
		BathRoomMain.Instance().totoCollider.Enable = false;
	}
	
	public override void Exit()
	{
		BathRoomMain.Instance().cameraManger.OnCameraZoomIn -= OnCameraZoomIn;
		BathRoomMain.Instance().RemoveEventHandlerWhileReleaseTouchAnywhere(OnTouchReleaseAnywhere);
		EnableObjectPainterColliders(false);
		isInProgress = false;
	}

	public override void AbnormalExit()
	{
		Leave();
	}

	void OnDestroy()
	{
		// Removing a handler that Exit already removed does nothing, so both places can
		// unsubscribe.
		BathRoomMain.Instance().cameraManger.OnCameraZoomIn -= OnCameraZoomIn;
		BathRoomMain.Instance().RemoveEventHandlerWhileReleaseTouchAnywhere(OnTouchReleaseAnywhere);
	}

	void Start()
	{
        type = BathRoomMiniGameType.WahingGame;
		InitTotoColliders();
		brush.onDragStart += OnDragStart;
		brush.onBrushMoveOnPet += OnStartBrushing;
		brush.onReleaseBrush += OnBrushReleased;
	}

	private void InitTotoColliders()
	{
		if(objectPainters.Length > 0)
		{
			Vector3 localPos = objectPainters[0].transform.localPosition;
			// Only the first two painters are attached, to the head and the body. Any further
			// entries stay where they are.
			BathRoomMain.Instance().pet.Attach(objectPainters[0].transform, PetAttachPointType.Head, localPos, default(Quaternion));
		}
		if(objectPainters.Length > 1)
		{
			Vector3 localPos = objectPainters[1].transform.localPosition;
			BathRoomMain.Instance().pet.Attach(objectPainters[1].transform, PetAttachPointType.Body, localPos, default(Quaternion));
		}
		EnableObjectPainterColliders(false);

		Vector3 localpos = shampoo.transform.localPosition;
		Quaternion localRot = shampoo.transform.localRotation;
		BathRoomMain.Instance().pet.Attach(shampoo.transform, PetAttachPointType.Head, localpos, localRot);
	}

	private void EnableObjectPainterColliders(bool enable)
	{
		foreach(Objectpainter3D painter in objectPainters)
		{
			painter.collider.enabled = enable;
		}
	}

	private void BurstBubbles(Vector3 pos, float radius, int count)
	{
		if(objectPainters.Length > 0)
		{
			// Bubbles are spawned only on the first painter.
			objectPainters[0].BurstAt(pos, radius, count);
		}
	}

	public override void OnTotoMovedToWashingPlace()
	{
		Debug.Log("OnTotoMovedToWashingPlace");
        BathRoomMain.Instance().pet.stateMachine.StartState(new PetShowerState());
		BathRoomMain.Instance().cameraManger.MoveTo(zoomInCamera);
	}

	private void OnCameraZoomIn()
	{
		shampooBottle.MoveBottleToTargetPosition(OnExtrudeShampoo, OnExtrudingEnd);
	}

	private void OnExtrudeShampoo()
	{
		shampoo.Show(OnShampooTouched);
		shampooAppeared = true;
		shampooBottle.RemoveBottleExtrudedEvent(OnExtrudeShampoo);
	}

	private void OnExtrudingEnd()
	{
		brushSlideIn = true;
		shampooBottleItem.Respawn();
		shampooBottle.DisableTouch();
		// The bottle's callbacks are removed once they fire, because MoveBottleToTargetPosition
		// adds them again on the next zoom-in.
		shampooBottle.RemoveExtrudingEndEvent(OnExtrudingEnd);
	}

	private void OnShampooTouched()
	{
		EnableObjectPainterColliders(true);
		BurstBubbles(shampoo.transform.position, 0.02f, 5);
		shampoo.Hide();
		if(onShampooTouchedHandler != null)
		{
			onShampooTouchedHandler();
		}
		shampoo.RemoveShampooExtrudedEvent(OnShampooTouched);
	}

	private void OnDragStart()
	{
		if(onBrushDragStartHandler != null)
		{
			onBrushDragStartHandler();
		}
	}

	private void OnStartBrushing()
	{
		if(onBrushingStartHandler != null)
		{
			onBrushingStartHandler();
		}
	}

	private void OnBrushReleased()
	{
		if(onBrushReleasedHandler != null)
		{
			onBrushReleasedHandler();
		}

		// This is float division. With 50 cleanable at slide-in and 10 left, 0.2 ends the game. If
		// none were cleanable, the ratio is NaN or infinity and the brush just returns to idle.
		if(1.0f * GetCleaningBubblesCount() / numberOfBubblesCanBeCleaned <= 0.2f)
		{
			Leave();
		}
		else
		{
			brush.MoveBrushToIdlePosition();
		}
	}
	
	private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
	{
		if(CanShowBrush())
		{
			brushSlideIn = false;
			brush.SlideIn();
			EnableObjectPainterColliders(false);
			// Snapshot of the bubbles to clean, used as the denominator in OnBrushReleased.
			numberOfBubblesCanBeCleaned = GetCleaningBubblesCount();
		}
	}

	private int GetBubbleCount()
	{
		int count = 0;
		for(int i = 0; i < objectPainters.Length; ++i)
		{
			count += objectPainters[i].GetComponentsInChildren<PaintingObject>().Length;
		}
		return count;
	}

    private bool ShouldWashToto()
	{
        return shampooAppeared;
	}
	
	private bool CanShowBrush()
	{
		// The brush comes in only after more than 40 bubbles exist and the bottle has finished
		// disappearing.
		return GetBubbleCount() > 40 && brushSlideIn == true;
	}
}
