using UnityEngine;

public class PlayRoomRopeStake : MonoBehaviour {
	[SerializeField]
	private GameObject stakeModel;
	[SerializeField]
	private NavMeshObstacle stakeObstacle;
	
	[SerializeField]
	private float stakeAnimationDelay;

	public delegate void PlayRoomRopeStakeHandler (PlayRoomRopeStake ropeStake);
	public event PlayRoomRopeStakeHandler	OnRopeStakeShow;
	public event PlayRoomRopeStakeHandler	OnRopeStakeHide;

	void Start() {
		
	}

	public void ShowStake() {
		
		EnableObstacle();
		AnimateStake(true);
		
	}

	public void HideStake() {
		
		AnimateStake(false);
		
	}

	public void HideStakeImmediately() {

		DisableObstacle();

		stakeModel.transform.localScale	= Vector3.zero;

	}

	private void EnableObstacle() {

		ToggleObstacle(true);

	}

	private void DisableObstacle() {

		ToggleObstacle(false);

	}

	private void ToggleObstacle(bool isEnabled) {

		stakeObstacle.enabled	= isEnabled;

	}

	private void OnShowStake() {
		
		if (OnRopeStakeShow != null) {
			OnRopeStakeShow	(this);
		}
		
	}

	private void OnHideStake() {
		
		DisableObstacle();

		if (OnRopeStakeHide != null) {
			OnRopeStakeHide	(this);
		}
		
	}
	
	private void AnimateStake(bool animateIn) {
		
		LeanTween.cancel(stakeModel);

		LeanTweenParams	tp				= new LeanTweenParams();
		tp.orientToPath					= false;
		tp.delay						= stakeAnimationDelay;
		tp.easeType						= (animateIn)? LeanTweenType.easeOutBack : LeanTweenType.easeInBack;
		tp.onCompleteTarget				= gameObject;
		tp.onComplete					= (animateIn)? "OnShowStake" : "OnHideStake";
		
		Vector3		scale				= (animateIn)? Vector3.one : Vector3.zero;
		
		LeanTween	.scale(stakeModel, scale, 0.5f, tp.ToHash());
		
	}
	
}
