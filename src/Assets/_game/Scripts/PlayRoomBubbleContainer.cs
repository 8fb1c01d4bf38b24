/*
 * Keeps bubbles in three lists (flying in, arrived, flying out) and moves each bubble between them
 * as it progresses. FlyInBubble is the entry point: it sends the bubble to a random point in the
 * fly-in area, and when the bubble raises OnBubbleFlyIn it moves to the arrived list. A timer that
 * reschedules itself, started in Start, sends the oldest arrived bubbles to the fly-out area. At
 * each stage the bubble's burst handler is swapped, so a burst removes it from whichever list
 * holds it at that moment.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayRoomBubbleContainer : MonoBehaviour
{
    public delegate void PlayRoomBubbleContainerHandler(PlayRoomBubble bubble);
    public event PlayRoomBubbleContainerHandler OnBubbleFlyingIn;
    public event PlayRoomBubbleContainerHandler OnBubbleArrived;

    [SerializeField]
    private PlayRoomBubbleContainerArea areaFlyIn;
    [SerializeField]
    private PlayRoomBubbleContainerArea areaFlyOut;

    /// <summary>
    /// Starts as Idle, the enum's default value, until EnableContainer switches it to Running.
    /// </summary>
    private PlayRoomBubbleContainerState state;

    private List<PlayRoomBubble> bubblesFlyingIn = new List<PlayRoomBubble>();
    private List<PlayRoomBubble> bubblesArrived = new List<PlayRoomBubble>();
    private List<PlayRoomBubble> bubblesFlyingOut = new List<PlayRoomBubble>();

    /// <summary>
    /// While Running, the auto timer flies a bubble out only when more than this many have arrived,
    /// so at least two stay.
    /// </summary>
    private int minAmountOfBubbles = 2;
    private float autoFlyOutDelay = 2f;

    private enum PlayRoomBubbleContainerState
    {
        Idle,
        Running
    }

    void Start()
    {
        areaFlyIn.DisableAreaCollider();
        AutoFlyOutBubble();
    }

    /// <summary>
    /// The count is read before any bubble leaves, so the next delay uses the count from before
    /// removal. Idle removes a third of the arrived bubbles, at least one: 9 arrived gives 3, 2
    /// arrived gives 1. Running removes one per tick, and only while more than minAmountOfBubbles
    /// remain.
    /// </summary>
    void AutoFlyOutBubble()
    {
        int amountOfBubbles = bubblesArrived.Count;
        switch (state)
        {
            case PlayRoomBubbleContainerState.Idle:
                int numberOfBubbles = Mathf.Max(1, amountOfBubbles / 3);
                for (int i = numberOfBubbles; i > 0; i--)
                {
                    FlyOutOldestBubble();
                }
                break;
            case PlayRoomBubbleContainerState.Running:
                if (amountOfBubbles > minAmountOfBubbles)
                {
                    FlyOutOldestBubble();
                }
                break;
        }
        float delay = GetAutoFlyOutDelay(amountOfBubbles);
        // Invoke by method name restarts the loop, so the method name must stay in step with this
        // string.
        Invoke("AutoFlyOutBubble", delay);
    }

    /// <summary>
    /// The delay shrinks with every full ten bubbles: 25 gives divider 2 and 1s, 19 gives divider 1
    /// and 2s, 30 gives about 0.67s.
    /// </summary>
    float GetAutoFlyOutDelay(int amountOfBubbles)
    {
        int divider = Mathf.Max(1, amountOfBubbles / 10);
        float delay = autoFlyOutDelay / divider;
        return delay;
    }

    public bool HasBubblesFlyingIn()
    {
        bool hasBubblesFlyingIn = bubblesFlyingIn.Count > 0;
        return hasBubblesFlyingIn;
    }

    /// <summary>
    /// Returns the oldest bubble still flying in. Call it only when HasBubblesFlyingIn is true,
    /// because indexing an empty list throws.
    /// </summary>
    public PlayRoomBubble GetBubbleFlyingIn()
    {
        PlayRoomBubble bubble = bubblesFlyingIn[0];
        return bubble;
    }

    public bool HasBubblesArrived()
    {
        bool hasBubblesArrived = bubblesArrived.Count > 0;
        return hasBubblesArrived;
    }

    /// <summary>
    /// Returns the most recently arrived bubble, whereas FlyOutOldestBubble takes index 0. It
    /// throws on an empty list.
    /// </summary>
    public PlayRoomBubble GetBubbleArrived()
    {
        PlayRoomBubble bubble = bubblesArrived[bubblesArrived.Count - 1];
        return bubble;
    }

    public void EnableContainer()
    {
        SetState(PlayRoomBubbleContainerState.Running);
    }

    public void DisableContainer()
    {
        SetState(PlayRoomBubbleContainerState.Idle);
    }

    void SetState(PlayRoomBubbleContainerState state)
    {
        this.state = state;
    }

    void AddBubbleFlyingIn(PlayRoomBubble bubble)
    {
        bubblesFlyingIn.Add(bubble);
        // Without this, a bubble that bursts in flight would stay in the flying-in list.
        bubble.OnBubbleBurst += HandleOnBurstBubbleFlyingIn;
        if (OnBubbleFlyingIn != null)
        {
            OnBubbleFlyingIn(bubble);
        }
    }

    void HandleOnBurstBubbleFlyingIn(PlayRoomBubble bubble)
    {
        bubblesFlyingIn.Remove(bubble);
    }

    void AddBubbleArrived(PlayRoomBubble bubble)
    {
        bubblesFlyingIn.Remove(bubble);
        bubblesArrived.Add(bubble);
        // The handler is swapped rather than added, so a later burst removes the bubble only from
        // the arrived list.
        bubble.OnBubbleBurst -= HandleOnBurstBubbleFlyingIn;
        bubble.OnBubbleBurst += HandleOnBurstBubbleArrived;
        if (OnBubbleArrived != null)
        {
            OnBubbleArrived(bubble);
        }
    }

    void HandleOnBurstBubbleArrived(PlayRoomBubble bubble)
    {
        bubblesArrived.Remove(bubble);
    }

    void AddBubbleFlyingOut(PlayRoomBubble bubble)
    {
        bubblesArrived.Remove(bubble);
        bubblesFlyingOut.Add(bubble);
        bubble.OnBubbleBurst -= HandleOnBurstBubbleArrived;
        bubble.OnBubbleBurst += HandleOnBurstBubbleFlyingOut;
    }

    void HandleOnBurstBubbleFlyingOut(PlayRoomBubble bubble)
    {
        bubblesFlyingOut.Remove(bubble);
    }

    public void FlyInBubble(PlayRoomBubble bubble)
    {
        bubble.StartFloating();
        // Parenting to the container comes before the fly-in starts.
        bubble.transform.parent = transform;
        MoveBubbleToAreaFlyIn(bubble);
        AddBubbleFlyingIn(bubble);
    }

    public void FlyOutBubble(PlayRoomBubble bubble)
    {
        MoveBubbleToAreaFlyOut(bubble);
        AddBubbleFlyingOut(bubble);
    }

    void FlyOutOldestBubble()
    {
        if (HasBubblesArrived())
        {
            PlayRoomBubble bubble = bubblesArrived[0];
            FlyOutBubble(bubble);
        }
    }

    void MoveBubbleToAreaFlyIn(PlayRoomBubble bubble)
    {
        Vector3 position = areaFlyIn.GetRandomPositionInArea();
        bubble.StartFlyIn(position);
        // Fly-in completion calls AddBubbleArrived through this handler.
        bubble.OnBubbleFlyIn += OnMoveBubbleToAreaFlyIn;
    }

    void MoveBubbleToAreaFlyOut(PlayRoomBubble bubble)
    {
        Vector3 position = areaFlyOut.GetRandomPositionInArea();
        bubble.StartFlyOut(position);
    }

    void OnMoveBubbleToAreaFlyIn(PlayRoomBubble bubble)
    {
        AddBubbleArrived(bubble);
    }
}
