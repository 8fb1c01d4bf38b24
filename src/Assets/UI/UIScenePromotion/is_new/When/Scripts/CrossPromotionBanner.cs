/*
 * Closes the promotion scene when its Cross child is touched, or when Escape is released while the
 * scene is on screen. Also writes the promotion title into every text mesh under the banner.
 */
using UnityEngine;

public class CrossPromotionBanner : MonoBehaviour {
	private MainScreenOverlay overlay;
	private PromotionScene promotionScene;
	tk2dMultiFontTextMesh[] titles;	
	bool canPress = true;
	// Use this for initialization
	void Start () {
		transform.Find("Cross").GetComponent<UnityInputDetectorBehaviour>().OnTouch += OnTouch;
		
		titles = transform.GetComponentsInChildren<tk2dMultiFontTextMesh>();
		
		overlay = (MainScreenOverlay)FindObjectOfType(typeof(MainScreenOverlay));
		promotionScene = (PromotionScene)FindObjectOfType(typeof(PromotionScene));
	}
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (promotionScene.IsOnScreen())
			{
				// OnTouch ignores its argument, so null is passed for the key press.
				OnTouch(null);
			}
		}
	}
	
	void OnTouch (UnityInputDetectorTouch touch)
	{
		promotionScene.DisableLoadImage();
		promotionScene.SlideOut();
	}
	
	public void SetTitle()
	{
		string title = string.Empty;
		CrossPromotionScript2 script = UnityObjectHelper.FindObjectByType<CrossPromotionScript2>();
		
		// An empty title from the promotion data falls back to a fixed default heading.
		if (script.GetPromotionTitle() == string.Empty)
		{
			title = "More ZenleTix Games";
		}
		else
		{
			title = script.GetPromotionTitle();
		}
		
		
		// Requires Start to have run, since titles is filled there.
		foreach (var text in titles)
		{
			text.text = title;
			text.Commit();
			
		}
	}
}
