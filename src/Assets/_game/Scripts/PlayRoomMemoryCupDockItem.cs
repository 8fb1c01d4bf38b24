/*
 * Drives the dock's cup item into the memory cups game. Releasing the item reparents it beside the
 * first cup place's up point and asks the game to start. If the game refuses, the item flies back.
 * If the game starts, the item rotates and moves to the up point; on arrival the place shows its
 * own cup and the dock item respawns. If the game cancels while the item is moving, the item
 * shrinks away and respawns instead.
 */
using UnityEngine;

public class PlayRoomMemoryCupDockItem : MonoBehaviour
{
    private enum CupItemState
    {
        Idle,
        MovingToDestination,
        Disappearing
    }

    private CupItemState state;

    [SerializeField]
    private DockItem dockItem;
    [SerializeField]
    private Transform cupModel;

    [SerializeField]
    private PlayRoomMemoryCupsGame cupsGame;
    private PlayRoomMemoryCupPlace destinationCupPlace;

    void Start()
    {
        dockItem.OnItemReleased += HandleOnItemReleased;
        dockItem.OnItemBack += HandleOnItemBack;
        cupsGame.OnCupsCanceling += HandleOnCupsCanceling;
        cupsGame.OnActivityStarted += HandleOnActivityStarted;
        cupsGame.OnActivityRefused += HandleOnActivityRefused;
        // The destination is fixed once at Start as the first cup place.
        destinationCupPlace = cupsGame.GetFirstCupPlace();
    }

    void HandleOnItemReleased()
    {
        Transform start = destinationCupPlace.GetCupUpPoint();
        // The up point's local position and rotation are the tween targets, so the item must share
        // its parent for those values to mean the same spot.
        transform.parent = start.parent;
        cupsGame.TryStart();
    }

    void HandleOnItemBack()
    {
        SetState(CupItemState.Idle);
    }

    void HandleOnActivityRefused(RoomActivity RoomActivity)
    {
        dockItem.FlyBackToDock();
    }

    void HandleOnActivityStarted(RoomActivity RoomActivity)
    {
        SetState(CupItemState.MovingToDestination);
        RotateToDestination();
        MoveToDestination();
    }

    void HandleOnCupsCanceling(PlayRoomMemoryCupsGame cupsGame)
    {
        // The item reacts only while moving; an idle item or one already disappearing ignores the
        // cancel.
        if (AssertState(CupItemState.MovingToDestination))
        {
            SetState(CupItemState.Disappearing);
            // Stopping the move and rotate tweens keeps OnDestinationReached from firing and
            // showing a cup after the cancel.
            LeanTween.cancel(gameObject);
            Disappear();
        }
    }

    bool AssertState(CupItemState state)
    {
        bool statesEqual = this.state == state;
        return statesEqual;
    }

    void SetState(CupItemState state)
    {
        this.state = state;
    }

    void Disappear()
    {
        LeanTweenParams param = new LeanTweenParams();
        param.easeType = LeanTweenType.easeInBack;
        // LeanTween calls this method by name on the target object, so renaming OnDisappeared
        // would leave the callback without effect.
        param.onComplete = "OnDisappeared";
        param.onCompleteTarget = gameObject;
        LeanTween.scale(gameObject, Vector3.zero, 0.5f, param.ToHash());
    }

    void OnDisappeared()
    {
        Reset();
    }

    void RotateToDestination()
    {
        LeanTweenParams param = new LeanTweenParams();
        param.orientToPath = false;
        param.easeType = LeanTweenType.easeInOutCubic;
        Transform destination = destinationCupPlace.GetCupUpPoint();
        Vector3 rotation = destination.localRotation.eulerAngles;
        // The rotation runs for the same one second as the move, so both finish together.
        LeanTween.rotateLocal(gameObject, rotation, 1f, param.ToHash());
    }

    void MoveToDestination()
    {
        LeanTweenParams param = new LeanTweenParams();
        param.orientToPath = false;
        param.easeType = LeanTweenType.easeOutQuad;
        param.onComplete = "OnDestinationReached";
        param.onCompleteTarget = gameObject;
        Transform destination = destinationCupPlace.GetCupUpPoint();
        Vector3 position = destination.localPosition;
        LeanTween.moveLocal(gameObject, position, 1f, param.ToHash());
    }

    void OnDestinationReached()
    {
        // The place's own cup takes over at the up point before this item respawns in the dock.
        destinationCupPlace.ShowCupInStart();
        Reset();
    }

    void Reset()
    {
        dockItem.Respawn();
    }
}
