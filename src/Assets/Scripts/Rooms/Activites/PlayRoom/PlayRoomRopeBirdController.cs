using UnityEngine;
using System.Collections.Generic;

public class PlayRoomRopeBirdController : MonoBehaviour {

	private enum BirdState {
		Away,
		FlyingIn,
		OnStake,
		FlyingOut
	}

	[SerializeField]
	private PlayRoomRopeBird		bird;
	[SerializeField]
	private Transform				birdSitPosition;
	[SerializeField]
	private Transform				birdFlyOutPosition;

	[SerializeField]
	private List<LeanTweenPath>		birdFlyInPaths;
	[SerializeField]
	private List<LeanTweenPath>		birdFlyOutPaths;

	private RandomList<LeanTweenPath>	randomFlyInPaths;
	private RandomList<LeanTweenPath>	randomFlyOutPaths;

	private BirdState				birdState;

	void Start() {

		randomFlyInPaths	= new RandomList<LeanTweenPath>(birdFlyInPaths);
		randomFlyOutPaths	= new RandomList<LeanTweenPath>(birdFlyOutPaths);

	}

	private void SetBirdState(BirdState birdState) {

		this.birdState	= birdState;

	}

	private bool AssertBirdState(BirdState birdState) {

		return this.birdState	== birdState;

	}

	private LeanTweenPath GetRandomFlyInPath() {

		return randomFlyInPaths.GetAny();

	}

	private LeanTweenPath GetRandomFlyOutPath() {

		return randomFlyOutPaths.GetAny();

	}

	public void JumpBird() {

		if (AssertBirdState(BirdState.OnStake)) {
			bird.ShowJump();
		}

	}

	public void FlyInBird() {

		switch (birdState) {
			case BirdState.Away:
				FlyInBirdFromAway();
				break;
			case BirdState.FlyingOut:
				FlyOutBirdImmediately();
				FlyInBirdFromAway();
				break;
		}

	}

	public void FlyOutBird() {

		switch (birdState) {
			case BirdState.FlyingIn:
				FlyOutBirdIncoming();
				break;
			case BirdState.OnStake:
				FlyOutBirdFromStake();
				break;
		}

	}

	public void FlyOutBirdImmediately() {

		SetBirdState(BirdState.Away);

		LeanTween.cancel(bird.gameObject);
		bird.transform.position	= GetAwayPosition();

	}

	private void FlyInBirdFromAway() {

		SetBirdState(BirdState.FlyingIn);

		bird.ShowFly();

		LeanTweenParams		tp				= new LeanTweenParams();
		tp.easeType			= LeanTweenType.easeOutQuad;
		tp.onComplete		= "OnFlyInBird";
		tp.onCompleteTarget	= this.gameObject;

		LeanTweenPath	flyInPath	= GetRandomFlyInPath();

		LeanTween.cancel(bird.gameObject);
		LeanTween.move(bird.gameObject, flyInPath.vec3, 2.5f, tp.ToHash());

		RoomActivityController.GetController().GetSoundManager().Play("birdfly", 1f);

	}

	private void OnFlyInBird() {

		SitBird();

	}

	private void SitBird() {

		LeanTweenParams		tp				= new LeanTweenParams();
		tp.delay			= 1.0f;
		tp.easeType			= LeanTweenType.easeInOutQuart;
		tp.onComplete		= "OnSitBird";
		tp.onCompleteTarget	= this.gameObject;

		LeanTween.cancel(bird.gameObject);
		LeanTween.move(bird.gameObject, birdSitPosition.position, 0.5f, tp.ToHash());

	}

	private void OnSitBird() {

		SetBirdState(BirdState.OnStake);

		bird.ShowIdle();		

	}

	private void FlyOutBirdFromStake() {

		SetBirdState(BirdState.FlyingOut);

		bird.ShowFly();

		LeanTweenParams		tp				= new LeanTweenParams();
		tp.easeType			= LeanTweenType.easeInSine;
		tp.onComplete		= "OnFlyOutBird";
		tp.onCompleteTarget	= this.gameObject;

		LeanTweenPath	flyOutPath	= GetRandomFlyOutPath();

		LeanTween.cancel(bird.gameObject);
		LeanTween.move(bird.gameObject, flyOutPath.vec3, 3.0f, tp.ToHash());

		RoomActivityController.GetController().GetSoundManager().Play("birdfly", 1f);

	}

	private void FlyOutBirdIncoming() {

		SetBirdState(BirdState.FlyingOut);

		bird.ShowFly();

		LeanTweenParams		tp				= new LeanTweenParams();
		tp.easeType			= LeanTweenType.easeInSine;
		tp.onComplete		= "OnFlyOutBird";
		tp.onCompleteTarget = this.gameObject;

		LeanTween.cancel(bird.gameObject);
		LeanTween.rotateX(bird.gameObject, 330.0f, 1.0f);
		LeanTween.move(bird.gameObject, birdFlyOutPosition.position, 2.0f, tp.ToHash());

	}

	private Vector3 GetAwayPosition() {

		return birdFlyInPaths[0].vec3[0];

	}

	private void OnFlyOutBird() {

		SetBirdState(BirdState.Away);

		bird.transform.position	= GetAwayPosition();

	}

}
