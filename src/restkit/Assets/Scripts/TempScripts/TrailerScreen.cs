using UnityEngine;

// The old promotion scene's trailer: a picture that pops in and, clicked in the swipe container, opens the trailer's address.
public class TrailerScreen : MonoBehaviour
{
	private string url;

	private void Start()
	{
		transform.localScale = Vector3.zero;
	}

	public void SetUrl(string url)
	{
		this.url = url;
	}

	public void SetImage(Texture2D texture)
	{
		renderer.material.mainTexture = texture;
	}

	public void ShowButton()
	{
		iTweenParams param = new iTweenParams();
		param.time = 0.3f;
		param.scale = Vector3.one;
		param.easeType = iTween.EaseType.easeOutBack;
		iTween.ScaleTo(gameObject, param.ToHash());
	}

	void OnSwipeContainerItemClick()
	{
		if (url != null)
		{
			Application.OpenURL(url);
		}
	}
}
