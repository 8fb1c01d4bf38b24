/*
 * Moves the medicine spoon into place and lets the player drag it. On release it glides to the
 * drinking position, raises OnReadyToDrink and returns to its start one second later. Start leaves
 * dragging, drag colliders and the touch detector off; EnableDrag turns them on once medicine is
 * poured. The drag ends on a touch release anywhere, not only on the spoon.
 */
using UnityEngine;

public class MainRoomMedicineSpoon : MonoBehaviour 
{
	public delegate void MedicineSpoonEventHandler();

	public event MedicineSpoonEventHandler OnSpoonReady;
	public event MedicineSpoonEventHandler OnReadyToDrink;
	public event MedicineSpoonEventHandler OnSpoonDragged;

	[SerializeField]
	private Transform spoonPosition;
	[SerializeField]
	private Transform spoonOnDrinkPosition;
	[SerializeField]
	private SphereCollider petHeadCollider;

	UnityInputDetectorBehaviour inputDetector;
	private Drag drag;
	private Vector3 startPos;

	private void Start() {
		drag = GetComponent<Drag>();
		ToggleDrag( false );
		ToggleDragColliders( false );

		inputDetector = GetComponentInChildren<UnityInputDetectorBehaviour>();
		inputDetector.enabled = false;
		inputDetector.OnTouch += StartDrag;

		// The start position is recorded once here; MoveIn and Reset both return to it.
		startPos = transform.position;
	}



	void OnSpoonEvent( MedicineSpoonEventHandler onEvent ) {
		if( onEvent != null ) {
			onEvent();
		}
	}



	public void MoveIn() {
		collider.enabled = false;
		// Snapping back to the start first makes the 1-second tween always begin from the same
		// place.
		transform.position = startPos;
		transform.rotation = spoonPosition.rotation;
		LeanTweenParams tween = new LeanTweenParams();
		tween.onComplete += "OnMoveInComplete";
		tween.onCompleteTarget = gameObject;
		tween.easeType = LeanTweenType.linear;
		LeanTween.move( gameObject, spoonPosition.position, 1.0f, tween.ToHash() );
	}



	public void EnableDrag() {
		collider.enabled = true;
		inputDetector.enabled = true;
		ToggleDrag( true );
		petHeadCollider.enabled = true;
	}



	private void ToggleDrag( bool isEnabled ) {
		drag.enabled = isEnabled;
	}


	private void OnMoveInComplete() {
		OnSpoonEvent( OnSpoonReady );
	}
	


	private void StartDrag( UnityInputDetectorTouch touch ) {
		OnSpoonEvent( OnSpoonDragged );
		ToggleDragColliders( true );
		drag.StartDragging( touch.fingerId, touch.camera );
		// The release event is static, so the handler removes itself on the first release to avoid
		// reacting to later touches.
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += StopDrag;
	}


	private void StopDrag( UnityInputDetectorTouch touch ) {
		// Calls the parameterless overload, which disables the spoon's colliders and stops Drag.
		StopDrag();	
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= StopDrag;
		MoveToDrinkPosition();
	}


	private void StopDrag() {
		collider.enabled = false;
		drag.StopDragging();
		ToggleDragColliders( false );
	}


	private void ToggleDragColliders( bool isEnabled ) {
		foreach( Collider collider in drag.colliders ) {
			collider.enabled = isEnabled;
		}
	}


	private void MoveToDrinkPosition() {
		LeanTweenParams tween = new LeanTweenParams();
		tween.onComplete = "OnReadyTobeDrink";
		tween.onCompleteTarget = gameObject;
		LeanTween.move( gameObject, spoonOnDrinkPosition.position, 0.5f, tween.ToHash() );
		LeanTween.rotate( gameObject, spoonOnDrinkPosition.rotation.eulerAngles, 0.5f );
	}

	private void OnReadyTobeDrink() {
		if( OnReadyToDrink != null ) {
			OnReadyToDrink();
		}
		// Reset is invoked by name one second later; it tweens the spoon home and disables the
		// head collider.
		Invoke( "Reset", 1 );		
	}


	private void ToggleRender( bool isEnabled ) {
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach( Renderer renderer in renderers ) { 
			renderer.enabled = isEnabled;
		}
	}


	public void Reset() {
		LeanTween.cancel( gameObject );
		LeanTween.move( gameObject, startPos, 1.0f );
		petHeadCollider.enabled = false;
	}
}
