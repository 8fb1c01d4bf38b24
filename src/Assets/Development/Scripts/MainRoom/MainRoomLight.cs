/*
 * Toggles a lamp glow by fading its material alpha, and keeps the lit glow turned toward the
 * camera. Start grabs the material instance, the camera transform and the sound manager, then
 * forces the light off with no fade. Each touch flips it, tweening alpha over 0.1 seconds and
 * playing a sound.
 */
using UnityEngine;

public class MainRoomLight : MonoBehaviour
{
	[SerializeField]
	UnityInputDetectorBehaviour lightInput;
	
	[SerializeField]
	Renderer lightRenderer;
	Material lightMaterial;

	SoundManager soundManager;

	Transform cameraTransform;
	float yPosition;

	bool isLightOn = true;
	

	void Start ()
	{
		lightMaterial = lightRenderer.material;
		yPosition = transform.position.y;

		RoomActivityController roomActivityController = RoomActivityController.GetController();
		soundManager = roomActivityController.GetSoundManager();
		cameraTransform = roomActivityController.GetCameraManager().transform;
		lightInput.OnTouch += HandleOnTouch;

		TurnLightOffImmediately();
	}
	
	/// <summary>
	/// While lit, the lamp turns only around the vertical axis: the look target is the camera
	/// position moved to this object's starting height.
	/// </summary>
	void LateUpdate ()
	{		
		if (isLightOn)
		{
			RotateTowardsCamera();
		}
	}


	void HandleOnTouch (UnityInputDetectorTouch touch)
	{
		if (isLightOn)
		{
			TurnLightOff();
		}
		else
		{
			TurnLightOn();
		}
	}


	void RotateTowardsCamera ()
	{
		Vector3 cameraPosition = cameraTransform.position;
		Vector3 lookAtPosition = VectorHelper.ModifyY(cameraPosition, yPosition);
		transform.LookAt(lookAtPosition);
	}


	void TurnLightOn ()
	{
		TurnLight(true);
	}

	void TurnLightOff ()
	{
		TurnLight(false);
	}

	void TurnLightOffImmediately ()
	{
		isLightOn = false;

		UpdateLightAlpha(  0.0f );
	}

	void TurnLight (bool on)
	{
		isLightOn = on;

		// Fading from the current alpha, not from 0 or 1, lets a second touch reverse a fade that
		// is half done. Cancelling first stops the old tween from fighting the new one.
		float currentAlpha = GetLightAlpha();
		float alpha = on ? 1.0f : 0.0f;

		LeanTween.cancel(gameObject);
		LeanTween.value(gameObject, UpdateLightAlpha, currentAlpha, alpha, 0.1f);

		string soundName = on ? "turnonlight" : "turnofflight";
		soundManager.PlayOneShot(soundName, 1.0f);
	}


	float GetLightAlpha ()
	{
		float alpha =  lightMaterial.color.a;
		return alpha;
	}
	
	void UpdateLightAlpha (float alpha)
	{
		Color lightColor = lightMaterial.color;
		lightColor.a = alpha;
		
		lightMaterial.color = lightColor;
	}

}
