/*
 * Drives one ice cream cone through its cycle: Ready resets it, MoveInToTray slides it into the
 * machine, StartGrow and Stop fill it frame by frame while FoodRoomIceCreamButton instances are
 * held, and once full it moves out of the tray to a holder. The fill level uvPercentage drives
 * both the sampled animations and the vertex colours, where each colour change starts a new band
 * above the current level. The player then drags it onto the pet's head, and each OnLicked lowers
 * the level by a quarter until it shrinks into the mouth and hides. Events report each stage, and
 * the static FoodRoomIceCreamButton.curId is state shared with the buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FoodRoomIceCream : MonoBehaviour
{
	public delegate void IceCreamEventHandler ();
	public event IceCreamEventHandler OnIceCreamReady;
	public event IceCreamEventHandler OnIceCreamMade;
	public event IceCreamEventHandler OnIceCreamMoveOut;
	public event IceCreamEventHandler OnIceCreamEaten;
	public event IceCreamEventHandler OnIceCreamCanceled;
	public event IceCreamEventHandler OnIceCreamStartDrag;
	public event IceCreamEventHandler OnTriggerEatEvent;
	public event IceCreamEventHandler OnIceCreamMovedToEatPosition;
	/// <summary>
	/// Top fifth of the fill: once uvPercentage passes 0.8, Update keeps growing the cone even with
	/// no button held.
	/// </summary>
	private const float automaticallyFinishingLength = 0.2f;
	[SerializeField]
	private Pet	pet;
	[SerializeField]
	private Color32	crunchesColor;
	[SerializeField]
	private Color32[] 	iceCreamColors = new Color32[3];
	[SerializeField]
	private Transform	iceCreamModel;
	[SerializeField]
	private Transform	coneModel;
	[SerializeField]
	private Animation	iceGrowAnimation;
	[SerializeField]
	private Animation	iceRotateAnimation;
	[SerializeField]
	private FoodRoomIceCreamString iceCreamString;
	[SerializeField]
	private Transform 	iceCreamTray;
	[SerializeField]
	private Transform	iceCreamSprinklePos;
	[SerializeField]
	private Transform	iceCreamHolder;
	[SerializeField]
	private Transform	iceCreamEatPosition;
	[SerializeField]
	private float		completePercentage = 0.5f;
	[SerializeField]
	private float 		growSpeed = 0.1f;
	[SerializeField]
	private Texture		normalTexture;
	[SerializeField]
	private Texture		hightlightTexture;
	[SerializeField]
	private Material	buttonMaterial; 
	/// <summary>
	/// Fill level from 0 to 1, used as the normalized time of both animations and as the UV
	/// threshold for colour bands.
	/// </summary>
	private float 		uvPercentage;
	private Vector3		originalPos;
	private Vector3		trayOriginalPos;
	private Vector3		originalRotationAngle;
	private Transform	originParent;
	private UnityInputDetectorBehaviour inputDetector;
	private Drag		drag;
	private KeepInSquareAreaNoFixedUpdate keepScript;
	private bool		isMade = false;
	private bool		isGrowing = false;
	private bool		isStopping = false;
	/// <summary>
	/// Set by Ready and cleared the first time Grow passes completePercentage, so the string's
	/// StartOut runs once per cycle.
	/// </summary>
	private bool		enableMachine = false;
	private int 		curColorId = 0;
	private bool		isButtonHighlighting;
	private SoundManager	soundManager;
	private	Mesh		mesh;
	private Color32[]	colors;
	private Vector2[]	uvs;
	/// <summary>
	/// Colour bands in order of use; the last entry is the current colour.
	/// </summary>
	private List<IceCreamColor> usedColorInfos = new List<IceCreamColor>();
	private bool		isCanceled = false;
	/// <summary>
	/// Set when the cone is full; Update waits for all touches to end before moving it out.
	/// </summary>
	private bool		isToMoveOut = false;

	void Start()
	{
		SkinnedMeshRenderer skinM =	iceGrowAnimation.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		// Vertex colours written later go to this shared mesh, not a per-instance copy.
		mesh = skinM.sharedMesh;
		colors = new Color32[mesh.vertexCount];
		uvs = mesh.uv;
		originalPos = transform.position;
		originalRotationAngle = transform.rotation.eulerAngles;
		inputDetector = gameObject.GetComponent<UnityInputDetectorBehaviour>();
		inputDetector.OnTouch += HandleOnTouch;
		drag = gameObject.GetComponent<Drag>();
		keepScript = GetComponent<KeepInSquareAreaNoFixedUpdate>();
		keepScript.enabled = false;
		trayOriginalPos = iceCreamTray.transform.position;
		Hide();
		originParent = transform.parent;
		soundManager = RoomActivityController.GetController().GetSoundManager();
		SetButtonTexture(normalTexture);
	}
	public void Cancel()
	{
		if(Application.platform == RuntimePlatform.Android) {
			MultiTouchManager.DisableMultiTouch();
		}
		isCanceled = true;
		StopAllCoroutines();
	}
	void Update () 
	{
		// Below 0.8 growth needs a held button; between 0.8 and 0.99 it runs every frame
		// regardless, so releasing at 0.85 still fills to 0.99 and raises OnIceCreamMade.
		if(!isMade && !isCanceled)
		{
			if(isGrowing)
			{
				if(uvPercentage <= (1 - automaticallyFinishingLength))
				{
					Grow();
				}
			}
			if(uvPercentage > (1 - automaticallyFinishingLength) && uvPercentage < 0.99f)
			{
				Grow();
			}
		}
		// Moves out only once no finger touches the screen, then turns off the multi-touch that
		// OnReady turned on.
		if(isToMoveOut && Input.touchCount == 0) {
			isToMoveOut = false;
			MoveOutOfTray();
			MultiTouchManager.DisableMultiTouch();
		}
		if(!Application.isEditor && isCanceled && Input.touchCount == 0) {
			if(MultiTouchManager.IsMultiTouchEnabled()) {
				MultiTouchManager.DisableMultiTouch();	
			}
		}
	}

	/// <summary>
	/// Ends a drag begun in HandleOnTouch; it unsubscribes itself first because the release event
	/// is static and fires for any touch.
	/// </summary>
	private void HandleOnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
	{
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= HandleOnTouchReleaseAnywhere;
		drag.StopDragging();
		ToggleDrag(false);
		keepScript.enabled = false;
	}

	private void HandleOnTouch (UnityInputDetectorTouch touch)
	{
		if(OnIceCreamStartDrag != null)
		{
			OnIceCreamStartDrag();
		}
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += HandleOnTouchReleaseAnywhere;
		keepScript.enabled = true;
		ToggleDrag(true);
		drag.StartDragging(touch.fingerId, touch.camera);
	}

	/// <summary>
	/// Resets for a new cone: zero fill with both animations sampled at their start, no colour
	/// bands, original pose, tray and string reset, machine re-armed.
	/// </summary>
	public void Ready()
	{
		uvPercentage = 0;
		PlayAnimation();
		usedColorInfos.Clear();

		transform.position = originalPos;
		transform.rotation = Quaternion.Euler(originalRotationAngle);
		iceCreamTray.parent = transform.parent;
		iceCreamString.Reset();
		
		isMade = false;
		enableMachine = true;
		isCanceled = false;
		isToMoveOut = false;
	}

	/// <summary>
	/// Starts 0.1 above the current position and tweens down over half a second; the tween calls
	/// OnReady by name on completion.
	/// </summary>
	public void MoveInToTray()
	{
		gameObject.transform.localScale = Vector3.one;
		ToggleRenderers(true);
		Vector3 targetPos = transform.position;
		transform.position = targetPos + new Vector3(0,0.1f,0);
		LeanTweenParams param = new LeanTweenParams();
		param.onComplete = "OnReady";
		param.onCompleteTarget = gameObject;
		LeanTween.move(gameObject, targetPos, 0.5f, param.ToHash());
	}

	private void MoveOutOfTray()
	{
		iceCreamTray.parent = transform.parent;
		Vector3 targetPos = new Vector3(originalPos.x,transform.position.y + 0.08f,originalPos.z);
		LeanTweenParams param = new LeanTweenParams();
		param.onComplete = "OnMoveOutFinish";
		param.onCompleteTarget = gameObject;
		LeanTween.move(gameObject, targetPos, 0.5f, param.ToHash());
		LeanTween.move(iceCreamTray.gameObject, trayOriginalPos, 0.5f);
	}
	
	/// <summary>
	/// Parents the tray to the cone so they move together until MoveOutOfTray or ResetTray detaches
	/// it.
	/// </summary>
	private void OnReady()
	{
		transform.parent = originParent;
		iceCreamTray.parent = transform;
		MultiTouchManager.EnableMultiTouch();
		if(OnIceCreamReady != null)
		{
			OnIceCreamReady();
		}
	}
	
	/// <summary>
	/// Re-enables the collider so the cone can be touched and dragged.
	/// </summary>
	private void OnMoveOutFinish()
	{
		if(OnIceCreamMoveOut != null)
		{
			OnIceCreamMoveOut();
		}
		ToggleCollider(true);
		transform.parent = iceCreamHolder;
	}

	/// <summary>
	/// combinedColorId is the sum of Ids of held buttons. Only a press while not growing brings the
	/// string in; growth starts when the string reports arrival in OnStringIn, and further calls
	/// only recolour.
	/// </summary>
	public void StartGrow(int combinedColorId)
	{
		curColorId = combinedColorId;
		SetColor(curColorId);
		if(!isGrowing)
		{
			if(isButtonHighlighting)
			{
				StopButtonHighLight();
			}
			iceCreamString.OnStringComeIn += OnStringIn;
			iceCreamString.StartIn();
			if(!soundManager.IsPlaying("icecreamout")) {
				soundManager.Play("icecreamout", 1.0F , true, 0);
			}
		}
	}

	/// <summary>
	/// One-shot handler: removes itself, then lets Update grow the cone with the colour current at
	/// arrival.
	/// </summary>
	private void OnStringIn()
	{
		iceCreamString.OnStringComeIn -= OnStringIn;
		isGrowing = true;
		SetColor(curColorId);
	}
	
	private void Grow()
	{
		// At 60 fps with growSpeed 0.1, each frame adds about 0.0017.
		uvPercentage += growSpeed * Time.deltaTime;
		uvPercentage = Mathf.Clamp(uvPercentage, 0, 1);
		PlayAnimation();
		iceCreamString.SetCurFinishedPercentage(uvPercentage);
		if(enableMachine && uvPercentage > completePercentage) 
		{
			iceCreamString.StartOut();
			enableMachine = false;
		}
		// At 0.99 the cone counts as made; curId is cleared before Stop so Stop takes its stopping
		// branch and LateUpdate sends the string out.
		if(uvPercentage >= 0.99f)
		{
			isMade = true;
			isToMoveOut = true;
			soundManager.Stop("icecreamout");
			FoodRoomIceCreamButton.curId = 0;
			Stop ();
			if(OnIceCreamMade != null)
			{
				OnIceCreamMade();
			}
		}
	}

	/// <summary>
	/// Each lick lowers the fill by 0.25, clamped at 0: from 0.6 the target is 0.35, from 0.2 it is
	/// 0, which makes StartReduce hand over to ScaleToEat. The cone also moves a quarter of the way
	/// to the mouth.
	/// </summary>
	public void OnLicked()
	{
		float reduceAmount = 0.25f;
		float amount = Mathf.Clamp(uvPercentage - reduceAmount, 0, 1 );
		soundManager.PlayOneShot("lickicecream", 0.5f);
		StartCoroutine(StartReduce(amount));
		DestroySprinkles(amount);
		MoveToPet(reduceAmount);
	}

	/// <summary>
	/// Lowers fill at one unit per second until it reaches or passes the target; the exact test
	/// against 0 holds because OnLicked's clamp yields exactly 0 on the last lick.
	/// </summary>
	private IEnumerator StartReduce(float targetPercentage)
	{
		float reduceSpeed = 1;
		while(uvPercentage > targetPercentage)
		{
			uvPercentage -= reduceSpeed * Time.deltaTime;
			PlayGrowAnimation();
			yield return 1;
		}
		if(targetPercentage == 0)
		{
			ScaleToEat();
		}

	}

	/// <summary>
	/// Destroys sprinkles whose local y is above a cut-off from the capsule collider; height 2,
	/// percentage 0.5, center y 0.2 and radius 0.3 give 1 − 0.2 − 0.3 = 0.5.
	/// </summary>
	private void DestroySprinkles(float percentage)
	{
		FoodRoomSprinkle[]	sprinkles = GetComponentsInChildren<FoodRoomSprinkle>();
		CapsuleCollider cc = collider as CapsuleCollider;
		float positionMin = cc.height * percentage - cc.center.y - cc.radius;
		foreach(FoodRoomSprinkle sprinkle in sprinkles)
		{
			if(sprinkle.transform.localPosition.y > positionMin)
			{
				Destroy(sprinkle.gameObject);	
			}
		}
	}

	private void MoveToPet(float reduceAmount)
	{
		Transform attachPointTransform = pet.GetAttachPointTransform(PetAttachPointType.Mouth);
		Vector3 diffVec = (transform.position - attachPointTransform.position) * reduceAmount;

		LeanTweenParams	param = new LeanTweenParams();
		param.easeType = LeanTweenType.linear;
		LeanTween.move(gameObject, transform.position - diffVec, 0.5f, param.ToHash());
	}

	/// <summary>
	/// Called on each button release. If another button is still held, the colour switches to the
	/// remaining sum; otherwise isStopping defers the stop to LateUpdate, where a press in the same
	/// frame can still prevent it.
	/// </summary>
	public void Stop()
	{
		if(FoodRoomIceCreamButton.curId > 0)
		{
			SetColor(FoodRoomIceCreamButton.curId);
		}
		else 
		{
			FoodRoomIceCreamButton.curId = 0;
			isStopping = true;
			iceCreamString.OnStringComeIn -= OnStringIn;
			soundManager.Stop("icecreamout");
		}
	}

	/// <summary>
	/// Maps the button sum to a palette index: 9 becomes 6 and any other value drops by 2, so 3
	/// gives 1; 1 gives −1, which is logged and clamped to 0.
	/// </summary>
	private void SetColor(int combinedColorId)
	{
		combinedColorId = combinedColorId == 9 ? 6 : combinedColorId - 2;
		if(combinedColorId < 0 || combinedColorId >= iceCreamColors.Length)
		{
			Debug.Log("combineColorID: " + combinedColorId);
			combinedColorId = Mathf.Clamp(combinedColorId, 0, iceCreamColors.Length - 1);
		}	
		SetColor(iceCreamColors[combinedColorId]);
		iceCreamString.SetColor(iceCreamColors[combinedColorId]);
	}
	private void SetColor(Color newColor)
	{
		UpdateUsedColor(newColor);
		SetColors();
	}
	private void SetColorForString(int combinedColorId)
	{
		combinedColorId = combinedColorId == 9 ? 6 : combinedColorId - 2;
		if(combinedColorId < 0 || combinedColorId >= iceCreamColors.Length)
		{
			Debug.Log("combineColorID: " + combinedColorId);
			combinedColorId = Mathf.Clamp(combinedColorId, 0, iceCreamColors.Length - 1);
		}	
		iceCreamString.SetColor(iceCreamColors[combinedColorId]);
	}

	private void UpdateUsedColor(Color newColor)
	{
		if(usedColorInfos.Count > 0)
		{
			Color curColor = usedColorInfos[usedColorInfos.Count - 1].usedColor;
			if(!object.Equals(curColor, newColor))
			{
				AddNewColor(newColor);
			}
		} else {
			AddNewColor(newColor);
		}
	}
	
	/// <summary>
	/// A band added at fill 0 covers from the bottom; later bands start 0.1 above the current fill,
	/// so switching colour at 0.4 gives a band from 0.5 up.
	/// </summary>
	private void AddNewColor(Color newColor)
	{
	
		IceCreamColor newColorInfo = new IceCreamColor();
		if(uvPercentage == 0)
		{
			newColorInfo.startUV = 0;
			colors[0] = newColor;
		} else {
			newColorInfo.startUV = uvPercentage + 0.1f;
		}
		newColorInfo.usedColor = newColor;
		usedColorInfos.Add(newColorInfo);
	}
	
	/// <summary>
	/// For each vertex the newest band whose startUV is below the vertex's u coordinate wins;
	/// vertices matching no band keep their previous array value.
	/// </summary>
	private void SetColors()
	{
		for(int i=0; i<colors.Length; i++)
		{
			for(int j=usedColorInfos.Count - 1; j>= 0; j--)
			{
				IceCreamColor colorInfo = usedColorInfos[j];
				if(uvs[i].x > colorInfo.startUV	)
				{
					colors[i] = colorInfo.usedColor;
					break;
				}
			}
		}
		mesh.colors32 = colors;
	}

	/// <summary>
	/// Runs after the frame's Update calls. With no button held the string goes back out and growth
	/// ends; otherwise the cone takes the held buttons' colour.
	/// </summary>
	private void LateUpdate()
	{
		if(isStopping)
		{
			if(FoodRoomIceCreamButton.curId <= 0)
			{
				iceCreamString.StartOut();
				isGrowing = false;
				isStopping = false;
				iceCreamString.OnStringComeIn -= OnStringIn;    
			}
			else {
				SetColor(FoodRoomIceCreamButton.curId);
			}
		}
	}

	private void PlayAnimation()
	{
		PlayGrowAnimation();
		PlayRotateAnimation();
	}

	/// <summary>
	/// Poses the clip at the fill level and samples it, then disables the state so it does not
	/// advance by itself; the pose follows uvPercentage, not playback time.
	/// </summary>
	private void PlayGrowAnimation()
	{
		if(!iceGrowAnimation.IsPlaying("icecream"))
		{
			iceGrowAnimation.Play("icecream");
		}
		iceGrowAnimation["icecream"].enabled = true;
		iceGrowAnimation["icecream"].normalizedTime = uvPercentage;

		iceGrowAnimation.Sample();
		iceGrowAnimation["icecream"].enabled = false;
	}

	private void PlayRotateAnimation()
	{
		if(!iceRotateAnimation.IsPlaying("foodroomicecream"))
		{
			iceRotateAnimation.Play("foodroomicecream");
		}
		iceRotateAnimation ["foodroomicecream"].enabled = true;
		iceRotateAnimation ["foodroomicecream"].normalizedTime = uvPercentage;

		iceRotateAnimation.Sample();
		iceRotateAnimation ["foodroomicecream"].enabled = false;
	}
	
	private void ToggleCollider(bool isEnabled)
	{
		collider.enabled = isEnabled;
	}
	
	/// <summary>
	/// Switches the colliders listed on the Drag component, not the cone's own collider.
	/// </summary>
	private void ToggleDrag(bool isEnabled)
	{
		Drag drag = GetComponent<Drag>();
		foreach(Collider col in drag.colliders)
		{
			col.enabled = isEnabled;
		}
	}
	private void ToggleRenderers(bool isEnabled)
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach(Renderer renderer in renderers)
		{
			renderer.enabled = isEnabled;
		}
	}
	
	/// <summary>
	/// A PetHeadCollider ends the drag and disables the cone's collider so this fires once, then
	/// sends the cone to the eat position.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		PetHeadCollider head = other.gameObject.GetComponent<PetHeadCollider>();
		if(head != null)
		{
			UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= HandleOnTouchReleaseAnywhere;
			drag.StopDragging();
			ToggleDrag(false);
			ToggleCollider(false);
			keepScript.enabled = false;
			TransferToEatPosition();
		}
	}

	private void TransferToEatPosition()
	{
		LeanTweenParams param = new LeanTweenParams();
		param.onComplete = "OnMovedToEatPosition";
		param.onCompleteTarget = gameObject;
		LeanTween.move(gameObject, iceCreamEatPosition.position, 0.5f, param.ToHash());
		LeanTween.rotate(gameObject, iceCreamEatPosition.rotation.eulerAngles, 0.5f);
		if(OnTriggerEatEvent != null)
		{
			OnTriggerEatEvent();
		}
	}

	private void OnMovedToEatPosition()
	{
		if(OnIceCreamMovedToEatPosition != null)
		{
			OnIceCreamMovedToEatPosition();
		}
	}

	/// <summary>
	/// Shrinks to 1% scale while moving onto the mouth, raising OnIceCreamEaten at the start and
	/// calling OnEat at the end; skipped after Cancel.
	/// </summary>
	private void ScaleToEat()
	{
		if(isCanceled)
		{
			return;
		}
		LeanTweenParams	param = new LeanTweenParams();
		param.onComplete = "OnEat";
		param.onCompleteTarget = gameObject;
		Transform attachPointTransform = pet.GetAttachPointTransform(PetAttachPointType.Mouth);
		LeanTween.move(gameObject, attachPointTransform.position, 0.5f, param.ToHash());
		LeanTween.scale(gameObject, Vector3.one * 0.01f, 0.5f);
		
		if(OnIceCreamEaten != null)
		{
			OnIceCreamEaten();
		}
	}
	/// <summary>
	/// Plays the eating sound at 0, 0.6 and 1.2 seconds before hiding.
	/// </summary>
	private void OnEat()
	{
		PetCrunches crunches = pet.GetComponentInChildren<PetCrunches>();
		crunches.SetColor (crunchesColor);
		soundManager.PlayOneShot("eaticecream");
		Invoke ("PlayEatSound", 0.6f);
		Invoke ("PlayEatSound", 1.2f);
		Hide();
	}

	private void PlayEatSound()
	{
		soundManager.PlayOneShot("eaticecream");
	}
	
	/// <summary>
	/// Raises OnIceCreamCanceled on every call, including from Start and OnEat.
	/// </summary>
	public void Hide()
	{
		StopButtonHighLight();
		ResetTray();
		DestroySprinkles();
		ToggleRenderers(false);
		ToggleCollider(false);
		transform.position = originalPos;
		
		if(OnIceCreamCanceled != null)
		{
			OnIceCreamCanceled();
		}
	}

	private void DestroySprinkles()
	{
		FoodRoomSprinkle[] sprinkles = GetComponentsInChildren<FoodRoomSprinkle>();
		foreach(FoodRoomSprinkle sprinkle in sprinkles)
		{
			Destroy(sprinkle.gameObject);
		}
	}

	private void ResetTray()
	{
		iceCreamTray.transform.position = trayOriginalPos;
		iceCreamTray.parent = transform.parent;
	}

	public void OnSprinkleStart()
	{
		LeanTween.move(gameObject, iceCreamSprinklePos.position, 0.5f);		
	}

	/// <summary>
	/// Started by name so StopButtonHighLight can stop it with StopCoroutine(string).
	/// </summary>
	public void StartButtonHighLight()
	{
		StartCoroutine("HighLighting");
	}

	public void StopButtonHighLight()
	{
		
		StopCoroutine("HighLighting");
		SetButtonTexture(normalTexture);
		isButtonHighlighting = false;
	}

	/// <summary>
	/// Swaps texture every half second for six steps: highlight, normal, highlight, normal,
	/// highlight, normal, ending on normal after three seconds.
	/// </summary>
	private IEnumerator HighLighting()
	{
		Texture curTexture = hightlightTexture;
		int totalTime = 6;
		int curTime = 0;
		isButtonHighlighting = true;
		while(curTime < totalTime)
		{
			yield return new WaitForSeconds(0.5f);
			SetButtonTexture(curTexture);
			if(curTexture == hightlightTexture)
			{
				curTexture = normalTexture;
			} else {
				curTexture = hightlightTexture;
			}
			curTime++;
		}
		isButtonHighlighting = false;
	}

	private void SetButtonTexture(Texture texture)
	{
		buttonMaterial.mainTexture = texture;
	}
}
