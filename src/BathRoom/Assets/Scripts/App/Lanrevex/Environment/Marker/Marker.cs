/*
 * Hides the object's own renderer on Awake, in edit mode as well as in play mode, so the marker
 * never shows.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[ExecuteInEditMode()]
public class Marker : MonoBehaviour
{
	static private Material markerMaterial;


	#region MonoBehaviour functions

	// Use this for initialization
	private void Awake ()
	{
		renderer.enabled = false;
	}

	#endregion
}
