using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Copies referenceMesh normals onto this object's mesh, padded or trimmed to the render mesh's
/// normal count, since Unity needs one normal per vertex.
/// </summary>
public class ModifyNormals : MonoBehaviour
{
	public MeshFilter referenceMesh;
	public bool isSkinnedMesh = true;
	
	// Use this for initialization
	void Awake () 
	{
		// grab normals
		List<Vector3> normals = new List<Vector3>(referenceMesh.mesh.normals);

		Mesh renderMesh;
		if (isSkinnedMesh)
		{
			// sharedMesh is edited in place and affects every user of that mesh. The MeshFilter
			// branch uses mesh, which gives this object its own instance.
			renderMesh = this.GetComponent<SkinnedMeshRenderer>().sharedMesh;
		}
		else
		{
			renderMesh = this.GetComponent<MeshFilter>().mesh;
		}

        Debug.Log("normals: " + normals.Count + " renderer: " + renderMesh.normals.Length);

		// add missing normals
		if (normals.Count < renderMesh.normals.Length)
		{
			// copy the last tail components from this mesh to the reference mesh.
			for (int i = normals.Count; i < renderMesh.normals.Length; i++)
			{
				normals.Add(renderMesh.normals[i]);
			}
		}
		// remove normals when the reference mesh has more normals than this mesh
		else if (normals.Count > renderMesh.normals.Length)
		{
			// Trims from the end until the counts match, so the remaining normals keep their
			// vertex indices.
			for (int i = normals.Count; i > renderMesh.normals.Length; i--)
			{
				// remove the last element of the number of normals exceed the other mesh.
				normals.RemoveAt(normals.Count - 1);
			}
		}
		
		// assign normals to mesh
		renderMesh.normals = normals.ToArray();
	}
}
