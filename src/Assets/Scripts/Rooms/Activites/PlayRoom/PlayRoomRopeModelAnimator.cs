using UnityEngine;

public class PlayRoomRopeModelAnimator : MonoBehaviour {
	[SerializeField]
	Renderer ropeRenderer;
	
	void Start() {
		
	}
	
	public void FadeIn() {
		Fade(true);
	}
	
	public void FadeOut() {
		Fade(false);
	}
	
	public void FadeOutImmediately() {
		OnSetAlpha(0.0f);
		OnFadeOutComplete();
	}
	
	private void Fade(bool fadeIn) {
		
		iTween.Stop(this.gameObject);
		
		float alpha	= ropeRenderer.material.color.a;
		
		iTweenParams	p			= new iTweenParams();
		p.easeType					= iTween.EaseType.easeOutCubic;
		p.time						= 0.8f;
		p.from						= alpha;
		p.to						= fadeIn ? 1.0f : 0.0f;
		p.onUpdate					= "OnSetAlpha";
		p.onUpdateTarget			= this.gameObject;
		
		if (!fadeIn) {
			p.onComplete			= "OnFadeOutComplete";
			p.onCompleteTarget		= this.gameObject;
		}
		else {
			ToggleRenderer(true);
		}
		
		iTween.ValueTo(this.gameObject, p.ToHash());
		
	}
	
	private void OnSetAlpha(float alpha) {
		
		Color	c	= ropeRenderer.material.color;
		c			= new Color(c.r, c.g, c.b, alpha);
		
		ropeRenderer.material.color			= c;
		
	}
	
	private void OnFadeOutComplete() {
		ToggleRenderer(false);
	}

	private void ToggleRenderer(bool isEnabled) {
		ropeRenderer.enabled	= isEnabled;
	}

}
