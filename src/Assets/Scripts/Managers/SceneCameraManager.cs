/*
 * Moves the scene camera between views by tweening its position, rotation and field of view
 * together with LeanTween. Awake records a home view, taken from originCamera when set or else
 * from the camera's own start pose, and turns off the other room cameras. MoveTo flies toward
 * another camera's view and Reset flies back home; when the position tween ends, OnCameraZoomIn or
 * OnCameraZoomOut fires respectively.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneCameraManager : MonoBehaviour {
	
	[SerializeField]
	private Camera originCamera, dockCamera, UICamera;	
	Camera camera;
	Vector3 originPosition;
	Vector3 originRotation;
	float originFOV;
	float defaultTransferTime = 1;
	
	public delegate void SceneCameraEventHandler();
	
	public SceneCameraEventHandler OnCameraZoomIn, OnCameraZoomOut;
	
	void Awake () {
		camera = gameObject.GetComponent<Camera>();
		// Other RoomCamera cameras are disabled before the home pose is read; the camera on this
		// object is left running.
		DeactivateAllCameras();
		if(originCamera != null)
		{
			originPosition = originCamera.transform.position;
			originRotation = originCamera.transform.rotation.eulerAngles;
			originFOV = originCamera.fieldOfView;
		}
		else
		{
			originPosition = camera.transform.position;
			originRotation = camera.transform.rotation.eulerAngles;
			originFOV = camera.fieldOfView;
		}
	}

	public Camera GetCamera()
	{
		return camera;
	}

	public Camera GetDockCamera()
	{
		return dockCamera;
	}

	public Camera GetUICamera()
	{
		return UICamera;
	}

	public void SetUICamera(Camera uiCamera)
	{
		UICamera = uiCamera;
	}
	
	/// <summary>
	/// Invoked by name from the position tween's onComplete rather than called directly.
	/// </summary>
	private void OnZoomIn()
	{
		if(OnCameraZoomIn != null)
		{
			OnCameraZoomIn();
		}
	}
	
	private void OnZoomOut()
	{
		if(OnCameraZoomOut != null)
		{
			OnCameraZoomOut();
		}
	}
	
	public void MoveTo(Camera newCamera)
	{
		MoveTo(newCamera, defaultTransferTime);
	}
	
	public void MoveTo(Camera newCamera, float transferTime)
	{		
		// Only the position tween carries the completion callback, so handlers run once per move
		// even though three tweens start.
		MoveCameraToPosition(newCamera.transform.position, transferTime, "OnZoomIn");
		RotateCameraToAngles(newCamera.transform.rotation.eulerAngles, transferTime);
		ChangeCameraFieldOfView(newCamera.fieldOfView, transferTime);
	}
	
	public void Reset()
	{
		// Cancelling stops tweens still running from an earlier MoveTo so they do not fight the
		// return; Reset(float) skips this step.
		if(LeanTween.isTweening(gameObject))
			LeanTween.cancel(gameObject);
		Reset (defaultTransferTime);
	}
	
	public void Reset(float transferTime)
	{
		MoveCameraToPosition(originPosition, transferTime, "OnZoomOut");
		RotateCameraToAngles(originRotation, transferTime);
		ChangeCameraFieldOfView(originFOV, transferTime);
	}		
	
	void MoveCameraToPosition(Vector3 position, float time, string onComplete)
	{
		LeanTweenParams tp = new LeanTweenParams();
		tp.onComplete = onComplete;
		tp.onCompleteTarget = gameObject;
		tp.easeType = LeanTweenType.easeInOutSine;
		LeanTween.move (camera.gameObject, position, time, tp.ToHash());
	}
	
	void RotateCameraToAngles(Vector3 eulerAngles, float time)
	{		
		LeanTweenParams tp = new LeanTweenParams();
		tp.easeType = LeanTweenType.easeInOutSine;
		LeanTween.rotate (camera.gameObject, eulerAngles, time, tp.ToHash());
	}
	
	void ChangeCameraFieldOfView(float fieldOfView, float time)
	{
		LeanTweenParams tp = new LeanTweenParams();
		tp.easeType = LeanTweenType.easeInOutSine;
		// Interpolates from the current field of view, so a move started mid-tween continues from
		// where it is; each step calls UpdateCameraFieldOfView by name.
		LeanTween.value (camera.gameObject, "UpdateCameraFieldOfView", camera.fieldOfView, fieldOfView, time, tp.ToHash());
	}
	
	void UpdateCameraFieldOfView(float fieldOfView)
	{
		camera.fieldOfView = fieldOfView;
	}
	
	void DeactivateAllCameras()
	{
		List<RoomCamera> cameras = UnityObjectHelper.FindObjectsByTypeAsList<RoomCamera> ();
		Camera sceneCamera = GetComponent<Camera>();
		
		foreach(var camera in cameras)
		{
			var cam = camera.GetComponent<Camera>();
			if(cam != sceneCamera)
			{
				var audioListener = cam.GetComponent<AudioListener>();
				
				if(audioListener != null)
				{
					// Removing the listener from every other room camera leaves this object's
					// listener, if any, as the one that hears the scene.
					AudioListener.DestroyImmediate(audioListener);
				}
				
				cam.enabled = false;
			}
		}
	}
}
