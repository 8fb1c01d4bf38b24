/*
 * Drives one curtain through a four-state cycle and publishes how far closed it is. A touch,
 * TryOpen or TryClose calls Open or Close. These set the moving state, cross-fade the animator,
 * play a sound and tween closePercentage over 0.5 seconds. Each tween step writes the fraction
 * into the material's _LightmapBlend and raises OnCurtainStateChanged. OnCurtainOpening and
 * OnCurtainClosing fire once per move, so a listener can drive the twin curtain. Start must run
 * before any move, since it fetches the material instance and the sound manager.
 */
using UnityEngine;

public class MainRoomCurtain : MonoBehaviour
{
	enum MainRoomCurtainState
	{
		Closed,
		Closing,
		Open,
		Opening
	}
	
	public delegate void MainRoomCurtainHandler (MainRoomCurtain curtain);

	public event MainRoomCurtainHandler OnCurtainStateChanged;
	public event MainRoomCurtainHandler OnCurtainClosing;
	public event MainRoomCurtainHandler OnCurtainOpening;

	[SerializeField]
	MainRoomCurtain curtainTwin;

	[SerializeField]
	Animator curtainAnimator;

	[SerializeField]
	Renderer curtainRenderer;
	Material curtainMaterial;
	
	[SerializeField]
	UnityInputDetectorBehaviour inputDetector;

	/// <summary>
	/// Starts Open while closePercentage starts at 0, so the first touch closes the curtain.
	/// </summary>
	MainRoomCurtainState state = MainRoomCurtainState.Open;
	float closePercentage;

	SoundManager soundManager;

	
	void Start ()
	{
		curtainMaterial = curtainRenderer.material;
		
		inputDetector.OnTouch += OnTouch;

		soundManager = RoomActivityController.GetController().GetSoundManager();
	}

	void SetState (MainRoomCurtainState state)
	{
		this.state = state;
	}

	bool AssertState (MainRoomCurtainState state)
	{
		bool isState = this.state == state;
		return isState;
	}


	/// <summary>
	/// Touches during Closing or Opening are ignored; only TryOpen and TryClose can reverse a move
	/// that is under way.
	/// </summary>
	void OnTouch(UnityInputDetectorTouch touch)
	{
		switch (state)
		{
		case MainRoomCurtainState.Closed:
			Open();
			break;
		case MainRoomCurtainState.Open:
			Close();
			break;
		}
	}


	public void TryOpen ()
	{
		switch (state)
		{
		case MainRoomCurtainState.Closed:
		case MainRoomCurtainState.Closing:
			Open();
			break;
		}
	}


	public void TryClose ()
	{
		switch (state)
		{
		case MainRoomCurtainState.Open:
		case MainRoomCurtainState.Opening:
			Close();
			break;
		}
	}


	void Open ()
	{
		// The state is set before OnCurtainOpening fires. When a listener opens the twin, the
		// twin's own event calls TryOpen back on this curtain. Opening is not accepted there, so
		// the echo stops.
		SetState(MainRoomCurtainState.Opening);

		curtainAnimator.CrossFade("Open", 0.1f);
		soundManager.PlayOneShot("movecurtain", 1.0f);
		
		// Cancels a running close tween so two tweens never write closePercentage at once.
		LeanTween.cancel(gameObject);
		LeanTween.value(gameObject, UpdateClosePercentage, 1.0f, 0.0f, 0.5f);


		if (OnCurtainOpening != null)
		{
			OnCurtainOpening(this);
		}
	}

	void OnOpened ()
	{
		SetState(MainRoomCurtainState.Open);
	}
	

	void Close ()
	{
		SetState(MainRoomCurtainState.Closing);
		
		curtainAnimator.CrossFade("Close", 0.1f);
		soundManager.PlayOneShot("movecurtain", 1.0f);

		LeanTween.cancel(gameObject);
		LeanTween.value(gameObject, UpdateClosePercentage, 0.0f, 1.0f, 0.5f);


		if (OnCurtainClosing != null)
		{
			OnCurtainClosing(this);
		}
	}

	void OnClosed ()
	{
		SetState(MainRoomCurtainState.Closed);
	}


	void UpdateClosePercentage (float closePercentage)
	{
		this.closePercentage = closePercentage;

		UpdateCurtainMaterial(closePercentage);

		if (OnCurtainStateChanged != null)
		{
			OnCurtainStateChanged(this);
		}
	}

	public float GetClosePercentage ()
	{
		return closePercentage;
	}

	public MainRoomCurtain GetTwinCurtain ()
	{
		return curtainTwin;
	}


	void UpdateCurtainMaterial (float closePercentage)
	{
		curtainMaterial.SetFloat("_LightmapBlend", closePercentage);
	}
}
