/*
 * Runs a frog's loop of states, moved on by touches, the pet's distance and LeanTween completion
 * callbacks named by string on this GameObject. A tap in the tree makes it jump to a water landing
 * point at least 1 unit from the pet. It then sinks and fades, swims to the climbing stone
 * farthest from the pet, and hops onto it. On the stone it croaks at random intervals until the
 * pet comes within 1.5 units. It then jumps off, runs forward for 5 s and reappears in the tree.
 * Update acts only in the IdleOnStone and RunAway states; the rest is chained by tweens and jump
 * callbacks.
 */
using UnityEngine;

public class BathRoomFrog : MonoBehaviour {
	private BathRoomFrogStatus status;
	private BathRoomJumpingAbility jumpingAbility;
	[SerializeField] private Animator frogAnimator;
	[SerializeField] private Transform positionInTree;
	[SerializeField] private Transform hidePositionInTree;
	[SerializeField] private Renderer frogRenderer;
	/// <summary>
	/// Units per second while running away; 5 s of running covers 10 units.
	/// </summary>
	private float runAwaySpeed = 2.0f;
	private Vector3 startSize;
	/// <summary>
	/// Set in OnSwimToLandPoint; its children ClaimbStartPos, TotoPos and JumpAwayPos are looked up
	/// by name.
	/// </summary>
	private Transform climbToPoint;
	/// <summary>
	/// Negative countdown to the next croak, refilled with 3..7 s each time it runs out.
	/// </summary>
	private float accCroakTime;
	private float accRunAwayTime;
	private Vector3 curLandPoint;
	/// <summary>
	/// Reset in OnAppeared, so only the first water contact of each trip splashes.
	/// </summary>
	private bool waterSplashPlayed;
	private SoundManager soundManager;
	/// <summary>
	/// 蛙缓慢向水底游动时沉入水底的高度（负值）
	/// </summary>
	public float swimDepthUnderWater = 0.3f;
	public BathRoomFrogStatus Status{
		get{
			return status;
		}
	}

	public delegate void FrogEventHandler();
	public event FrogEventHandler onFrogInTreeTouched;
	// Use this for initialization
	void Start () {
		status = BathRoomFrogStatus.IdleInTree;
        soundManager = BathRoomMain.Instance().soundManager;
		jumpingAbility = this.gameObject.GetComponent<BathRoomJumpingAbility>();
		jumpingAbility.onJumpingFinished += OnJumpingFinished;
		gameObject.GetComponent<UnityInputDetectorBehaviour> ().OnTouch += OnTouched;
		// The original collider size is kept to restore after the trip's temporary shrink.
		startSize = gameObject.GetComponent<BoxCollider> ().size;
		ChangeColorBlendFactor (0);
	}
	
