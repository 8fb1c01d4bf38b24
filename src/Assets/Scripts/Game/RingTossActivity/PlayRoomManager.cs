using UnityEngine;

/// <summary>
/// Scene singleton. The first instance to wake keeps the slot.
/// </summary>
public class PlayRoomManager : MonoBehaviour {
    // First activity of playroom
    [SerializeField] private RoomActivity firstActivity;

    // Singleton manager
    static private PlayRoomManager manager = null;

    void Awake () {
        PrepareManager();

        // While the pet is loading, the first activity waits for the load-out animation. Otherwise
        // it starts after 1 s.
        if (PetLoader.IsLoading()) {
            // Waiting for load complete
            PetLoader.OnLoadAnimationOutComplete += OnLoadAnimationOutComplete;
        } else {
            // Start first activity
            Invoke("StartFirstActivity", 1.0f);
        }
    }

    /// <summary>
    /// The PetLoader event is static, so it must be unsubscribed or it would keep calling a
    /// destroyed manager. Removing a handler that was never added does nothing.
    /// </summary>
    void OnDestroy() {
        // Remove event
        PetLoader.OnLoadAnimationOutComplete -= OnLoadAnimationOutComplete;
    }

    #region pet loading
    // Method called when pet load complete
    private void OnLoadAnimationOutComplete(PetLoader petLoader) {
        // Start first activity
        StartFirstActivity();
    }

    // Start first ativity
    private void StartFirstActivity() {
        RoomActivityController.GetController().StartActivity(firstActivity);
    }
    #endregion pet loading

    // Prepare manager
    virtual protected void PrepareManager() {
        if (manager != null) {
            // This removes only the component, not its GameObject.
            Destroy(this);
        } else {
            // Init singleton
            manager = this;
        }
    }

    // Get manager
    static public PlayRoomManager GetManager() {
        // Returns null until some instance has woken.
        return manager;
    }
}
