/*
 * Shows one promoted app as a button with a name and an image. It stays hidden at zero scale until
 * ShowButton grows it to 0.8 over 0.3 seconds, and a click opens the app URL when one was set.
 */
using UnityEngine;

public class PromothionButton : MonoBehaviour {

	Transform image;
	tk2dMultiFontTextMesh nameText;
	string appUrl;
	// Use this for initialization
	void Start ()
	{
		image = transform.Find("Image");
		nameText = transform.Find("text").GetComponent<tk2dMultiFontTextMesh>();
		transform.localScale = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void SetName(string name)
	{
		// Finds the text child on demand, so the name can be set even before Start has run.
		if (!nameText)
			nameText = transform.Find("text").GetComponent<tk2dMultiFontTextMesh>();
		
		nameText.text = name;
		nameText.Commit();
	}
	
	public void SetImage(Texture texture)
	{
		image.GetComponent<TexturePlane>().UpdateNow();
		image.renderer.material.mainTexture = texture;
	}
	
	public void SetAppUrl(string url)
	{
		appUrl = url;
	}
	
	public void ShowButton()
	{
		iTweenParams param = new iTweenParams();
		param.time = 0.3f;
		param.scale = new Vector3(0.8f, 0.8f, 1f);
		param.easeType = iTween.EaseType.easeOutBack;
		iTween.ScaleTo(gameObject, param.ToHash());	
	}
	
	void OnSwipeContainerItemClick() {
		if (appUrl != null) {
			Application.OpenURL(appUrl);
		}
		Debug.Log("OnSwipeContainerItemClick");
	}
}
