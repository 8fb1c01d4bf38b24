/*
 * Looks up the pet's head and closed-eye renderers by type through a dictionary filled in Awake
 * from whichever fields are assigned; any other type returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetRendererComponents : MonoBehaviour {
  public Renderer head;
  public Renderer closedEye3;

  private Dictionary<PetRendererComponentType, Renderer> renderersList;

  public Renderer GetRenderer(PetRendererComponentType type) {
    if (renderersList.ContainsKey(type)) {
      return renderersList[type];
    }
    return null;
  }

  private void Awake() {
    renderersList = new Dictionary<PetRendererComponentType, Renderer>();
    if (head != null) {
      renderersList.Add(PetRendererComponentType.Head, head);
    }
    if (closedEye3 != null) {
      renderersList.Add(PetRendererComponentType.ClosedEye3, closedEye3);
    }
  }
}
