/*
 * Each button adds its Id to the shared static curId while pressed and subtracts it on release,
 * calling StartGrow with the running sum or Stop, so two held buttons give a combined colour. Its
 * collider is on only from ready until made or hidden.
 */
using UnityEngine;

public class FoodRoomIceCreamButton : MonoBehaviour {
	[SerializeField]
	int	Id;
	[SerializeField]
	FoodRoomIceCream	iceCream;
	[SerializeField]
	private KeyCode testKeyCode;
	private int			fingerId = 0;
	private bool		inProcess = false;
	/// <summary>
	/// Sum of Ids of all held buttons; FoodRoomIceCream reads and clears it.
	/// </summary>
	public static int	curId = 0;

	// Use this for initialization
	void Start () 
	{
		UnityInputDetectorBehaviour buttonDetector = gameObject.GetComponent<UnityInputDetectorBehaviour>();
		buttonDetector.OnTouch += OnButtonTouch;
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += OnButtonRelease;
		iceCream.OnIceCreamReady += Enable;
		iceCream.OnIceCreamMade += Disable;
		iceCream.OnIceCreamCanceled += Disable;
		Disable();
	}

	void OnDestroy()
	{
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnButtonRelease;
	}	

	// Update is called once per frame
	void Update () 
	{
		// With no touches left the press ends without a matching release, and curId is cleared.
		if(inProcess && Input.touches.Length == 0)
		{
			inProcess = false;
			curId = 0;
			iceCream.Stop();
		}
	}
	
	private void OnButtonTouch(UnityInputDetectorTouch touch)
	{
		fingerId = touch.fingerId;
		OnTouch();
	}
	
	private void OnTouch()
	{
		if(inProcess)
		{
			return;
		}
		inProcess = true;
		curId += Id;
		iceCream.StartGrow(curId);
		RoomActivityController.GetController().GetSoundManager().PlayOneShot("icecreambutton");
	}
	
	private void OnButtonRelease(UnityInputDetectorTouch touch)
	{
		if(touch.fingerId == fingerId)
		{
			OnRelease();
		}
	}
	
	private void OnRelease()
	{
		if(!inProcess)
		{
			return;
		}
		inProcess = false;
		curId -= Id;
		iceCream.Stop();
	}	
	
	private void Enable()
	{
		Toggle(true);
	}
	
	private void Disable()
	{
		Toggle(false);
	}
	
	private void Toggle(bool isEnabled)
	{
		collider.enabled = isEnabled;
	}
}
