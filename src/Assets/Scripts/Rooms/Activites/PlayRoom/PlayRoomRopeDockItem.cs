using UnityEngine;

public class PlayRoomRopeDockItem : MonoBehaviour {
	[SerializeField]
	private DockItem				dockItem;
	[SerializeField]
	private PlayRoomRope			playRoomRope;
	[SerializeField]
	private Renderer				ropeRenderer;
	[SerializeField]
	private AnimationCurve			animationCurve;

	void Start() {

		dockItem.OnItemReleased					+= HandleOnItemReleased;
		dockItem.OnItemBack						+= HandleOnItemBack;

		playRoomRope.OnActivityStarted			+= HandleOnActivityStarted;
		playRoomRope.OnActivityRefused			+= HandleOnActivityRefused;

	}

	private void HandleOnActivityRefused(RoomActivity RoomActivity) {

		dockItem.FlyBackToDock();

	}

	private void HandleOnActivityStarted(RoomActivity RoomActivity) {

		ScaleDown();
		FadeOut();

	}

	private void HandleOnItemBack() {
		iTween.Stop(this.gameObject);
		OnSetAlpha(1.0f);
	}

	private void HandleOnItemReleased() {

		playRoomRope.TryStart();

	}

	private void ScaleDown() {

		LeanTweenParams		tp				= new LeanTweenParams();
		tp.onComplete		= "OnDisappeared";
		tp.onCompleteTarget = gameObject;
		tp.animationCurve	= animationCurve;

		LeanTween.scale(gameObject, Vector3.zero, 0.5f, tp.ToHash());

	}

	void OnDisappeared() {
		dockItem.Respawn();
	}

	private void FadeOut() {

		iTween.Stop(this.gameObject);

		iTweenParams	p			= new iTweenParams();
		p.easeType					= iTween.EaseType.easeOutCubic;
		p.time						= 0.5f;
		p.from						= 1.0f;
		p.to						= 0.0f;
		p.onUpdate					= "OnSetAlpha";
		p.onUpdateTarget			= this.gameObject;

		iTween.ValueTo(this.gameObject, p.ToHash());

	}

	private void OnSetAlpha(float alpha) {

		Color	c	= ropeRenderer.material.color;
		c			= new Color(c.r, c.g, c.b, alpha);

		ropeRenderer.material.color			= c;

	}

}
