/*
 * Resets the object's world rotation every frame to the one it had at Start.
 */
using UnityEngine;

public class BathRoomBucketSteam : MonoBehaviour
{
    private Quaternion initRotation;

    void Start()
    {
        initRotation = transform.rotation;
    }

    void Update()
    {
        transform.rotation = initRotation;
    }
}
