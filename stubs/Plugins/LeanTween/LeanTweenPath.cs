// Stand-in for LeanTween (tweening plug-in): the path component, its control points are child transforms placed in the scene.
using UnityEngine;

public class LeanTweenPath : MonoBehaviour
{
	public Transform[] pts;

	// A fresh array of the points' world positions on every call.
	public Vector3[] vec3
	{
		get
		{
			if (pts == null)
			{
				return new Vector3[0];
			}
			Vector3[] result = new Vector3[pts.Length];
			for (int i = 0; i < pts.Length; i++)
			{
				result[i] = pts[i].position;
			}
			return result;
		}
	}
}
