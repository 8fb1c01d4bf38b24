/*
 * Walks a snail along one of several paths, hides it, and repeats. Each walk picks a random path
 * and direction, turns the model to match and tweens along the path over that entry's time. At the
 * end the snail is hidden for 40 seconds before walking again. A touch pauses the tween while the
 * snail ducks into its shell for 3 seconds; it then comes out and resumes 0.6 seconds later.
 */
using UnityEngine;

[System.Serializable]
public class SnailMoveData
{
	public LeanTweenPath path;
	public float time;
	/// <summary>
	/// Euler angles applied to the input detector's transform when the path runs forward;
	/// revertlocalRotation is used when it runs backwards.
	/// </summary>
	public Vector3 localRotation;
	public Vector3 revertlocalRotation;
}


public class MainRoomSnail : MonoBehaviour 
{	
	[SerializeField]
	SnailMoveData[] moveDataList;
	
	[SerializeField]
	Renderer snailRender;

	UnityInputDetectorBehaviour inputDetector;
	Animator animator;

	bool isVisible;
	
	
	void Start () 
	{		
		animator = GetComponentInChildren<Animator>();
		inputDetector = GetComponentInChildren<UnityInputDetectorBehaviour>();
		inputDetector.OnTouchAndRelease += OnTouch;

		StartWalking();
	}

	void StartWalking ()
	{
		Show();
		animator.Play("SnailWalk");
		SelectPath();
	}
	
	void OnTouch (UnityInputDetectorTouch touch)
	{
		// Unsubscribing here and resubscribing in RestartWalking ignores further touches until the
		// snail is walking again.
		inputDetector.OnTouchAndRelease -= OnTouch;
		PauseWalking();
	}


	void PauseWalking ()
	{
		LeanTween.pause(gameObject);
		animator.Play("SnailJumpIntoShell");

		RoomActivityController.GetController().GetSoundManager().PlayOneShot("snail", 1.0f);
		Invoke("ComeOut", 3.0f);
	}

	void ComeOut ()
	{
		animator.Play("SnailOutofShell");
		Invoke("RestartWalking", 0.6f);
	}

	void RestartWalking ()
	{
		LeanTween.resume(gameObject);
		animator.Play("SnailWalk");
		inputDetector.OnTouchAndRelease += OnTouch;
	}
	
	
	void SelectPath ()
	{
		int selectedIndex =  Random.Range(0, moveDataList.Length);
		SnailMoveData moveData = moveDataList[selectedIndex];

		float randomValue = Random.Range(0.0f, 1.0f);
		// About half the walks run the path backwards.
		bool isReverted = randomValue > 0.5f;

		LTBezierPath ltPath = new LTBezierPath(moveData.path.vec3);

		if (isReverted)
		{
			ltPath = RevertPath(moveData.path);
			UpdateRotation(moveData.revertlocalRotation);
		}
		else
		{
			UpdateRotation(moveData.localRotation);
		}
		var moveParam = new LeanTweenParams( );
		moveParam.onComplete = "Hide";
		moveParam.onCompleteTarget = gameObject;
		LeanTween.move(gameObject, ltPath.pts, moveData.time, moveParam.ToHash( ));
		
		
	}
	
	/// <summary>
	/// Reverses the point order: with four points a, b, c, d the result is d, c, b, a.
	/// </summary>
	LTBezierPath RevertPath (LeanTweenPath path)
	{
		int length = path.vec3.Length;
		Vector3[] revertData = new Vector3[length];		
				
		for (int i = 0; i<length; i++)
		{
			revertData[i] = path.vec3[length-i-1];
		}
		
		LTBezierPath ret = new LTBezierPath(revertData);
		return ret;
	}



	void UpdateRotation (Vector3 localRotation)
	{
		Quaternion localRotationQuaternion = inputDetector.transform.localRotation;
		localRotationQuaternion.eulerAngles = localRotation;
		inputDetector.transform.localRotation = localRotationQuaternion;
	}
	
	void Hide ()
	{	
		Renderer[] renders = GetComponentsInChildren<Renderer>();
		foreach(Renderer render in renders)
		{
			render.enabled = false;
		}
		inputDetector.enabled = false;
		animator.Play("Empty");
		Invoke("StartWalking", 40.0f);
	}

	void Show ()
	{	
		Renderer[] renders = GetComponentsInChildren<Renderer>();
		foreach(Renderer render in renders)
		{
			render.enabled = true;
		}
		inputDetector.enabled = true;
	}
	
	public bool IsVisible ()
	{
		return isVisible;
	}
	
	
	void Update () 
	{
		// Cached each frame from whether any camera renders the snail's renderer.
		isVisible = snailRender.isVisible;
	}
}
