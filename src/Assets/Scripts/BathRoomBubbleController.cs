/*
 * Turns the bubble valve on or off. Each touch flips the open state unless the valve is still
 * turning, starts or stops every bubble effect and the looping sound, tells bathRoomPlaying and
 * the onBubbleControllerSwitched listeners, and then turns the valve model. isAnimating blocks
 * further touches until the 0.5-second turn ends.
 */
using UnityEngine;

public class BathRoomBubbleController : MonoBehaviour
{
    public delegate void BubbleControllerEventHandler(bool isOpen);
    public event BubbleControllerEventHandler onBubbleControllerSwitched;

    [SerializeField]
    private BathRoomInputDetector bubbleControllerInputDetector;

    [SerializeField]
    private EffectPlayer[] bubbles;

    [SerializeField]
    private GameObject bubbleControllerObject;

    private bool isOpened;
    private bool isAnimating;

    private SoundManager soundManager;

    public bool IsOpened()
    {
        return isOpened;
    }
	
    // unity function and event handlers
    void Awake()
    {
        bubbleControllerInputDetector.OnTouchEvent += OnTouched;
        soundManager = BathRoomMain.Instance().soundManager;
    }

    /// <summary>
    /// Listeners are told before the rotation starts, so they see the new state while the valve is
    /// still turning.
    /// </summary>
    private void OnTouched(UnityInputDetectorTouch touch)
    {
        if (!isAnimating)
        {
            isOpened = !isOpened;
            float rotateDirection = 1;
            if (isOpened == true)
            {
                foreach (EffectPlayer bubble in bubbles)
                {
                    bubble.Play(0);
                }
                BathRoomMain.Instance().bathRoomPlaying.BubblesOn();
				
                soundManager.Play("bubbling", 1.0f, true, 1);
            }
            else
            {
                rotateDirection = -1;
                foreach (EffectPlayer bubble in bubbles)
                {
                    bubble.Stop();
                }
                BathRoomMain.Instance().bathRoomPlaying.BubblesOff();
                soundManager.Stop("bubbling", 1.0f);
            }
			
            if (onBubbleControllerSwitched != null)
            {
                onBubbleControllerSwitched(isOpened);
            }
			
            RotateController(rotateDirection);
            soundManager.PlayOneShot("valve", 0.5f);
        }
    }

    private void RotateController(float direction)
    {
        isAnimating = true;
        LeanTweenParams param = new LeanTweenParams();
        param.easeType = LeanTweenType.linear;
        param.onCompleteTarget = gameObject;
        param.onComplete = "OnRotatingControllerFinished";

        Vector3 rotation = bubbleControllerObject.transform.localEulerAngles;
        // Opening turns the valve +90 degrees on y and closing turns it -90, so a close returns it
        // to the angle it had before the open.
        rotation.y += 90 * direction;
        LeanTween.rotateLocal(bubbleControllerObject, 
                              rotation, 
                              0.5f, 
                              param.ToHash());
    }

    /// <summary>
    /// LeanTween calls this by name when the rotation completes, which lets touches through again.
    /// </summary>
    private void OnRotatingControllerFinished()
    {
        isAnimating = false;
    }
}