	// Update is called once per frame
	void Update () {
		switch(status){
		case BathRoomFrogStatus.IdleOnStone:
			this.IdleOnStone();
			break;
		case BathRoomFrogStatus.RunAway:
			this.RunAway();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// 蛙站在石头上么么闲
	/// </summary>
	private void IdleOnStone(){
		if (accCroakTime < 0) {
			accCroakTime += Time.deltaTime;
			if(accCroakTime >= 0){
				accCroakTime = - Random.Range(3.0f, 7.0f);
				frogAnimator.CrossFade("Croak",0.1f);
				soundManager.PlayOneShot ("frogcroak", 1f);
			}
		}
		// Any time the pet comes within 1.5 units, the frog switches to JumpOffStone, so Update
		// stops calling this and the escape starts once.
		var toto = BathRoomMain.Instance().pet;
		Vector3 totoPos = toto.transform.position;
		if (Vector3.Distance(totoPos, transform.position) < 1.5f) {
			status = BathRoomFrogStatus.JumpOffStone;
			frogAnimator.CrossFade("Surprised",0.1f);
            soundManager.PlayOneShot("frogscared", 1f);
            Invoke("StartJumpAway", 1.30f);
		}
	}

	private void StartJumpAway(){
		// Tells the pet through SendMessage that the frog is jumping away.
		BathRoomMain.Instance().pet.SendMessage("OnAnimationEvent", "OnFrogJumpAway");
		var point = climbToPoint.Find("JumpAwayPos");
		LeanTweenParams p = new LeanTweenParams();
		p.easeType = LeanTweenType.linear;
		p.onCompleteTarget = this.gameObject;
		p.onComplete = "OnJumpedToRunAwayPos";
		LeanTween.move(this.gameObject, point.position, 0.5f, p.ToHash());
		frogAnimator.CrossFade ("Jump",0.1f);
        soundManager.PlayOneShot("frogjumpaway", 1f);
    }
	/// <summary>
	/// 蛙短距离逃跑
	/// </summary>
	private void RunAway(){
		if (accRunAwayTime < 0) {
			// Moves along the current facing at runAwaySpeed until the 5 s countdown ends.
			transform.position += transform.forward * runAwaySpeed * Time.deltaTime;
			accRunAwayTime += Time.deltaTime;
			if(accRunAwayTime >= 0){
				BathRoomMain.Instance().bathRoomPlayingWithFrog.HideTreeHoleDraggingCollider();
				BathRoomMain.Instance().bathRoomPlayingWithFrog.PushToysInHole();
				status = BathRoomFrogStatus.IdleInTree;
				// Snaps to the hidden spot, then tweens up to the visible tree position in 0.2 s;
				// OnAppeared finishes the return.
				transform.position = hidePositionInTree.position;
				transform.forward = positionInTree.forward;

				LeanTweenParams p = new LeanTweenParams();
				p.easeType = LeanTweenType.linear;
				p.onCompleteTarget = this.gameObject;
				p.onComplete = "OnAppeared";
				LeanTween.move(this.gameObject, positionInTree.position, 0.2f, p.ToHash());
				frogAnimator.CrossFade("Jump",0.1f);
			}
		}
	}


	private void OnAppeared(){
		transform.position = positionInTree.position;
		transform.forward = positionInTree.forward;

		frogAnimator.CrossFade("Croak",0.1f);
        soundManager.PlayOneShot("frogcroak", 1f);
        waterSplashPlayed = false;
		SetColliderSize (startSize);
	}

	private void OnTouched(UnityInputDetectorTouch touch){
		// The tween check ignores taps while the frog is still rising into the tree.
		if (status == BathRoomFrogStatus.IdleInTree && !LeanTween.isTweening(gameObject)) {
			Vector3 totoPos = BathRoomMain.Instance().pet.transform.position;
			// Landing points within 1 unit of the pet are excluded; if none remain, the zero
			// vector is used.
			curLandPoint = BathRoomMain.Instance().environmentData.GetRandomPosition(totoPos,1.0f, BathRoomPointsType.FrogLandsPoint);
			jumpingAbility.StartJump(curLandPoint, new Vector3(0.0f, -9.8f, 0.0f));
			frogAnimator.CrossFade("JumpToWater",0.1f);

			status = BathRoomFrogStatus.JumpToWater;
			// The collider stays shrunk for the whole trip and is restored in OnAppeared.
			SetColliderSize(new Vector3(0.5f,0.5f,0.5f));
			BathRoomMain.Instance().bathRoomPlayingWithFrog.ShowTreeHoleDraggingCollider();
            if (onFrogInTreeTouched != null) {
                onFrogInTreeTouched();
            }
        } else if ( status == BathRoomFrogStatus.IdleOnStone) {
			// A tap on the frog while it sits on the stone hands the stone's TotoPos to
			// BathRoomMain to start the frog activity.
			BathRoomMain.Instance().StartFrogActivity(climbToPoint.Find ("TotoPos").position);
		}
		
	}

	private void OnJumpingFinished(){
		status = BathRoomFrogStatus.Swim;

		Vector3 targetPos = curLandPoint;
		// Sinks below the landing point: a point at y 0 becomes y -0.3 by default.
		targetPos.y -= swimDepthUnderWater;
		SwimTo(targetPos, 2.5f, "OnSwimToLandPoint");
		ChangeColorBlendFactor (1);
	}

	private void SwimTo(Vector3 targetPos, float duration, string completeCallback){
		// Faces the target before the linear tween, since the swim animation moves forward.
		transform.forward = (targetPos - transform.position).normalized;
		LeanTweenParams p = new LeanTweenParams();
		p.easeType = LeanTweenType.linear;
		p.onCompleteTarget = this.gameObject;
		p.onComplete = completeCallback;
		LeanTween.move(this.gameObject, targetPos, duration, p.ToHash());
		frogAnimator.CrossFade ("Swim",0.1f);
	}

	private void OnSwimToLandPoint(){
		// 找一块离宠物最远的石头
		Vector3 toto = BathRoomMain.Instance().pet.transform.position;
		// The stone is the one farthest from the pet at the moment the frog reaches its landing
		// point.
		climbToPoint = BathRoomMain.Instance().environmentData.GetFarthestRandomPoint(toto, BathRoomPointsType.FrogClaimbToPoint);

		// 起点
		var startPoint = climbToPoint.Find("ClaimbStartPos");
		Vector3 targetPos = startPoint.position;
		SwimTo(targetPos,2.5f,"OnSwimNextToStone");
	}
	private void OnSwimNextToStone(){
		// Clears the underwater fade as the frog leaves the water.
		ChangeColorBlendFactor (0);
		status = BathRoomFrogStatus.ClaimbToStone;
		var startPoint = climbToPoint.Find("ClaimbStartPos");
		transform.position = startPoint.position;
		transform.forward = startPoint.forward;
		LeanTweenParams p = new LeanTweenParams();
		p.easeType = LeanTweenType.linear;
		p.onCompleteTarget = this.gameObject;
		p.onComplete = "OnMovedToStone";
		LeanTween.move(this.gameObject, climbToPoint.position, 0.5f, p.ToHash());
		frogAnimator.Play("Jump");

		Vector3 splashPos = transform.position;
		// The splash is placed at a fixed height near the water surface rather than at the frog's
		// depth.
		splashPos.y = -0.02f;
		BathRoomMain.Instance().effectsManager.PlaySingleEffect(BathRoomEffectsType.FrogJumpingSplash,splashPos);
        soundManager.PlayOneShot("frogjumpout", 1f);
    }

	private void OnMovedToStone(){
		status = BathRoomFrogStatus.IdleOnStone;
		frogAnimator.CrossFade("Idle",0.1f);
		// The first croak comes 3..7 s after landing.
		accCroakTime = -Random.Range(3.0f,7.0f);
	}

	private void OnJumpedToRunAwayPos(){
		// Starts the 5 s run that RunAway counts up to zero.
		accRunAwayTime = -5.0f;
		status = BathRoomFrogStatus.RunAway;
	}
	private void SetColliderSize(Vector3 size){
		gameObject.GetComponent<BoxCollider> ().size = size;
	}

	private void OnCollisionEnter(Collision col){
		if (col.collider.name.Equals ("WaterCollider") && !waterSplashPlayed) {
			waterSplashPlayed = true;
			Vector3 pos = transform.position;
			pos.y = 0.01f;
			BathRoomMain.Instance().effectsManager.PlaySingleEffect(BathRoomEffectsType.FrogJumpingSplash, pos);
			soundManager.PlayOneShot ("frogjumpintowater", 0.7f);
		}
	}

	/// <summary>
	/// 设置颜色混合因子
	/// </summary>
	/// <param name="factor">Factor.</param>
	private void ChangeColorBlendFactor(float factor){
		// 0 is used in the tree and on the stone, 1 while swimming; values are clamped to that
		// range.
		factor = Mathf.Clamp01 (factor);

		// Writing to sharedMaterial changes the value for every renderer using that material.
		frogRenderer.sharedMaterial.SetFloat ("_FadeFactor", factor);
	}
}
