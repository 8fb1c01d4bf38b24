using System.Collections;
using UnityEngine;

public class BlendShapeManager {
  // the pet's meshes that carry the body blend shape (index 0: fat body)
  private SkinnedMeshRenderer[] meshes;

  private Task changeTask;

  // body size, 0 (thin) to 100 (fat)
  public float BodySize { get; private set; }

  public BlendShapeManager(GameObject pet) {
    meshes = pet.GetComponentsInChildren<SkinnedMeshRenderer>();
  }

  // changes the body shape to the size (0-100) in the given time
  public void ChangeBodyShape(float size, float time) {
    if (changeTask != null) {
      changeTask.Stop();
    }
    if (time > 0f) {
      changeTask = new Task(ChangeBodyShapeOverTime(size, time), true);
    }
    else {
      SetBodySize(size);
    }
  }

  private IEnumerator ChangeBodyShapeOverTime(float size, float time) {
    float startSize = BodySize;
    float passedTime = 0f;
    while (passedTime < time) {
      passedTime += Time.deltaTime;
      SetBodySize(Mathf.Lerp(startSize, size, passedTime / time));
      yield return null;
    }
    SetBodySize(size);
  }

  private void SetBodySize(float size) {
    BodySize = Mathf.Clamp(size, 0f, 100f);
    foreach (SkinnedMeshRenderer mesh in meshes) {
      mesh.SetBlendShapeWeight(0, BodySize);
    }
  }
}
