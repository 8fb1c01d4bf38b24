/*
 * Turns mouse clicks and screen touches into press, release and move events on the object under
 * the pointer, plus static events that fire wherever the pointer is. Every instance has an Update,
 * but the static processed flag lets only the first one in a frame read input, and LateUpdate
 * clears the flag for the next frame. Each touch is raycast through the cameras, highest depth
 * first, and the hit collider's own instance of this component raises its events. The static
 * events fire whether or not anything was hit. Instances register in a static list so move
 * handling can be skipped when none asks for it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UnityInputDetectorBehaviour : MonoBehaviour
{
	public static float maxRayCastDebugDistance = 99999f;
	private const float maxRayCastDistance = 30f;
	public delegate void TouchHandler(UnityInputDetectorTouch touch);
	/// <summary>
	/// Raised when a press starts over this object's collider.
	/// </summary>
	public event TouchHandler OnTouch;
	public event TouchHandler OnTouchRelease;
	/// <summary>
	/// Raised on release only when the same object also received the press.
	/// </summary>
	public event TouchHandler OnTouchAndRelease;

	/// <summary>
	/// The component never clears static events itself; DeleteStaticEvents removes leftover
	/// subscribers.
	/// </summary>
	public static event TouchHandler OnTouchReleaseAnywhere;
	public static event TouchHandler OnTouchAnywhere;
	
	public bool detectMove = false;
	
	public event TouchHandler OnTouchMove;
	
	
	public static event TouchHandler OnTouchMoveAnywhere;
	
	public static bool considerOnlyColliderWithScriptAttached = false;
	
	/// <summary>
	/// Shared across all fingers and the mouse, so a press by one finger and a release by another
	/// over the same object still count as touch-and-release.
	/// </summary>
	private static UnityInputDetectorBehaviour lastTouchedDetector = null;
	
	private static bool processed = false; // make sure touch is only processed once even on multi camera environment
	private static List<UnityInputDetectorBehaviour> instances = new List<UnityInputDetectorBehaviour>();
	
	private static Vector3 lastMousePosition = new Vector3();
	private static bool mouseDown = false;
	
	private static List<Camera> exclusiveCameras;
	
	void Awake()
	{
		if (exclusiveCameras == null)
		{
			exclusiveCameras = new List<Camera>();
		}
		
		// Removes the DragCollider layer from the shared raycast mask. Repeating this in each
		// Awake leaves the mask unchanged.
		mask &= ~ (1 << LayerMask.NameToLayer("DragCollider"));
		
		instances.Add(this);
	}
	
	public static void DeleteStaticEvents()
	{
		if (OnTouchReleaseAnywhere != null)
		{
			// Logs an error for each remaining subscriber and unsubscribes it, so handlers that
			// their owners never removed show up in the log.
			foreach(var del in OnTouchReleaseAnywhere.GetInvocationList())
			{
				Debug.LogError(  "OnTouchReleaseAnywhere is not cleaned up! " + del.Method.DeclaringType);
				var touchHandler = del as TouchHandler;
				if (touchHandler != null)
				{
					OnTouchReleaseAnywhere -= touchHandler;
					Debug.LogError("Clean!");
				}
			}
		}
		
		if (OnTouchAnywhere != null)
		{
			foreach(var del in OnTouchAnywhere.GetInvocationList())
			{
				Debug.LogError(  "OnTouchAnywhere is not cleaned up!" + del.Method.DeclaringType);
				var touchHandler = del as TouchHandler;
				if (touchHandler != null)
				{
					OnTouchAnywhere -= touchHandler;
					Debug.LogError("Clean!");
				}
			}
		}
		
		if (OnTouchMoveAnywhere != null)
		{
			foreach(var del in OnTouchMoveAnywhere.GetInvocationList())
			{
				Debug.LogError(  "OnTouchMoveAnywhere is not cleaned up!" + del.Method.DeclaringType);
				var touchHandler = del as TouchHandler;
				if (touchHandler != null)
				{
					OnTouchMoveAnywhere -= touchHandler;
					Debug.LogError("Clean!");
				}
			}
		}
	}
	
	/// <summary>
	/// Restricts raycasting to the given camera. Passing null clears the list, so all cameras in
	/// the scene are used again.
	/// </summary>
	public static void SetExclusiveCamera(Camera camera)
	{
		exclusiveCameras.Clear();
		
		if (camera != null)
			exclusiveCameras.Add(camera);
	}
	
	public static void AddExclusiveCamera(Camera camera)
	{
		exclusiveCameras.Add(camera);
	}
	
	public static void RemoveExclusiveCamera(Camera camera)
	{
		exclusiveCameras.Remove(camera);
	}
	
	void OnDisable()
	{
		// Forgets a held mouse button so that re-enabling does not resume a drag.
		mouseDown = false;
		lastMousePosition = new Vector3();
	}
	
	void Update()
	{
		if (processed)
			return;
		processed = true;
		
		
		bool foundTouch = false;
		TouchPhase touchPhase = new TouchPhase();
	
		// On non-mobile platforms the left mouse button is emulated as a touch. A press gives
		// Began and a release gives Ended. A held button gives Moved when the pointer changed
		// position and Stationary when it did not.
		if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
		{
			if(Input.GetMouseButtonDown(0))
			{
				foundTouch = true;
				
				mouseDown = true;
				lastMousePosition = Input.mousePosition;
				touchPhase = UnityEngine.TouchPhase.Began;
			}
			else if(Input.GetMouseButtonUp(0))
			{
				foundTouch = true;
				mouseDown = false;
				touchPhase = UnityEngine.TouchPhase.Ended;
			}
			else if (mouseDown)
			{
				foundTouch = true;
				if (Input.mousePosition != lastMousePosition)
				{
					lastMousePosition = Input.mousePosition;
					touchPhase = UnityEngine.TouchPhase.Moved;
				}
				else
					touchPhase = UnityEngine.TouchPhase.Stationary;
			}
		}
		
		// Real touches are handled before the emulated mouse touch, which always uses finger id 0.
		foreach (Touch touch in Input.touches)
		{	
			processTouchAt (touch.position, touch.phase, touch.fingerId);
		}
		
		if (foundTouch)
		{
			processTouchAt(Input.mousePosition, touchPhase, 0);
		}
	}
	
	// make sure that camera closest to the viewer is being used to trigger touch event if one of game object happens to stack 
	private int SortCamera (Camera a, Camera b)
	{
		// Sorts by depth in descending order, so a camera of depth 1 is tried before one of depth
		// 0.
		if (a.depth > b.depth)
			return -1;
		else if (a.depth == b.depth)
			return 0;
		else
			return 1;
	}
	
	private int SortHits (RaycastHit a, RaycastHit b)
	{
		if (a.distance < b.distance)
			return -1;
		else if (a.distance == b.distance)
			return 0;
		else
			return 1;
	}
	
	private bool RayCastCameras(Vector3 position, out RaycastHit info, out Camera hitCamera, out Ray rayOut)
	{
		RaycastHit info2;
		
		Ray mouseRay = new Ray(Vector3.zero, Vector3.one);
		
		List<Camera> cameraList;
		// When any exclusive cameras are set, they replace the scene-wide search. The list is
		// sorted in place.
		if (exclusiveCameras != null && exclusiveCameras.Count > 0)
		{
			cameraList = exclusiveCameras;
		}
		else
		{
			Camera[] allCameras = FindObjectsOfType(typeof(Camera)) as Camera[];
			cameraList = new List<Camera>(allCameras);
		}
		
		cameraList.Sort(SortCamera);
		
		foreach (Camera camera in cameraList)
		{
			if (camera.enabled)
			{
				mouseRay = camera.ScreenPointToRay(position);		
				Debug.DrawLine(mouseRay.origin, mouseRay.origin + mouseRay.direction * maxRayCastDebugDistance);
				
				// Only the first enabled camera whose ray hits something within 30 units and
				// inside the mask is used. Physics.Raycast gives the nearest hit along that ray.
				if (Physics.Raycast(mouseRay, out info2, maxRayCastDistance, mask))
				{
					info = info2;
					hitCamera = camera;
					rayOut = mouseRay;
					return true;
				}
				
			}
		}
		
		info = new RaycastHit();
		rayOut = mouseRay;
		hitCamera = null;
		return false;
	}
	
	public static int mask = -1;
	
	private void processTouchAt(Vector2 position, TouchPhase phase, int index)
	{
		// Stationary and cancelled touches raise no event.
		if ( phase == TouchPhase.Stationary)
			return;
		
		if ( phase == TouchPhase.Canceled)
			return;
		
		bool touchEnded  = phase == TouchPhase.Ended;
		
		bool touchStarted = phase == TouchPhase.Began;
		
		
		bool anyTouchWantsMove = false;
		foreach (var detector in instances)
		{
			if (detector.detectMove)
				anyTouchWantsMove = true;
		}
		
		// Moves are dropped before raycasting unless at least one instance has detectMove set.
		if (!touchEnded && !touchStarted && !anyTouchWantsMove)
			return;
		
		RaycastHit info = new RaycastHit();
		Camera  hitCamera;
		Ray ray;
		bool detectHit = RayCastCameras(position, out info, out hitCamera, out ray);
		
		UnityInputDetectorBehaviour instance = null;
		if (detectHit)
		{
			Collider c = info.collider;
			GameObject go = c.gameObject;
			// A hit collider without this component raises no object event, only the static ones.
			instance = go.GetComponent<UnityInputDetectorBehaviour>();
		}
		
		UnityInputDetectorTouch msg = new UnityInputDetectorTouch();
		
		if (instance != null)
		{
			// Move events reach only instances with detectMove set, even when a different instance
			// caused the move to be processed.
			if (instance.detectMove || touchStarted || touchEnded)
			{
				if(instance != null && instance.enabled)
				{
					msg.fingerId = index;
					msg.position = position;
					msg.source = instance;
					msg.worldPosition = info.point;
					msg.camera = hitCamera;
					msg.ray = ray;
					
					bool shouldCallAndRelease = false;
					
					if (touchStarted)
					{
						lastTouchedDetector = instance;
						if (instance.OnTouch != null)
							instance.OnTouch(msg);
					}
					else if (touchEnded)
					{
						if (lastTouchedDetector == instance)
						{
							shouldCallAndRelease = true;
						}
						
						// Cleared on every release, so a release elsewhere also cancels the
						// pending touch-and-release.
						lastTouchedDetector = null;
						
						if (instance.OnTouchRelease != null)
							instance.OnTouchRelease(msg);
					}
					else
					{
						if (instance.OnTouchMove != null)
							instance.OnTouchMove(msg);
					}
					
					if (shouldCallAndRelease && instance.OnTouchAndRelease != null)
					{
						instance.OnTouchAndRelease(msg);
					}
					
				}
			}
		}
		
		
		// The static events receive the same message object. Its source, camera and world position
		// are filled only when an enabled instance was hit.
		if (touchStarted ||  touchEnded)
		{
			msg.fingerId = index;
			msg.position = position;
			
			if (touchStarted)
			{
				if (OnTouchAnywhere != null)
					OnTouchAnywhere(msg);
			}
			else
			{
				if (OnTouchReleaseAnywhere != null)
					OnTouchReleaseAnywhere(msg);
			}
		}
		else
		{
			msg.fingerId = index;
			msg.position = position;
			
			if (OnTouchMoveAnywhere != null)
				OnTouchMoveAnywhere(msg);
		}
	}

	void LateUpdate()
	{
		// Reopens input handling for the first Update of the next frame.
		processed = false;
	}

	void OnDestroy()
	{
		instances.Remove(this);
	}
}
