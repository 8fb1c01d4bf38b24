using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A reworked version of the script to load and display promotions.
/// This script must reside on the ScreenPromotion prefab.
/// Some things like the loading animation had to be moved to the prefab to minimize potential errors.
/// </summary>
public class ScreenPromotionScript2 : MonoBehaviour
{
	private enum ScreenState
	{
		SCREENEMPTY,
		SCREENFULL
	}
	
	/// <summary>
	/// Selects how the screen appears once the image has loaded; Update consumes it once and resets
	/// it to None.
	/// </summary>
	private enum WaitState
	{
		None,
		WaitForLoadAndAnimate,
		WaitForLoadAndShowImmediately
	}
	
	private CrossPromotionScript2 crossPromotionScript;
	private MainScreenOverlay overlay;
	private WaitState waitState = WaitState.None;
	private ScreenState state = ScreenState.SCREENEMPTY;
	private PromotionScene promotionScene;
	
	// Use this for initialization
	void Awake ()
	{
		// Rewinds the animation to its first frame so nothing shows before an image is in place.
		AnimationHelper.SetToPercentage(animation, 0.00f);
	}
	
	void Start ()
	{
		crossPromotionScript = (CrossPromotionScript2) FindObjectOfType(typeof(CrossPromotionScript2));
		GetComponent<UnityInputDetectorBehaviour>().OnTouch += OnTouch;
		promotionScene = UnityObjectHelper.FindObjectByType<PromotionScene>();
		LoadingAnimation(true);
		ShowScreen();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Retried every frame until an image is set. A null texture destroys this screen instead
		// of leaving an empty one.
		if(crossPromotionScript != null && crossPromotionScript.hasLoaded && state == ScreenState.SCREENEMPTY)
		{
			LoadImage();
		}
		if(IsLoaded())
		{
			switch(waitState)
			{
				case WaitState.WaitForLoadAndAnimate:
					LoadCustomText();
					// Text is applied just before the screen appears, after the image is in place.
					AnimationHelper.SetToPercentageAndPlay(animation, 0.00f);
					waitState = WaitState.None;
					break;
				
				case WaitState.WaitForLoadAndShowImmediately:
					LoadCustomText();
					AnimationHelper.SetToPercentageAndPlay(animation, 1.00f);
					waitState = WaitState.None;
					break;
			}
		}
	}
	
	private void OnTouch(UnityInputDetectorTouch t)
	{
		// (in the maker's overlay there is no promotion list: the overlay opens its promo page)
		if(IsLoaded() && promotionScene != null)
		{
			promotionScene.SlideIn();
		}
	}
	
	private void LoadCustomText()
	{
		string _moreAppsText = CrossPromotionScript2.GetCustomTextForLanguage(Application.systemLanguage, "moreapps");
		// Null or empty text leaves the prefab's own text in place.
		if(_moreAppsText != null && _moreAppsText.Length > 0)
		{
			List<tk2dMultiFontTextMesh> fontTexts = new List<tk2dMultiFontTextMesh>(GetComponentsInChildren<tk2dMultiFontTextMesh>());
			foreach(tk2dMultiFontTextMesh text in fontTexts)
			{
				text.text = _moreAppsText;
				text.Commit();	
			}
			
			List<tk2dTextMesh> textMeshes = new List<tk2dTextMesh>(GetComponentsInChildren<tk2dTextMesh>());
			foreach(tk2dTextMesh textmesh in textMeshes)
			{
				textmesh.text = _moreAppsText;
				textmesh.Commit();
			}
		}
	}
	
	private void LoadImage()
	{
		Texture2D texture = crossPromotionScript.GetPromotionalTexture();
		
		if(texture != null)
		{
			// Both lookups go through this object's name, so the name must be unique in the scene.
			GameObject promoGo = GameObject.Find(name + "/PromotionalImage");
			promoGo.GetComponent<TexturePlane>().UpdateNow();
			promoGo.renderer.sharedMaterial.mainTexture = texture;
			LoadingAnimation(false);
			promoGo.renderer.enabled = true;
			state = ScreenState.SCREENFULL;
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	private void LoadingAnimation(bool turnOn)
	{
		GameObject loadingImage = GameObject.Find(name + "/LoadingImage");
		if(turnOn)
		{
			Debug.Log("PlayAnimation");
			loadingImage.renderer.enabled = true;
			loadingImage.GetComponent<tk2dAnimatedSprite>().Play();
		}
		else
		{
			Debug.Log("StopAnimation");
			loadingImage.renderer.enabled = false;
		}
	}
	
	public bool IsLoaded()
	{
		return state == ScreenState.SCREENFULL;
	}
	
	public void PlayScreenAnimation()
	{
		waitState = WaitState.WaitForLoadAndAnimate;
	}
	
	public void ShowScreen()
	{
		// A texture that is already available shows the screen at its end frame; otherwise the
		// animation plays from the start after loading.
		if(crossPromotionScript.GetPromotionalTexture() != null)
		{waitState = WaitState.WaitForLoadAndShowImmediately;}
		else
		{waitState = WaitState.WaitForLoadAndAnimate;}
	}
	
	// A sound is played when the animation is at a certain frame.
	void OnScreenAnimation()
	{
		// Needs a child named PopUpSound with an AudioSource.
		transform.FindChild("PopUpSound").audio.Play(); // Play popup sound
	}
}
