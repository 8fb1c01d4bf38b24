using UnityEngine;

// Marks the child that holds an object's touch collider.
public class TouchPoint : MonoBehaviour {
}
