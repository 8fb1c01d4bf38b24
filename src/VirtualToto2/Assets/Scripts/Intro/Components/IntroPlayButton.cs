/*
 * A touch-and-release on this button loads the main room. Initialize subscribes to the detector
 * and starts with the collider disabled. EnableButton and DisableButton then switch the button on
 * and off by toggling that collider.
 */
using UnityEngine;

public class IntroPlayButton : MonoBehaviour
{
    [SerializeField]
    private UnityInputDetectorBehaviour buttonInputDetector;
    [SerializeField]
    private Collider buttonCollider;

    public void Initialize()
    {
        buttonInputDetector.OnTouchAndRelease += OnTouchAndRelease;

        DisableButton();
    }

    private void OnTouchAndRelease(UnityInputDetectorTouch touch)
    {
        PetLoader.LoadRoom(RoomType.Mainroom);
    }

    public void EnableButton()
    {
        ToggleButtonCollider(true);
    }

    public void DisableButton()
    {
        ToggleButtonCollider(false);
    }

    private void ToggleButtonCollider(bool isEnabled)
    {
        buttonCollider.enabled = isEnabled;
    }
}
