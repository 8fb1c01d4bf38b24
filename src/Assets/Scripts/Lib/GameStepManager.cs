/*
 * Runs a scene's GameStepInfo objects in ascending id order through three cameras of its own:
 * behind, middle and front. Initialize collects and sorts the steps, silences their cameras and
 * builds the shared cameras. Each StepComplete then takes the next step, sends it PrepareStep,
 * moves the shared cameras onto that step's cameras, and sends StartStep once the move ends.
 * Initialize waits for Start if called earlier, and OnStepsCompleted is dispatched when no steps
 * remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameStepManager : DispatchingMonoBehaviour
{
	private List<GameStepInfo> steps;
	private bool initialized = false;
	private GameStepInfo currentStep;
	private float stepWidth = 0.0f;
	private bool started = false;
	private bool initOnStart = false;
	private uint initStep;
	private int startAtStep = -1;
	private Camera frontCamera;
	private Camera behindCamera;
	private Camera midCamera;
	private bool useCallback = false;
	private bool callbackReceived = false;

	public GameStepManager()
	{
	}
	
	// Use this for initialization
	void Awake ()
	{	
		Debug.Log("GameStepManager awake");
	}
	
	void Start()
	{
		started = true;
		if(initOnStart)
		{
			this.Initialize(initStep);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// A call made before Start is stored and replayed by Start, and calls after the first full run
	/// return at once. startStep counts entries dropped from the front of the id-sorted list, so 2
	/// skips the two lowest ids.
	/// </summary>
	public void Initialize(uint startStep)
	{
		if(initialized)
		{
			return;
		}
		
		if(!started)
		{
			initStep = startStep;
			initOnStart = true;
			return;
		}
		FindSteps();
		initialized = true;

		if(startStep > 0)
		{
			steps.RemoveRange(0,(int)startStep);
		}

		PrepareCameras();
		StepComplete();
	}
	
	private void FindSteps()
	{
		GameStepManager firstManager = GameObject.FindObjectOfType(typeof(GameStepManager)) as GameStepManager;
		GameStepInfo[] foundSteps = GameObject.FindObjectsOfType(typeof(GameStepInfo)) as GameStepInfo[];
		steps = new List<GameStepInfo>(foundSteps);
		steps.Sort(SortSteps);
		// Each step's own cameras are disabled, untagged and lose their AudioListener, so only the
		// manager's cameras render and hear.
		foreach(GameStepInfo step in  steps)
		{
			List<Camera> cameras = new List<Camera>();
			cameras.Add(step.camera);
			cameras.Add(step.frontCamera);
			cameras.Add(step.behindCamera);
			
			foreach(Camera camera in cameras)
			{
				if(camera != null)
				{
					camera.enabled = false;
					camera.tag = string.Empty;
					AudioListener l = camera.GetComponent<AudioListener>();
					if(l != null)
					{
						l.enabled = false;
					}
				}
			}
		}
	}
	
	private void PrepareCameras()
	{
		// The cameras are created once. The middle one carries the AudioListener and the
		// MainCamera tag, and depths 0, 1 and 2 give the same layering GameStepInfo sets in the
		// editor.
		if(midCamera == null)
		{
			GameObject obj = new GameObject();
			midCamera = obj.AddComponent<Camera>();
			obj.AddComponent<AudioListener>();
			
			obj = new GameObject();
			frontCamera = obj.AddComponent<Camera>();
			frontCamera.clearFlags = CameraClearFlags.Depth;
			frontCamera.depth = 2;
	
			midCamera.depth = 1;
			midCamera.clearFlags = CameraClearFlags.Depth;
			midCamera.tag = "MainCamera";
			
			obj = new GameObject();
			behindCamera = obj.AddComponent<Camera>();
			behindCamera.depth = 0;
		}
		if(steps.Count == 0)
		{
			return;
		}
		GameStepInfo step = steps[0];
		CopyCameraViewSettings(step.frontCamera, frontCamera);
		CopyCameraViewSettings(step.camera, midCamera);		
		CopyCameraViewSettings(step.behindCamera, behindCamera);		

	}
	
	private void CopyCameraViewSettings(Camera from, Camera to)
	{
		// warning: copy camera doesn't work
		if(from != null)
		{
			to.orthographic = from.orthographic;
			to.orthographicSize = from.orthographicSize;
			to.fieldOfView = from.fieldOfView;
		}
		else
		{
			// A step without this camera leaves the matching manager camera switched off.
			to.enabled = false;
		}
		
	}
	
	private int SortSteps(GameStepInfo a, GameStepInfo b)
	{
		if(a.id > b.id)
		{
			return 1;
		}
		if(a.id < b.id)
		{
			return -1;
		}
		return 0;
	}
	
	public void StepComplete()
	{
		if(steps.Count > 0)
		{
			currentStep = steps[0];
			steps.RemoveAt(0);
			currentStep.gameObject.SendMessage("PrepareStep");
			
			// Only the first MoveToNextCamera call that tweens takes the OnTween completion,
			// because it clears useCallback. A null target returns before clearing it, which
			// passes the completion on to the next camera.
			useCallback = true;
			callbackReceived = false;
			MoveToNextCamera(frontCamera, currentStep.frontCamera,currentStep.doTransition, "OnFrontTweenUpdate");
			MoveToNextCamera(behindCamera, currentStep.behindCamera, currentStep.doTransition, "OnBehindTweenUpdate");
			MoveToNextCamera(midCamera, currentStep.camera, currentStep.doTransition, "OnNormalTweenUpdate");
			
			// Without a transition no tween calls OnTween back, so it is called here directly.
			if(!currentStep.doTransition)
			{
				this.OnTween();
			}
			
		}
		else
		{
			this.DispatchMessage("OnStepsCompleted", null);
		}

	}
	
	private void MoveToNextCamera(Camera own, Camera target, bool doTransition, string callbackName)
	{
		if(target == null)
		{
			own.enabled = false;
			return;
		}
		
		own.enabled = true;
		own.orthographic = target.orthographic;		
		if(doTransition)
		{
			iTweenParams p = new iTweenParams();
			p.easeType = iTween.EaseType.easeOutCubic;
			p.position = target.transform.position;
			p.rotation = target.transform.eulerAngles;
			p.time = 1.0f;
			
			p.onCompleteTarget = this.gameObject;
			
			if(useCallback)
			{
				useCallback = false;
				p.onComplete = "OnTween";
			}
			iTween.MoveTo(own.gameObject, p.ToHash());
			iTween.RotateTo(own.gameObject, p.ToHash());
			
		
			// Field of view is tweened separately, and the named update method writes each value
			// to the camera being moved.
			p = new iTweenParams();
			p.easeType = iTween.EaseType.easeOutCubic;
			p.time = 1.0f;
			p.from = own.fieldOfView;
			p.to = target.fieldOfView;
			p.onUpdate = callbackName;
			p.onUpdateTarget = this.gameObject;
			iTween.ValueTo(own.gameObject, p.ToHash());
		}
		else
		{
			own.transform.position = target.transform.position;
			own.transform.rotation =  target.transform.rotation;
			CopyCameraViewSettings(target, own);
		}
	}
	
	private void OnNormalTweenUpdate(float val)
	{
		midCamera.fieldOfView = val;
	}
	
	private void OnFrontTweenUpdate(float val)
	{
		frontCamera.fieldOfView = val;
	}
	
	private void OnBehindTweenUpdate(float val)
	{
		behindCamera.fieldOfView = val;
	}
	
	private void OnTween()
	{
		// Makes sure StartStep reaches the step only once per StepComplete, whichever path calls
		// this.
		if(!callbackReceived)
		{
			callbackReceived = true;
			currentStep.gameObject.SendMessage("StartStep");
		}

	}
	
	public bool IsAtLastStep()
	{
		// Returns false before steps are found. After that it is true once the current step was
		// the last one taken from the list.
		if(steps != null)
		{
			return (steps.Count == 0);
		}

		return false;
	}
	
	
}
