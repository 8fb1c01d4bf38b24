/*
 * Shuffles the cups by running a randomly chosen route pair again and again until a count taken
 * from the cup manager is reached, then raises OnCupsSwapped. A stop request lets the pair
 * currently moving finish and then raises OnCupsSwapStop instead. Each pair reports completion
 * through OnRoutePairExecuted; the handler is added per run and removed on completion.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayRoomMemoryCupsSwapper : MonoBehaviour {
  public event PlayRoomMemoryCupsSwapperHandler OnCupsSwapped;
  public event PlayRoomMemoryCupsSwapperHandler OnCupsSwapStop;

  [SerializeField]
  private List<PlayRoomMemoryRoutePair> memoryRoutePairs = new List<PlayRoomMemoryRoutePair>();

  private enum MemoryCupsSwapperState {
    Idle,
    Stopping,
    Swapping
  }

  private MemoryCupsSwapperState state;
  private PlayRoomMemoryCupManager cupManager;
  private int swapsNumber;
  private int currentSwapsNumber;

  private void Start() {
    cupManager = PlayRoomMemoryCupManager.GetManager();
    swapsNumber = cupManager.GetSwapsNumber();
  }

  private void SetState(MemoryCupsSwapperState state) {
    this.state = state;
  }

  private bool AssertState(MemoryCupsSwapperState state) {
    bool assertTrue = (this.state == state);
    return assertTrue;
  }

  /// <summary>
  /// swapsNumber is re-read on every swap, so a changed count in the cup manager takes effect
  /// mid-round. Example with a count of 3: three pairs start, and after the third completes 3 &lt;
  /// 3 fails, so the swapper goes Idle, resets the counter and raises OnCupsSwapped.
  /// </summary>
  public void SwapCupsRandomly() {
    SetState(MemoryCupsSwapperState.Swapping);
    PlayRoomMemoryRoutePair routePair = GetRandomRoutePair();
    routePair.OnRoutePairExecuted += OnRoutePairExecuted;
    routePair.ExecuteRoutePair();
    swapsNumber = cupManager.GetSwapsNumber();
    currentSwapsNumber++;
  }

  /// <summary>
  /// Only flags the stop; the running tween is not interrupted, and OnRoutePairExecuted finishes
  /// the stop once it completes.
  /// </summary>
  public void StopSwappingCups() {
    if (AssertState(MemoryCupsSwapperState.Swapping)) {
      SetState(MemoryCupsSwapperState.Stopping);
    }
  }

  private void OnRoutePairExecuted(PlayRoomMemoryRoutePair routePair) {
    routePair.OnRoutePairExecuted -= OnRoutePairExecuted;
    switch (state) {
      case MemoryCupsSwapperState.Swapping:
        ProceedSwapping();
        break;
      case MemoryCupsSwapperState.Stopping:
        ProceedStopping();
        break;
    }
  }

  private void ProceedSwapping() {
    if (currentSwapsNumber < swapsNumber) {
      SwapCupsRandomly();
    }
    else {
      SetState(MemoryCupsSwapperState.Idle);
      currentSwapsNumber = 0;
      if (OnCupsSwapped != null) {
        OnCupsSwapped(this);
      }
    }
  }

  private void ProceedStopping() {
    SetState(MemoryCupsSwapperState.Idle);
    currentSwapsNumber = 0;
    if (OnCupsSwapStop != null) {
      OnCupsSwapStop(this);
    }
  }

  /// <summary>
  /// The int overload of Random.Range excludes its upper bound, so any index from 0 to Count − 1
  /// can be picked, and the same pair can repeat.
  /// </summary>
  private PlayRoomMemoryRoutePair GetRandomRoutePair() {
    int index = Random.Range(0, memoryRoutePairs.Count);
    PlayRoomMemoryRoutePair routePair = memoryRoutePairs[index];
    return routePair;
  }

  public delegate void PlayRoomMemoryCupsSwapperHandler(PlayRoomMemoryCupsSwapper cupsSwapper);
}
