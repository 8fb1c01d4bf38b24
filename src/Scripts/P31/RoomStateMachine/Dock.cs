using UnityEngine;

// The dock at the bottom of the screen (seen by the UI camera): a panel of item slots that slides in
// and out, and a button. The button opens or closes the panel; during an activity it is flipped
// into a "stop" button. Every touch of the button is reported by OnDockButtonTouched.
public class Dock : MonoBehaviour {
	public delegate void DockHandler(Dock dock);

	public event DockHandler OnDockButtonTouched;

	[SerializeField]
	private UnityInputDetectorBehaviour buttonInput;
	[SerializeField]
	private Transform itemsPanel;
	[SerializeField]
	private Transform shownPosition;
	[SerializeField]
	private Transform closedPosition;

	private bool isShown;
	private bool isLocked;
	private bool isButtonReverse;

	public void Initialize(){
		buttonInput.OnTouchAndRelease += HandleOnButtonTouched;
		isShown = false;
		itemsPanel.localPosition = closedPosition.localPosition;
	}

	private void HandleOnButtonTouched(UnityInputDetectorTouch touch){
		SimulateButtonTouched();
	}

	public void SimulateButtonTouched(){
		if (!isButtonReverse && !isLocked){
			if (isShown){
				CloseDock();
			}else{
				ShowDock();
			}
		}
		if (OnDockButtonTouched != null){
			OnDockButtonTouched(this);
		}
	}

	public void FlipButton(){
		isButtonReverse = !isButtonReverse;
		buttonInput.transform.Rotate(0f, 0f, 180f);
	}

	public bool IsButtonReverse(){
		return isButtonReverse;
	}

	// a locked dock lets no item out
	public void SetLock(bool toLock){
		isLocked = toLock;
	}

	public bool IsLocked(){
		return isLocked;
	}

	public void ShowDock(){
		isShown = true;
		MovePanelTo(shownPosition);
	}

	public void CloseDock(){
		isShown = false;
		MovePanelTo(closedPosition);
	}

	private void MovePanelTo(Transform position){
		LeanTween.cancel(itemsPanel.gameObject);
		LeanTweenParams param = new LeanTweenParams();
		param.easeType = LeanTweenType.easeOutQuad;
		LeanTween.moveLocal(itemsPanel.gameObject, position.localPosition, 0.3f, param.ToHash());
	}
}
