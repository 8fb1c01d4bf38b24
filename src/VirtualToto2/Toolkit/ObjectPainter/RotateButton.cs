/*
 * Spins target about its local up axis while this object is held: OnTouch and OnTouchRelease set
 * isTouched, and Update rotates by rotateSpeed degrees per second. For example, 200 at 60 frames
 * per second is about 3.3 degrees a frame. Releasing leaves the target at its current angle.
 */
using UnityEngine; 

public class RotateButton : MonoBehaviour 
{
    public GameObject target;

    [Range(10, 500)]
    public int rotateSpeed = 200;

    bool isTouched;

    UnityInputDetectorBehaviour input;

    void Start()
    {
        input = GetComponent<UnityInputDetectorBehaviour>();
        input.OnTouch += OnTouch;
        input.OnTouchRelease += OnTouchRelease;
    }

    void Update()
    {
        if (isTouched)
        {
            RotateTarget();
        }
        else
        {
            StopRotateTarget();
        }
    }

    void OnTouch(UnityInputDetectorTouch touch)
    {
        isTouched = true;
    }

    void OnTouchRelease(UnityInputDetectorTouch touch)
    {
        isTouched = false;
    }

    void RotateTarget()
    {
        target.transform.Rotate(Vector3.up * Time.deltaTime * rotateSpeed);
    }

    void StopRotateTarget()
    {
        target.transform.Rotate(Vector3.zero);
    }
}
