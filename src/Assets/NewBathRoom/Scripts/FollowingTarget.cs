using UnityEngine;

// Turns a bone (head or eye) toward a target, or toward the finger held on the screen.
// Locked: the bone turns back to its rest pose and follows nothing.
public class FollowingTarget : MonoBehaviour {
  [SerializeField]
  private Transform bone;

  // largest turn away from the rest pose, in degrees
  public float maxAngle = 30f;

  // how fast the bone turns toward what it follows
  public float speed = 5f;

  private bool isLocked = true;
  private Transform target;
  private float followFingerDelay;
  private float fingerHeldTime;
  private Quaternion restLocalRotation;
  private Quaternion turn = Quaternion.identity;

  private void Awake() {
    restLocalRotation = bone.localRotation;
  }

  public void SetLock(bool toLock) {
    isLocked = toLock;
  }

  public bool IsLocked() {
    return isLocked;
  }

  public void SetFollowFingerDelay(float delay) {
    followFingerDelay = delay;
  }

  public void StartLookingAtTarget(Transform target) {
    this.target = target;
  }

  public void StopLookingAtTarget() {
    target = null;
  }

  public bool IsLookingAtTarget() {
    return target != null;
  }

  public Transform GetTarget() {
    return target;
  }

  public void MyLateUpdate() {
    Quaternion restRotation = RestRotation();
    Quaternion wantedTurn = Quaternion.identity;
    Vector3 lookPoint;
    if (!isLocked && GetLookPoint(out lookPoint)) {
      Vector3 restForward = restRotation * Vector3.forward;
      Vector3 direction = Vector3.RotateTowards(restForward, lookPoint - bone.position, maxAngle * Mathf.Deg2Rad, 0f);
      wantedTurn = Quaternion.FromToRotation(restForward, direction);
    }
    turn = Quaternion.Slerp(turn, wantedTurn, speed * Time.deltaTime);
    bone.rotation = turn * restRotation;
  }

  private Quaternion RestRotation() {
    Quaternion parentRotation = bone.parent != null ? bone.parent.rotation : Quaternion.identity;
    return parentRotation * restLocalRotation;
  }

  private bool GetLookPoint(out Vector3 lookPoint) {
    lookPoint = Vector3.zero;
    if (target != null) {
      lookPoint = target.position;
      return true;
    }
    if (Input.touchCount == 0) {
      fingerHeldTime = 0f;
      return false;
    }
    fingerHeldTime += Time.deltaTime;
    if (fingerHeldTime < followFingerDelay) {
      return false;
    }
    Camera camera = Camera.main;
    float depth = camera.WorldToScreenPoint(bone.position).z;
    Vector2 finger = Input.GetTouch(0).position;
    lookPoint = camera.ScreenToWorldPoint(new Vector3(finger.x, finger.y, depth));
    return true;
  }
}
