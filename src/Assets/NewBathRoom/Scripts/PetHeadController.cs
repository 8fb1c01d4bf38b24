/*
 * Drives two PetEyes and one PetHead found on this same GameObject as one unit. Setters give both
 * eyes the same value, while getters read only the left eye or the head. Awake finds the
 * components, Start locks eyes and head, and Pet.LateUpdate calls OnLateUpdate each frame,
 * updating the head before the eyes.
 */
using UnityEngine;

public class PetHeadController : MonoBehaviour {
  private PetEyes petLeftEye;
  private PetEyes petRightEye;
  private PetHead petHead;

  public void SetLockEyes(bool toLock) {
    petLeftEye.SetLock(toLock);
    petRightEye.SetLock(toLock);
  }

  public void SetLockHead(bool toLock) {
    petHead.SetLock(toLock);
  }

  public void SetEyesFollowFingerDelay(float delay) {
    petLeftEye.SetFollowFingerDelay(delay);
    petRightEye.SetFollowFingerDelay(delay);
  }

  public void SetHeadFollowFingerDelay(float delay) {
    petHead.SetFollowFingerDelay(delay);
  }

  public void SetMaxHeadAngle(float angleInDegree) {
    petHead.maxAngle = angleInDegree;
  }

  public void SetMaxEyesAngle(float angleInDegree) {
    petLeftEye.maxAngle = angleInDegree;
    petRightEye.maxAngle = angleInDegree;
  }

  public float GetMaxHeadAngle() {
    return petHead.maxAngle;
  }

  public float GetMaxEyesAngle() {
    // Reads the left eye alone; SetMaxEyesAngle keeps both eyes equal.
    return petLeftEye.maxAngle;
  }

  public void SetEyesFollowingSpeed(float speed) {
    petLeftEye.speed = speed;
    petRightEye.speed = speed;
  }

  public void SetHeadFollowingSpeed(float speed) {
    petHead.speed = speed;
  }

  public float GetHeadFollowingSpeed() {
    return petHead.speed;
  }

  public float GetEyesFollowingSpeed() {
    return petLeftEye.speed;
  }

  public void FollowTarget(Transform target) {
    petLeftEye.StartLookingAtTarget(target);
    petRightEye.StartLookingAtTarget(target);
    petHead.StartLookingAtTarget(target);
  }

  public void StopFollowingTarget() {
    petLeftEye.StopLookingAtTarget();
    petRightEye.StopLookingAtTarget();
    petHead.StopLookingAtTarget();
  }

  public bool IsFollowingTarget() {
    // Only the head is checked, since FollowTarget gives the eyes the same target.
    return petHead.IsLookingAtTarget();
  }

  public bool AreEyesLocked() {
    return petLeftEye.IsLocked();
  }

  public bool IsHeadLocked() {
    return petHead.IsLocked();
  }

  public BathRoomHeadFollowingTargetType GetFollowingTargetType() {
    if (petHead.GetTarget() != null) {
      // The target must carry a BathRoomFollowingTargetType component, or this dereferences null
      // and throws.
      return petHead.GetTarget().GetComponent<BathRoomFollowingTargetType>().type;
    }
    return BathRoomHeadFollowingTargetType.None;
  }

	private void Awake() {
    PetEyes[] petEyes = gameObject.GetComponents<PetEyes>();
    // The first component found is taken as the left eye. With any count but two, both eye fields
    // stay null, and every later eye call throws.
    if (petEyes.Length == 2) {
      petLeftEye = petEyes[0];
      petRightEye = petEyes[1];
    }
    else {
      Debug.LogError("Need two Eyes!");
    }

    petHead = gameObject.GetComponent<PetHead>();
	}

  private void Start() {
    SetLockEyes(true);
    SetLockHead(true);
  }

  public void OnLateUpdate() {
    petHead.MyLateUpdate();
    petLeftEye.MyLateUpdate();
    petRightEye.MyLateUpdate();
  }
}
