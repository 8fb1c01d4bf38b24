/*
 * Connects the bubble valve, the hot-water bucket and the water temperature logic to the pet's
 * state machine for the bath mini-game. Enter subscribes to the events of those three components
 * and Exit removes the same handlers, so the pair must be called in that order. Water changes are
 * passed to the pet through SendMessage and then raised again as this class's own events.
 * StartInsideState and the valve handlers choose which pet state to start, and touches on the
 * navigation surface move the pet, at most one move about every second.
 */
using UnityEngine;

public class BathRoomBathControl : BathRoomMiniGame
{
    public BathRoomPetFaceController petFaceController;
    public BathRoomBucket bucket;

    // bath control specific
    [SerializeField]
    private BathRoomWaterLogic waterLogic;

    [SerializeField]
    private BathRoomBubbleController bubbleController;

    public event BathRoomWaterLogic.WaterStateHandler OnWaterBecomesNormalEvent;
    public event BathRoomWaterLogic.WaterStateHandler OnWaterBecomesWarmEvent;
    public event BathRoomWaterLogic.WaterStateHandler OnWaterBecomesHotEvent;
	
    /// <summary>
    /// Cooldown for touch moves: zero or more allows a move. ExecuteMovingTouch sets it to -1 and
    /// Update adds frame time back while it is negative, so moves are spaced about one second
    /// apart.
    /// </summary>
    private float timeIntervalToMoveToto;
	
    public BathRoomWaterState GetCurrentWaterState()
    {
        return waterLogic.CurrentState();
    }
	
    public bool IsBubbleControllerOpened()
    {
        return bubbleController.IsOpened();
    }
	
    /// <summary>
    /// Starting a state on the pet's state machine replaces whatever the pet was doing.
    /// </summary>
    public void StartStayingInWarmWater()
    {
        BathRoomMain.Instance().pet.stateMachine.StartState(new PetStayingInWarmWaterState());
    }
	
    /// <summary>
    /// A second Enter without an Exit in between would subscribe every handler twice, and each
    /// event would then run its handler twice.
    /// </summary>
    public override void Enter()
    {
        bubbleController.onBubbleControllerSwitched += OnBubbleControllerSwitched;
        bucket.OnWaterFallComingEvent += OnWaterFallComing;
        bucket.OnWaterFallDownEvent += OnHotWaterFallDown;

        waterLogic.OnWaterBecomeWarmFromNormalEvent += OnWaterBecomesWarmFromNormal;
        waterLogic.OnWaterBecomesNormalEvent += OnWaterBecomeNormal;
        waterLogic.OnWaterBecomesWarmEvent += OnWaterBecomeWarm;
        waterLogic.OnWaterBecomesHotEvent += OnWaterBecomeHot;
    }

    public override void Exit()
    {
        bubbleController.onBubbleControllerSwitched -= OnBubbleControllerSwitched;
        bucket.OnWaterFallComingEvent -= OnWaterFallComing;
        bucket.OnWaterFallDownEvent -= OnHotWaterFallDown;
		
        waterLogic.OnWaterBecomeWarmFromNormalEvent -= OnWaterBecomesWarmFromNormal;
        waterLogic.OnWaterBecomesNormalEvent -= OnWaterBecomeNormal;
        waterLogic.OnWaterBecomesWarmEvent -= OnWaterBecomeWarm;
        waterLogic.OnWaterBecomesHotEvent -= OnWaterBecomeHot;
    }
    /// <summary>
    /// Returns true only when it started a pet state. Water that is not Normal is checked first, so
    /// warm or hot water wins over floating even when the bubbles are on.
    /// </summary>
    public override bool StartInsideState()
    {
        if (waterLogic.State != BathRoomWaterState.Normal) {
            StartStayingInWarmWater();
            return true;
        }
        else if (bubbleController.IsOpened() && CheckPetFloatingCondition() == true) {
            StartRandomFloating();
            return true;
        }

        return false;
    }
    void Start()
    {
        type = BathRoomMiniGameType.BathControl;
    }
	
    void Update()
    {
        if (timeIntervalToMoveToto < 0)
        {
            timeIntervalToMoveToto += Time.deltaTime;
        }
    }
	
    /// <summary>
    /// Opening the valve sends "OnBubblesOn" to a pet playing with toys and calls
    /// MoveTotoBackToWashingPlace for a swimming pet. Closing it acts only on a pet that is
    /// floating around.
    /// </summary>
    private void OnBubbleControllerSwitched(bool isOpen)
    {
        if (isOpen)
        {
            if (BathRoomMain.Instance().pet.stateMachine.GetCurrentStateName() == StateEnum.PlayingWithToys)
            {
                SendMessageToPetState("OnBubblesOn");
            }

            else if (BathRoomMain.Instance().pet.stateMachine.GetCurrentStateName() == StateEnum.SwimAround)
            {
                MoveTotoBackToWashingPlace();
            }
        }
        else
        {
            if (BathRoomMain.Instance().pet.stateMachine.GetCurrentStateName() == StateEnum.FloatingAround)
            {
                MoveTotoBackToWashingPlace();
            }
        }
    }

