/*
 * Turns a transform's forward vector from where it points at construction toward a fixed target
 * direction at a constant angular speed. The constructor computes how long the turn takes and
 * stores it as a negative countdown. Each UpdateRotation call adds frame time and slerps forward
 * by the elapsed fraction, then raises OnRotateComplete once the countdown reaches zero.
 */
using UnityEngine;

public class PlayRoomRotate
{
    private Transform rotateTarget;
    private Vector3 targetDirection;
    private float rotateSpeed; // radian per second
    private Vector3 rotateStartForward;
    private float timeToRotate;
    private float accTimeToRotate;

    public PlayRoomRotate(Transform target, Vector3 targetDir, float speed = Mathf.PI)
    {
        rotateTarget = target;
        targetDirection = targetDir.normalized;
        rotateSpeed = speed;

        rotateStartForward = target.forward;
        // Duration is the angle to the target in radians divided by speed: a 90° turn at the
        // default PI rad/s takes (PI/2)/PI = 0.5 s. Clamping keeps rounding from pushing the dot
        // product outside Acos's domain.
        timeToRotate = Mathf.Acos(Mathf.Clamp(Vector3.Dot(rotateTarget.forward, targetDirection), -1f, 1f)) / rotateSpeed;
        // just below zero when already facing it, so the first update completes the rotation
        accTimeToRotate = -Mathf.Max(timeToRotate, Mathf.Epsilon);
    }

    public delegate void PlayRoomRotateHandler();
    public event PlayRoomRotateHandler OnRotateComplete;

    public void UpdateRotation()
    {
        if (accTimeToRotate < 0f)
        {
            accTimeToRotate += Time.deltaTime;
            // The counter is snapped to exactly 0, so every later call does nothing and the event
            // fires at most once.
            if (accTimeToRotate >= 0f)
            {
                accTimeToRotate = 0f;
                if (OnRotateComplete != null)
                {
                    OnRotateComplete();
                }
                return;
            }

            // The counter runs from -timeToRotate to 0, so the fraction runs from 0 to 1: with 0.5
            // s total and 0.2 s elapsed it is -0.3, giving 0.4.
            rotateTarget.forward = Vector3.Slerp(
                rotateStartForward,
                targetDirection,
                (accTimeToRotate + timeToRotate) / timeToRotate
            );
        }
    }
}
