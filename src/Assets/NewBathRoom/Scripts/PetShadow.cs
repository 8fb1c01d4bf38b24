/*
 * Keeps a projected shadow under the pet. Each LateUpdate it moves this object to shadowCenter,
 * turns the light source to face it, and copies that rotation so the projector points along the
 * light. Start unparents the object and reapplies the current light source, which leaves the
 * projector off if none is set.
 */
using UnityEngine;

public class PetShadow : MonoBehaviour {
  private Transform lightSource;
  [SerializeField]
  private Projector projecter;
  [SerializeField]
  private Transform shadowCenter;

	// Use this for initialization
	void Start () {
    transform.parent = null;
    SetLightSource(lightSource);
	}

  void LateUpdate() {
    SetShadowOrientation();
  }

  public void SetLightSource(Transform lightSource) {
    this.lightSource = lightSource;
    if (lightSource != null) {
      projecter.gameObject.SetActive(true);
    }
    else {
      projecter.gameObject.SetActive(false);
    }
    SetShadowOrientation();
  }

  private void SetShadowOrientation() {
    if (lightSource != null) {
      transform.position = shadowCenter.position;
      lightSource.LookAt(this.transform);
      transform.rotation = lightSource.rotation;
    }
  }
}
