/*
 * Shows a small billboarded snot on the pet that the player can pop: touching it while visible
 * hides it with particles and a sound, and it shows again three seconds later.
 */
using UnityEngine;

public class MainRoomPetSnot : MonoBehaviour
{
	[SerializeField]
	private Transform attachPosition;
	
	private Renderer render;
	
	private bool isShown;
	
	private void Start ()
	{
		transform.parent = attachPosition;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.zero;
		render = GetComponentInChildren<Renderer>();
		render.enabled = false;
		isShown = false;
		
		GetComponent<UnityInputDetectorBehaviour>().OnTouch += OnTouch;
	}
	
	private void OnTouch (UnityInputDetectorTouch touch)
	{
		if (isShown)
		{
			Hide();
			Invoke("Show", 3.0f);
		}
	}
	
	private void Update ()
	{
		transform.LookAt(Camera.main.transform);
	}
	
	public void Show ()
	{
		if (!isShown)
		{
			render.enabled = true;
			isShown = true;
			animation.CrossFade("snotin");
		}
	}
	
	public void OnSnotIn ()
	{
		// Switches to the loop only while shown and not already looping.
		if (isShown && !animation.IsPlaying("snotloop"))
		{
			animation.CrossFade("snotloop");
		}
	}
	
	public void Hide ()
	{
		// Cancelling first stops a pending re-show from undoing a Hide called from outside.
		CancelInvoke("Show");
		if (isShown)
		{
			isShown = false;
			
			animation.CrossFade("snotidle");
			animation.CrossFade("snotout");
			render.enabled = false;
			GetComponentInChildren<ParticleSystem>().Play();
			
			RoomActivityController.GetController().GetSoundManager().PlayOneShot("snot", 0.6f);
		}
	}
	
	public void Disable ()
	{
		render.enabled = false;
	}
}
