using UnityEngine;

public class GameStepInfo : MonoBehaviour
{
	public int id = 0;
	public Camera camera;
	public Camera frontCamera;
	public Camera behindCamera;
	public bool doTransition = true;
	public bool enableEditorCameras = true; // false will result in the cameras being disabled while in the editor
											// useful to know what the stage looks like in play mode when editing prefabs.


	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Runs in the editor too, so the three cameras get fixed layering: behind clears to skybox
	/// first, then camera and front clear only depth and draw over it.
	/// </summary>
	void OnDrawGizmos() 
	{  
		// at design time, make sure the gizmos don't cause confusion with renderables
		if (behindCamera != null) {
			// Outside play mode the editor toggle decides; in play mode the current enabled state
			// is left alone.
			behindCamera.enabled = Application.isPlaying ? behindCamera.enabled : enableEditorCameras;
			behindCamera.depth = 0;
			behindCamera.clearFlags = CameraClearFlags.Skybox;
		}
		
		if (camera != null) {
			camera.enabled = Application.isPlaying ? camera.enabled : enableEditorCameras;
			camera.depth = 1;
			camera.clearFlags = CameraClearFlags.Depth;
		}
		
		if (frontCamera != null) {
			frontCamera.enabled = Application.isPlaying ? frontCamera.enabled : enableEditorCameras;
			frontCamera.depth = 2;
			frontCamera.clearFlags = CameraClearFlags.Depth;
		}
	}  
}