    public void OnTickleLaughInIdleStateComplete()
    {
        if (bubbleController.IsOpened() && CheckPetFloatingCondition() == true) {
            StartRandomFloating();
        }
    }

    /// <summary>
    /// Floating may start only while the pet is in the PlayingWithToys state.
    /// </summary>
    private bool CheckPetFloatingCondition()
    {
        return (BathRoomMain.Instance().pet.stateMachine.GetCurrentStateName() == StateEnum.PlayingWithToys);
    }

    private void StartRandomFloating()
    {
        // Picks a random navmesh point near the pet, passing 1 to GetRandomPosition. The pet
        // finishes facing the washing position's forward direction.
        PetFloatingAroundState state = new PetFloatingAroundState(BathRoomMain.Instance().environmentData.
                                                                  GetRandomPosition(BathRoomMain.Instance().pet.transform.position, 1, BathRoomPointsType.RandomPositionOnNavMesh),
                                                                  true,
                                                                  BathRoomMain.Instance().bathRoomWashing.washingPosition.forward,
                                                                  PetEndMovingRotateType.BeforeEndByDistance);
        BathRoomMain.Instance().pet.stateMachine.StartState(state);
    }
	
    /// <summary>
    /// Raised when the bucket is touched. The pet is redirected only if it stands inside the
    /// waterfall area and is swimming or floating, and then swims back to the washing position.
    /// </summary>
    private void OnWaterFallComing()
    {
        if (bucket.waterfallArea.IsIn(BathRoomMain.Instance().pet.transform.position))
        {
            if (BathRoomMain.Instance().pet.stateMachine.GetCurrentStateName() == StateEnum.SwimAround ||
                BathRoomMain.Instance().pet.stateMachine.GetCurrentStateName() == StateEnum.FloatingAround)
            {
                Debug.Log("Toto is under water!");
                PetSwimAroundState state = new PetSwimAroundState(BathRoomMain.Instance().bathRoomWashing.washingPosition.position,
                                                                  true,
                                                                  BathRoomMain.Instance().bathRoomWashing.washingPosition.forward,
                                                                  PetEndMovingRotateType.BeforeEndByDistance,
                                                                  true);
                // OnTotoMovedToWashingPlace runs once the swim state reports completion.
                state.OnCompleted += OnTotoMovedToWashingPlace;
                BathRoomMain.Instance().pet.stateMachine.StartState(state);
            }
        }
    }

    public void NavTouched(Vector3 touchPoint)
    {
        ExecuteMovingTouch(touchPoint);
    }
	
    /// <summary>
    /// Each finished waterfall raises the water's warmth by one IncreaseWarm step.
    /// </summary>
    private void OnHotWaterFallDown()
    {
        Debug.Log("OnHotWaterFallDown");
        waterLogic.IncreaseWarm();
    }
	
    /// <summary>
    /// A pet that is busy with anything other than toys keeps its current state when the water
    /// first turns warm.
    /// </summary>
    private void OnWaterBecomesWarmFromNormal()
    {
        if (BathRoomMain.Instance().pet.stateMachine.GetCurrentStateName() == StateEnum.PlayingWithToys)
        {
            StartStayingInWarmWater();
        }
    }
	
    private void OnWaterBecomeNormal()
    {
        Debug.Log("OnWaterBecomeNormal");
        if (OnWaterBecomesNormalEvent != null)
        {
            OnWaterBecomesNormalEvent();
        }
    }

    private void OnWaterBecomeWarm()
    {
        Debug.Log("OnWaterBecomeWarm");
        SendMessageToPetState("OnFaceBecomeNormal");
        if (OnWaterBecomesWarmEvent != null)
        {
            OnWaterBecomesWarmEvent();
        }
    }

    private void OnWaterBecomeHot()
    {
        Debug.Log("OnWaterBecomeHot");
        // The face message is sent before the pet is moved and before subscribers hear of the hot
        // water.
        SendMessageToPetState("OnFaceBecomeRed");
        if (BathRoomMain.Instance().pet.stateMachine.GetCurrentStateName() == StateEnum.SwimAround)
        {
            MoveTotoBackToWashingPlace();
        }
        if (OnWaterBecomesHotEvent != null)
        {
            OnWaterBecomesHotEvent();
        }
    }

    private void SendMessageToPetState(string functionName)
    {
        // Every message reaches the pet as a single "OnAnimationEvent" call, with the requested
        // name passed as its argument.
        BathRoomMain.Instance().pet.SendMessage("OnAnimationEvent", functionName);
    }
    private void ExecuteMovingTouch(Vector3 point)
    {
        // Trace: at 0 a touch passes and the cooldown becomes -1. Touches are then ignored until
        // Update has added about one second of frame time.
        if (timeIntervalToMoveToto >= 0)
        {
            timeIntervalToMoveToto = -1;
			
            // The end facing is the fixed direction (0.5, 0, -1), not taken from the touch.
            PetFloatingAroundState state = new PetFloatingAroundState(point, true, new Vector3(0.5f, 0, -1), PetEndMovingRotateType.BeforeEndByDistance);
            BathRoomMain.Instance().pet.stateMachine.StartState(state);
        }
    }
}
