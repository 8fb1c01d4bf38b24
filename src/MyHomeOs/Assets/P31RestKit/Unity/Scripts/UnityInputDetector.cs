/*
 * Holds one touch's finger id, positions, camera, ray and source detector.
 */
using UnityEngine;

public class UnityInputDetectorTouch {
    public int fingerId;
    public UnityEngine.Vector2 position;
    
    public UnityInputDetectorBehaviour source;
    public Vector3 worldPosition;
    
    public Camera camera;
    public Ray ray;
}
