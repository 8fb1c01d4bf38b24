/*
 * Swaps two cups by running two routes at once in the same direction and reports only when both
 * have finished. The direction is random: Random.Range(0, 10) yields 0 to 9, so the reversed path
 * is used for 6 to 9, four cases in ten. A cup-switch sound is played 0.3 s after the start
 * through Invoke by method name.
 */
using UnityEngine;

public class PlayRoomMemoryRoutePair : MonoBehaviour {
  public event PlayRoomMemoryRoutePairHandler OnRoutePairExecuted;

  [SerializeField]
  private PlayRoomMemoryRoute routeForward;
  [SerializeField]
  private PlayRoomMemoryRoute routeBackward;

  private void Start() {
    routeForward.OnRouteExecuted += OnRouteExecuted;
    routeBackward.OnRouteExecuted += OnRouteExecuted;
  }

  public void ExecuteRoutePair() {
    bool useReversedPath = Random.Range(0, 10) > 5;
    routeForward.ExecuteRoute(useReversedPath);
    routeBackward.ExecuteRoute(useReversedPath);
    Invoke("PlayRouteSound", 0.3f);
  }

  private void PlayRouteSound() {
    RoomActivityController.GetController().GetSoundManager().PlayOneShot("cupswitch", 0.1f);
  }

  /// <summary>
  /// The first route to finish finds the other still executing, so the pair event fires once, after
  /// the second route completes.
  /// </summary>
  private void OnRouteExecuted(PlayRoomMemoryRoute route) {
    bool assertForwardIdle = routeForward.IsIdle();
    bool assertBackwardIdle = routeBackward.IsIdle();
    if (assertForwardIdle && assertBackwardIdle && OnRoutePairExecuted != null) {
      OnRoutePairExecuted(this);
    }
  }

  public delegate void PlayRoomMemoryRoutePairHandler(PlayRoomMemoryRoutePair routePair);
}
