// Stand-in for 2D Toolkit (sprite plug-in): camera helpers that text meshes ask for their pixel-perfect scale.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public static tk2dCamera inst;

	void Awake()
	{
		inst = this;
	}
}

public class tk2dPixelPerfectHelper : MonoBehaviour
{
	public static tk2dPixelPerfectHelper inst;

	public bool CameraIsOrtho;
	public float scaleK = 1f;
	public float scaleD;

	void Awake()
	{
		inst = this;
	}

	// World size of one screen pixel at a distance in front of a perspective camera (fov in degrees, vertical).
	public static float CalculateScaleForPerspectiveCamera(float fov, float zdist)
	{
		return 2f * zdist * Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad) / Screen.height;
	}
}
