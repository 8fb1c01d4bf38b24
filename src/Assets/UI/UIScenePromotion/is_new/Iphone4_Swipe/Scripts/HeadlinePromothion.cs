/*
 * Shows one promoted app as a headline entry with a name, headline text and an image. It stays
 * hidden at zero scale until ShowButton grows it to full size over 0.3 seconds, and a click opens
 * the stored app URL if one was set. The text and image setters use children looked up in Start,
 * so they must be called after Start has run.
 */
using UnityEngine;

public class HeadlinePromothion : MonoBehaviour {
	tk2dMultiFontTextMesh headlineText;
	Transform image;
	tk2dMultiFontTextMesh nameText;
	string appUrl;
	// Use this for initialization
	void Start () {
		nameText = transform.Find("name").GetComponent<tk2dMultiFontTextMesh>();
		image = transform.Find("Image");
		headlineText = transform.Find("headline").GetComponent<tk2dMultiFontTextMesh>();
		transform.localScale = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetName(string name) {
		nameText.text = name;
		nameText.Commit();
	}
	
	public void SetTitle(string title)
	{
		headlineText.text = title;
		headlineText.Commit();
	}
	
	public void SetImage(Texture texture) {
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
		param.scale = Vector3.one;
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
