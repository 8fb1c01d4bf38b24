/*
 * Maps each PetAttachPointType to a Transform set in the Inspector, so objects can be parented to
 * named points on the pet or read their pose. Awake creates the dictionary, so no lookup works
 * before it. A type without a configured point yields false, null, Vector3.zero or
 * Quaternion.identity instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetAttachPoints : MonoBehaviour {
  public Transform masterPoint;
  public Transform headPoint;
  public Transform bodyPoint;
  public Transform leftEyePoint;
  public Transform rightEyePoint;
  public Transform shellTop;
  public Transform mouthPoint;
  public Transform lipPoint;
  
  private Dictionary<PetAttachPointType, Transform> attachPoints;

  public bool Attach(Transform obj, PetAttachPointType targetPoint,
      Vector3 localOffset, Quaternion localRotation) {
    bool success = false;
    if (attachPoints.ContainsKey(targetPoint)) {
      // Assigning parent keeps the world pose, so the next two lines overwrite the local pose to
      // place obj exactly at the offset.
      obj.parent = attachPoints[targetPoint];
      obj.localPosition = localOffset;
      obj.localRotation = localRotation;
      success = true;
    }
    return success;
  }

  public Transform GetAttachPointTransform(PetAttachPointType type) {
    Transform result = null;
    if (attachPoints.ContainsKey(type)) {
      result = attachPoints[type];
    }
    return result;
  }

  public Vector3 GetAttachPointPosition(PetAttachPointType type, bool isLocal = false) {
    Vector3 result = Vector3.zero;
    if (attachPoints.ContainsKey(type)) {
      // Local values are relative to the point's own parent, not world space.
      if (isLocal) {
        result = attachPoints[type].localPosition;
      }
      else {
        result = attachPoints[type].position;
      }
    }
    return result;
  }

  public Quaternion GetAttachPointRotation(PetAttachPointType type, bool isLocal = false) {
    Quaternion result = Quaternion.identity;
    if (attachPoints.ContainsKey(type)) {
      if (isLocal) {
        result = attachPoints[type].localRotation;
      }
      else {
        result = attachPoints[type].rotation;
      }
    }
    return result;
  }

  private void Awake() {
    attachPoints = new Dictionary<PetAttachPointType, Transform>();
    // Skipping unassigned fields makes ContainsKey mean that a point is configured.
    if (masterPoint != null) {
      attachPoints.Add(PetAttachPointType.Master, masterPoint);
    }
    if (headPoint != null) {
      attachPoints.Add(PetAttachPointType.Head, headPoint);
    }
    if (bodyPoint != null) {
      attachPoints.Add(PetAttachPointType.Body, bodyPoint);
    }

    if (leftEyePoint != null) {
      attachPoints.Add(PetAttachPointType.LeftEye, leftEyePoint);
    }
    if (rightEyePoint != null) {
      attachPoints.Add(PetAttachPointType.RightEye, rightEyePoint);
    }
    if (mouthPoint != null) {
      attachPoints.Add(PetAttachPointType.Mouth, mouthPoint);
    }
    if (shellTop != null) {
      attachPoints.Add(PetAttachPointType.ShellTop, shellTop);
    }
    if (lipPoint != null) {
      attachPoints.Add(PetAttachPointType.Lip, lipPoint);
    }
  }
}
