/*
 * Sprays particles at the finger while a touch is held anywhere on screen. Enable subscribes to
 * the global touch event. Each touch sets isMoving and listens for the release. Every frame in
 * between, one particle is emitted from a randomly chosen child system placed 1.5 units in front
 * of the main camera along the touch ray.
 */
using UnityEngine;

public class MainRoomRadioParticleController : MonoBehaviour 
{

	ParticleSystem[] particles;
	bool isMoving;
	void Start () 
	{
		particles = GetComponentsInChildren<ParticleSystem>();
	}
	
	void Update () 
	{
		if(isMoving)
		{		
			StartEmit(GetTouchPosition());
		}
	}

	public void Enable()
	{		
		UnityInputDetectorBehaviour.OnTouchAnywhere += OnTouch;	
	}

	public void Disable()
	{
		UnityInputDetectorBehaviour.OnTouchAnywhere -= OnTouch;
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnRelease;
		isMoving = false;
	}

	/// <summary>
	/// The events are static, so handlers must be removed here or they would keep calling this
	/// destroyed object.
	/// </summary>
	void OnDestroy()
	{
		UnityInputDetectorBehaviour.OnTouchAnywhere -= OnTouch;
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnRelease;
	}
	
	
	void OnTouch(UnityInputDetectorTouch touch)
	{
		isMoving = true;
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += OnRelease;
		
	}

	void OnRelease(UnityInputDetectorTouch touch)
	{
		isMoving = false;
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnRelease;
	}
	
	void StartEmit(Vector3 touchPosition)
	{
		int index = Random.Range(0, particles.Length);
		
		transform.position = touchPosition;
		particles[index].Emit(1);
			
	}
	
	Vector3 GetTouchPosition()
	{
		Camera gameCamera = Camera.main;
		
		Vector3 screenPosition = Vector3.zero;
		
		if(Application.isEditor)
		{
			// The editor uses the mouse and a device uses the first touch; with no touch the ray
			// starts at the screen origin.
			screenPosition = Input.mousePosition;
		}
		else if(Input.touchCount > 0)
		{
			screenPosition = Input.GetTouch(0).position;
		}
		
		Ray ray = gameCamera.ScreenPointToRay ( screenPosition );
		
		
		Vector3 pointInFrontOfCamera = ray.GetPoint(1.5f);
		
		
		return pointInFrontOfCamera;
	}
}
