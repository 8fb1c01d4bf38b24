/*
 * Runs the memory cups mini-game as a room activity, driven by an explicit state machine. The pet
 * runs to the first cup place and hides in its shell, the cups appear over it, the swapper
 * shuffles them, and the player touches a cup to guess where the pet is. Each step moves on from a
 * callback: pet state completions, cup place events (up, down, hidden) and swapper events read
 * `state`, and sometimes `previousState`, to pick the next step. A cancel can come from the dock
 * or from the cup manager's max-choices event at almost any point, so most callbacks check for
 * CancelPending and divert into Cancel. The pet is attached to a cup place while the cups stand
 * still and to the cup itself while cups move, so the guess is answered by whichever place holds
 * it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayRoomMemoryCupsGame : RoomActivity {
  public event PlayRoomMemoryCupsGameHandler OnCupsAppearing;
  public event PlayRoomMemoryCupsGameHandler OnCupsCanceling;

  [SerializeField]
  private Camera cupsCamera;
  [SerializeField]
  private PlayRoomMemoryCupsSwapper cupsSwapper;
  [SerializeField]
  private List<PlayRoomMemoryCupPlace> cupPlaces = new List<PlayRoomMemoryCupPlace>();

  /// <summary>
  /// Always written through SetState, so previousState holds the value this had before the latest
  /// change; callbacks that run after a cancel request use it to learn what was in progress.
  /// </summary>
  private CupsGameState state;
  private CupsGameState previousState;
  private RoomActivityController activityController;
  private PlayRoomMemoryCupManager cupManager;
  private PlayRoomMemoryCupsRewardManager cupsRewardManager;
  private Pet pet;
  private PetStateMachine petStateMachine;

  /// <summary>
  /// Max cup choices from the cup manager are handled exactly like a user cancel request.
  /// </summary>
  public override void Start() {
    activityController = RoomActivityController.GetController();
    cupManager = PlayRoomMemoryCupManager.GetManager();
    cupManager.OnMaxCupChoices += TryCancel;
    cupsRewardManager = PlayRoomMemoryCupsRewardManager.GetManager();
    pet = activityController.GetPet();
    petStateMachine = pet.stateMachine;

    foreach (PlayRoomMemoryCupPlace cupPlace in cupPlaces) {
      cupPlace.OnCupPlaceTouched += OnCupPlaceTouched;
    }
    cupsSwapper.OnCupsSwapped += OnCupsSwapped;
    cupsSwapper.OnCupsSwapStop += OnCupsSwapStop;
  }

  /// <summary>
  /// cupManager is still null if Start never ran, hence the check before unsubscribing.
  /// </summary>
  private void OnDestroy() {
    if (cupManager != null) {
      cupManager.OnMaxCupChoices -= TryCancel;
    }
  }

  /// <summary>
  /// Starting is accepted only from Idle, so start requests during a round or a cancel are ignored.
  /// </summary>
  public override void TryStart() {
    if (AssertState(CupsGameState.Idle)) {
      base.TryStart();
    }
  }

  private void SetState(CupsGameState state) {
    previousState = this.state;
    this.state = state;
  }

  /// <summary>
  /// Locks the dock for the duration of the round; CompleteActivity flips the button back and
  /// unlocks it. Everything after the run is chained from the run-to state's completion.
  /// </summary>
  public override void OnStart() {
    base.OnStart();
    activityController.GetCameraManager().MoveTo(cupsCamera);
    Dock dock = activityController.GetDock();
    dock.CloseDock();
    dock.FlipButton();
    dock.SetLock(true);
    cupManager.OnCupsStarting();
    MoveTotoToCupPlace();
  }

  /// <summary>
  /// Ignored while a cancel is already pending or running. Before any cups exist (TotoGoingTo) the
  /// activity completes at once. During swapping the swapper is asked to stop and the cancel
  /// resumes in OnCupsSwapStop. While choosing, Cancel lifts the cups immediately. In any other
  /// state only CancelPending is recorded, and the animation callback currently in flight picks it
  /// up.
  /// </summary>
  public override void TryCancel() {
    List<CupsGameState> states = new List<CupsGameState>();
    states.Add(CupsGameState.CancelPending);
    states.Add(CupsGameState.Cancelling);
    if (!AssertState(states)) {
      switch (state) {
        case CupsGameState.TotoGoingTo:
          // The pet was attached to the first cup place in MoveTotoToCupPlace, so that place's cup
          // is the one hidden, with zero delay.
          GetFirstCupPlace().HideCup(0f);
          CompleteActivity();
          break;
        case CupsGameState.CupsSwapping:
          SetState(CupsGameState.CancelPending);
          cupsSwapper.StopSwappingCups();
          break;
        case CupsGameState.CupsChoosing:
          SetState(CupsGameState.CancelPending);
          Cancel();
          break;
        default:
          SetState(CupsGameState.CancelPending);
          break;
      }
      activityController.GetCameraManager().Reset();
      if (OnCupsCanceling != null) {
        OnCupsCanceling(this);
      }
    }
  }

  /// <summary>
  /// Detaches the pet from every place and cup so no stale attachment leaks into the next round,
  /// and returns to Idle so TryStart is accepted again.
  /// </summary>
  private void CompleteActivity() {
    RemovePetFromAllPlacesAndCups();
    SetState(CupsGameState.Idle);
    Dock dock = activityController.GetDock();
    dock.FlipButton();
    dock.SetLock(false);
    base.OnComplete();
  }

  /// <summary>
  /// From TotoPrepareForSwapping the pet leaves its shell and the activity completes when that
  /// animation ends. From CancelPending the state moves to Cancelling, all cups are lifted in
  /// sequence and the pet comes out; the last cup up triggers HideCupsOneByOne, and the last cup
  /// hidden triggers CompleteActivity. Other states do nothing here.
  /// </summary>
  private void Cancel() {
    switch (state) {
      case CupsGameState.TotoPrepareForSwapping:
        PetPlayRoomShellOutOfState shellOutOfState = new PetPlayRoomShellOutOfState();
        shellOutOfState.OnCompleted += CompleteActivity;
        petStateMachine.StartState(shellOutOfState);
        GetFirstCupPlace().HideCup(0f);
        break;
      case CupsGameState.CancelPending:
        SetState(CupsGameState.Cancelling);
        PutUpCupsOneByOne();
        PutTotoOutOfShell();
        break;
    }
  }

  private bool AssertState(CupsGameState state) {
    bool assertTrue = (this.state == state);
    return assertTrue;
  }

  private bool AssertState(List<CupsGameState> states) {
    bool assertTrue = (states.Contains(state));
    return assertTrue;
  }

  private bool AssertPreviousState(CupsGameState state) {
    bool assertTrue = (previousState == state);
    return assertTrue;
  }

  private bool AssertPreviousState(List<CupsGameState> states) {
    bool assertTrue = (states.Contains(previousState));
    return assertTrue;
  }

  /// <summary>
  /// LookAt is used only to obtain a yaw toward the camera; the original X and Z angles are kept so
  /// the pet stays upright. Example: if LookAt gives y = 180, the final yaw lands somewhere between
  /// 150 and 210.
  /// </summary>
  private void RotateTotoTowardCamera() {
    PlayRoomMemoryCupPlace cupPlace = GetCupPlaceWithToto();
    if (cupPlace != null) {
      Pet pet = cupPlace.GetPet();
      Vector3 rotationVals = pet.transform.localRotation.eulerAngles;
      pet.transform.LookAt(cupsCamera.transform);
      float randomY = pet.transform.localRotation.eulerAngles.y + UnityEngine.Random.Range(-30f, 30f);
      rotationVals = VectorHelper.ModifyY(rotationVals, randomY);
      pet.transform.localRotation = Quaternion.Euler(rotationVals);
    }
  }

  /// <summary>
  /// Attaching the pet to the first place before the run is what makes that place the one holding
  /// the pet when the cups first come down.
  /// </summary>
  private void MoveTotoToCupPlace() {
    SetState(CupsGameState.TotoGoingTo);
    PlayRoomMemoryCupPlace cupPlace = GetFirstCupPlace();
    cupPlace.AttachPet(this.pet);
    PetPlayRoomRunToState runToState = new PetPlayRoomRunToState();
    runToState.SetWalkingDestination(cupPlace.transform.position);
    runToState.EnableRotateBehaviour(cupPlace.transform);
    runToState.OnCompleted += PutTotoIntoShell;
    petStateMachine.StartState(runToState);
  }

  /// <summary>
  /// The follow-up depends on the state. The first entry leads to AppearCups. After a correct
  /// reveal the correct cup is put back down so another swap round starts. During a pending cancel
  /// the chain continues with Cancel. In any other state the shell animation plays with no
  /// follow-up.
  /// </summary>
  private void PutTotoIntoShell() {
    PetPlayRoomShellIntoState shellIntoState = new PetPlayRoomShellIntoState();
    switch (state) {
      case CupsGameState.TotoGoingTo:
        SetState(CupsGameState.TotoPrepareForSwapping);
        shellIntoState.OnCompleted += AppearCups;
        break;
      case CupsGameState.CupsShowingCorrectCup:
        shellIntoState.OnCompleted += PutDownCorrectCup;
        break;
      case CupsGameState.CancelPending:
        shellIntoState.OnCompleted += Cancel;
        break;
    }
    petStateMachine.StartState(shellIntoState);
  }

  private void ShowTotoShellIdle() {
    PetPlayRoomShellIdleState shellIdleState = new PetPlayRoomShellIdleState();
    petStateMachine.StartState(shellIdleState);
  }

  private void PutTotoOutOfShell() {
    PetPlayRoomShellOutOfState shellOutOfState = new PetPlayRoomShellOutOfState();
    shellOutOfState.OnCompleted += OnTotoOutOfShell;
    petStateMachine.StartState(shellOutOfState);
  }

  /// <summary>
  /// In Cancelling the pet goes idle and is reparented under the activity controller's transform.
  /// After a correct reveal the reaction plays. In CancelPending following a correct reveal, the
  /// pet goes back into its shell, whose completion runs Cancel.
  /// </summary>
  private void OnTotoOutOfShell() {
    switch (state) {
      case CupsGameState.Cancelling:
        PetPlayRoomIdleState idleState = new PetPlayRoomIdleState();
        petStateMachine.StartState(idleState);
        Transform activityTransform = activityController.transform;
        pet.transform.parent = activityTransform;
        break;
      case CupsGameState.CupsShowingCorrectCup:
        ShowTotoReaction();
        break;
      case CupsGameState.CancelPending:
        if (AssertPreviousState(CupsGameState.CupsShowingCorrectCup)) {
          PutTotoIntoShell();
        }
        break;
    }
  }

  /// <summary>
  /// Reached once the correct cup is up. previousState is CupsShowingWrongCup only when
  /// PutUpCorrectCup followed a wrong pick, which gives the disappointed reaction and the wrong-cup
  /// rewards; any other path counts as a correct guess. A pending cancel switches to Cancelling and
  /// lifts the cups while the reaction plays; otherwise the pet returns to its shell for the next
  /// round.
  /// </summary>
  private void ShowTotoReaction() {
    pet.ThinkingController.HandleOnActivityCompleted(RoomActivityType.MemoryCups);
    PetBaseState reactionState;
    if (AssertPreviousState(CupsGameState.CupsShowingWrongCup)) {
      reactionState = new PetCupDisappointedState();
      cupManager.OnWrongCupChosen();
      cupsRewardManager.OnWrongCupChosen();
    }
    else {
      reactionState = new PetCupHappyState();
      cupManager.OnCorrectCupChosen();
      cupsRewardManager.OnCorrectCupChosen();
    }
    
    if (AssertState(CupsGameState.CancelPending)) {
      SetState(CupsGameState.Cancelling);
      PutUpCupsOneByOne();
      reactionState.OnCompleted += OnTotoOutOfShell;
    }
    else {
      reactionState.OnCompleted += PutTotoIntoShell;
    }
    petStateMachine.StartState(reactionState);
  }

  /// <summary>
  /// Only the first touch while choosing counts, because the state then leaves CupsChoosing. The
  /// touched place holds the pet exactly when the guess is right, since OnCupsSwapped moved the pet
  /// back from its cup onto a place.
  /// </summary>
  private void OnCupPlaceTouched(PlayRoomMemoryCupPlace cupPlace) {
    if (AssertState(CupsGameState.CupsChoosing)) {
      bool hasPetAttachedToCup = cupPlace.HasPet();
      CupsGameState gameState = hasPetAttachedToCup ? CupsGameState.CupsShowingCorrectCup : CupsGameState.CupsShowingWrongCup;
      SetState(gameState);
      cupPlace.OnCupUp += OnCupUp;
      cupPlace.PutCupUp();
    }
  }

  /// <summary>
  /// A cancel that arrived while the pet was entering its shell is resolved here, before any cup
  /// appears.
  /// </summary>
  private void AppearCups() {
    if (AssertState(CupsGameState.CancelPending)) {
      Cancel();
    }
    else {
      SetState(CupsGameState.CupsAppearing);
      if (OnCupsAppearing != null) {
        OnCupsAppearing(this);
      }
      ShowCupsOneByOne();
      ShowTotoShellIdle();
    }
  }

  /// <summary>
  /// Cups are staggered by 0.25 s per index; with three places the delays are 0, 0.25 and 0.5. Only
  /// the last place, which starts last, is subscribed to signal that every cup is down.
  /// </summary>
  private void ShowCupsOneByOne() {
    for (int i = 0; i < cupPlaces.Count; i++) {
      cupPlaces[i].AppearAndPutCupDown(i * 0.25f);
    }
    PlayRoomMemoryCupPlace cupPlace = GetLastCupPlace();
    cupPlace.OnCupDown += OnCupDown;
  }

  private void HideCupsOneByOne() {
    for (int i = 0; i < cupPlaces.Count; i++) {
      cupPlaces[i].HideCup(i * 0.25f);
    }
    PlayRoomMemoryCupPlace cupPlace = GetLastCupPlace();
    cupPlace.OnCupHidden += OnCupHidden;
  }

  /// <summary>
  /// Cup hides also happen outside a cancel, so the activity completes only when the state is
  /// Cancelling.
  /// </summary>
  private void OnCupHidden(PlayRoomMemoryCupPlace cupPlace) {
    if (AssertState(CupsGameState.Cancelling)) {
      CompleteActivity();
    }
  }

  /// <summary>
  /// Unsubscribes first so each subscription fires once. After the cups appear, the pet moves into
  /// the cup at its place so it travels with the swaps. After a wrong cup goes back down, the
  /// correct one is revealed. After the correct cup goes back down, a new swap round starts from
  /// that place.
  /// </summary>
  private void OnCupDown(PlayRoomMemoryCupPlace cupPlace) {
    cupPlace.OnCupDown -= OnCupDown;
    switch (state) {
      case CupsGameState.CancelPending:
        Cancel();
        break;
      case CupsGameState.CupsAppearing:
        SetState(CupsGameState.CupsSwapping);
        PlayRoomMemoryCupPlace cupPlaceWithToto = GetCupPlaceWithToto();
        HandOverPetFromPlaceToCup(cupPlaceWithToto);
        cupsSwapper.SwapCupsRandomly();
        break;
      case CupsGameState.CupsShowingWrongCup:
        PutUpCorrectCup();
        break;
      case CupsGameState.CupsShowingCorrectCup:
        SetState(CupsGameState.CupsSwapping);
        HandOverPetFromPlaceToCup(cupPlace);
        cupsSwapper.SwapCupsRandomly();
        break;
    }
  }

  /// <summary>
  /// Each subscription fires once. In CancelPending after a reveal, Cancel lifts all cups;
  /// otherwise all cups are hidden. In Cancelling this is the last cup from PutUpCupsOneByOne, so
  /// hiding starts. A wrong cup goes straight back down; the correct cup lets the pet out.
  /// </summary>
  private void OnCupUp(PlayRoomMemoryCupPlace cupPlace) {
    cupPlace.OnCupUp -= OnCupUp;
    switch (state) {
      case CupsGameState.CancelPending:
        List<CupsGameState> states = new List<CupsGameState>();
        states.Add(CupsGameState.CupsShowingWrongCup);
        states.Add(CupsGameState.CupsShowingCorrectCup);
        if (AssertPreviousState(states)) {
          Cancel();
        }
        else {
          HideCupsOneByOne();
        }
        break;
      case CupsGameState.Cancelling:
        HideCupsOneByOne();
        break;
      case CupsGameState.CupsShowingWrongCup:
        cupPlace.OnCupDown += OnCupDown;
        cupPlace.PutCupDown();
        break;
      case CupsGameState.CupsShowingCorrectCup:
        PutTotoOutOfShell();
        break;
    }
  }

  /// <summary>
  /// Recording CupsShowingCorrectCup here leaves CupsShowingWrongCup in previousState, which is how
  /// ShowTotoReaction detects the wrong guess.
  /// </summary>
  private void PutUpCorrectCup() {
    SetState(CupsGameState.CupsShowingCorrectCup);
    PlayRoomMemoryCupPlace cupPlace = GetCupPlaceWithToto();
    cupPlace.OnCupUp += OnCupUp;
    cupPlace.PutCupUp();
  }
 
  private void PutUpCupsOneByOne() {
    for (int i = 0; i < cupPlaces.Count; i++) {
      cupPlaces[i].PutCupUp(i * 0.25f);
    }
    PlayRoomMemoryCupPlace cupPlace = GetLastCupPlace();
    cupPlace.OnCupUp += OnCupUp;
  }

  private void PutDownCorrectCup() {
    PlayRoomMemoryCupPlace cupPlace = GetCupPlaceWithToto();
    cupPlace.OnCupDown += OnCupDown;
    cupPlace.PutCupDown();
  }

  /// <summary>
  /// Cups have now settled at new places, so the pet is moved from its cup onto whichever place
  /// that cup ended at, which makes HasPet on places answer the guess.
  /// </summary>
  private void OnCupsSwapped(PlayRoomMemoryCupsSwapper cupsSwapper) {
    SetState(CupsGameState.CupsChoosing);
    foreach (PlayRoomMemoryCupPlace cupPlace in cupPlaces) {
      HandOverPetFromCupToPlace(cupPlace);
    }
    RotateTotoTowardCamera();
  }

  /// <summary>
  /// Same handover as a finished shuffle, so GetCupPlaceWithToto still works during the cancel
  /// before Cancel runs.
  /// </summary>
  private void OnCupsSwapStop(PlayRoomMemoryCupsSwapper cupsSwapper) {
    foreach (PlayRoomMemoryCupPlace cupPlace in cupPlaces) {
      HandOverPetFromCupToPlace(cupPlace);
    }
    RotateTotoTowardCamera();
    if (AssertState(CupsGameState.CancelPending)) {
      Cancel();
    }
  }

  /// <summary>
  /// The cup is cleared only after the place takes the pet, so the pet is never left attached to
  /// neither.
  /// </summary>
  private void HandOverPetFromCupToPlace(PlayRoomMemoryCupPlace cupPlace) {
    PlayRoomMemoryCup cup = cupPlace.GetCup();
    if (cup.HasPet()) {
      Pet pet = cup.GetPet();
      cupPlace.AttachPet(pet);
      cup.AttachPet(null);
    }
  }

  private void HandOverPetFromPlaceToCup(PlayRoomMemoryCupPlace cupPlace) {
    if (cupPlace.HasPet()) {
      Pet pet = cupPlace.GetPet();
      PlayRoomMemoryCup cup = cupPlace.GetCup();
      cup.AttachPet(pet);
      cupPlace.AttachPet(null);
    }
  }

  private void RemovePetFromAllPlacesAndCups() {
    foreach (PlayRoomMemoryCupPlace cupPlace in cupPlaces) {
      cupPlace.AttachPet(null);
      cupPlace.GetCup().AttachPet(null);
    }
  }

  /// <summary>
  /// Returns the first place holding the pet, or null when none does.
  /// </summary>
  private PlayRoomMemoryCupPlace GetCupPlaceWithToto() {
    PlayRoomMemoryCupPlace cupPlaceWithToto = null;
    foreach (PlayRoomMemoryCupPlace cupPlace in cupPlaces) {
      if (cupPlace.HasPet()) {
        cupPlaceWithToto = cupPlace;
        break;
      }
    }
    return cupPlaceWithToto;
  }

  /// <summary>
  /// The list indexer throws if no cup places are assigned.
  /// </summary>
  public PlayRoomMemoryCupPlace GetFirstCupPlace() {
    PlayRoomMemoryCupPlace cupPlace = cupPlaces[0];
    return cupPlace;
  }

  private PlayRoomMemoryCupPlace GetLastCupPlace() {
    int count = cupPlaces.Count;
    int lastIndex = count - 1;
    PlayRoomMemoryCupPlace cupPlace = cupPlaces[lastIndex];
    return cupPlace;
  }

  public delegate void PlayRoomMemoryCupsGameHandler(PlayRoomMemoryCupsGame cupsGame);

  /// <summary>
  /// Declared roughly in the order a normal round passes through; the last two belong to the cancel
  /// path.
  /// </summary>
  private enum CupsGameState {
    Idle,
    TotoGoingTo,
    TotoPrepareForSwapping,
    CupsAppearing,
    CupsSwapping,
    CupsChoosing,
    CupsShowingWrongCup,
    CupsShowingCorrectCup,
    CancelPending,
    Cancelling
  }
}
