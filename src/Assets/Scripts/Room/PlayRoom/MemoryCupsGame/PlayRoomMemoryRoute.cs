/*
 * Moves one cup along a LeanTweenPath between two cup places in either direction, then reattaches
 * the cup to the destination place. ExecuteRoute picks the source place and the path direction,
 * and takes the tween duration from the cup manager's swap time. LeanTween reports completion by
 * calling OnExecuteRoute by name with a hashtable carrying the direction and the cup. IsIdle lets
 * the route pair tell when both of its routes have finished.
 */
using UnityEngine;
using System.Collections;

public class PlayRoomMemoryRoute : MonoBehaviour {
  public event PlayRoomMemoryRouteHandler OnRouteExecuted;

  [SerializeField]
  private PlayRoomMemoryCupPlace startPlace;
  [SerializeField]
  private PlayRoomMemoryCupPlace endPlace;
  [SerializeField]
  private LeanTweenPath routePath;

  private Vector3[] pathValuesForward;
  private Vector3[] pathValuesBackward;
  private PlayRoomMemoryRouteState routeState;
  private PlayRoomMemoryCupManager cupManager;

  private void Start() {
    InitPathValues();
    cupManager = PlayRoomMemoryCupManager.GetManager();
  }

  private void InitPathValues() {
    pathValuesForward = routePath.vec3;
    pathValuesBackward = routePath.vec3;
    System.Array.Reverse(pathValuesBackward);
  }

  private void SetState(PlayRoomMemoryRouteState routeState) {
    this.routeState = routeState;
  }

  /// <summary>
  /// When reversed, the cup starts at endPlace and follows the backward path; otherwise it starts
  /// at startPlace.
  /// </summary>
  public void ExecuteRoute(bool useReversedPath) {
    SetState(PlayRoomMemoryRouteState.Executing);
    PlayRoomMemoryCupPlace cupPlace = useReversedPath ? endPlace : startPlace;
    PlayRoomMemoryCup cup = cupPlace.GetCup();
    Vector3[] routePath = GetRoutePathValues(useReversedPath);
    // The onComplete string must match OnExecuteRoute's name, since LeanTween calls it on
    // onCompleteTarget by name.
    float swapTime = cupManager.GetSwapTime();
    LeanTweenParams leanTweenParams = new LeanTweenParams {
      orientToPath = false,
      easeType = LeanTweenType.easeInOutQuad,
      onComplete = "OnExecuteRoute",
      onCompleteParams = new Hashtable {
        { "useReversedPath", useReversedPath },
        { "cup", cup }
      },
      onCompleteTarget = gameObject
    };
    LeanTween.move(cup.gameObject, routePath, swapTime, leanTweenParams.ToHash());
  }

  private Vector3[] GetRoutePathValues(bool useReversedPath) {
    Vector3[] routePath = useReversedPath ? pathValuesBackward : pathValuesForward;
    return routePath;
  }

  /// <summary>
  /// The destination is the place opposite the one the cup left; the state goes Idle before the
  /// event so the pair's IsIdle checks see this route as finished.
  /// </summary>
  private void OnExecuteRoute(Hashtable routeHash) {
    bool useReversedPath = (bool)routeHash["useReversedPath"];
    PlayRoomMemoryCup cup = (PlayRoomMemoryCup)routeHash["cup"];
    PlayRoomMemoryCupPlace cupPlace = useReversedPath ? startPlace : endPlace;
    cupPlace.AttachCup(cup);
    SetState(PlayRoomMemoryRouteState.Idle);
    if (OnRouteExecuted != null) {
      OnRouteExecuted(this);
    }
  }

  public bool IsIdle() {
    bool assertTrue = (routeState == PlayRoomMemoryRouteState.Idle);
    return assertTrue;
  }

  public delegate void PlayRoomMemoryRouteHandler(PlayRoomMemoryRoute route);
}
