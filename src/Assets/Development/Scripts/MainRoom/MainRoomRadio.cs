/*
 * Moves a docked radio item into play and back, and drives its dance animation and music.
 * Releasing the item after a drag enables the touch collider and raises OnRadioReleased.
 * MoveToPlace tweens the dock item to RadioPosition over one second and raises OnRadioReady when
 * it arrives. GoBackToDock slides the radio to hidePosition and, on arrival, restores its starting
 * local pose and resets the dock item.
 */
using UnityEngine;

public class MainRoomRadio : MonoBehaviour
{
	public delegate void RadioEventHandler ();

	public event RadioEventHandler OnRadioReleased;
	public event RadioEventHandler OnRadioReady;

	[SerializeField]
	DockItem dockItem;

	[SerializeField]
	Transform RadioPosition;

	[SerializeField]
	Transform hidePosition;

	[SerializeField]
	ParticleSystem musicParticle;

	Animation animation;
	Collider touchCollider;

	KeepInSquareAreaNoFixedUpdate keepManager;

	Vector3 localStartPosition;
	Quaternion localStartRotation;

	
	void Start ()
	{
		animation = GetComponentInChildren<Animation>();
		touchCollider = GetComponentInChildren<BoxCollider>();
		touchCollider.enabled = false;

		dockItem.OnItemReleased += OnReleased;
		dockItem.OnItemStartDrag += OnDraggedFromDock;
		// May be absent; the drag handlers check for null. It is enabled only between drag start
		// and release.
		keepManager = dockItem.GetComponent<KeepInSquareAreaNoFixedUpdate>();
		
		localStartPosition = transform.localPosition;
		localStartRotation = transform.localRotation;
	}

	void Update ()
	{
	}


	public void MoveToPlace()
	{
		LeanTweenParams moveParams = new LeanTweenParams();
		// LeanTween calls the method named in onComplete on onCompleteTarget when the move ends,
		// which is how OnReady runs.
		moveParams.onComplete = "OnReady";
		moveParams.onCompleteTarget = gameObject;

		LeanTween.move(dockItem.gameObject, RadioPosition.position, 1.0f, moveParams.ToHash());
		LeanTween.rotate(dockItem.gameObject, RadioPosition.rotation.eulerAngles, 1.0f);
		dockItem.ToggleCollider(false);
	}

	public void PlaySong(string songName)
	{
		animation.CrossFade("radioDance");
		musicParticle.Play();
		PetMusicManager.PlayClip(songName, 1.5f);
	}
	
	public void Stop()
	{
		animation.CrossFade("radioIdle");
		musicParticle.Clear();
		musicParticle.Stop();
		PetMusicManager.StartMusicFor(RoomType.Mainroom.ToString());
	}

	void OnDraggedFromDock()
	{
		if (keepManager != null)
		{
			keepManager.enabled = true;
		}
	}

	void OnReleased()
	{
		if (keepManager != null)
		{
			keepManager.enabled = false;
		}
		touchCollider.enabled = true;

		OnRadioEvent(OnRadioReleased);
	}

	void OnReady()
	{
		OnRadioEvent(OnRadioReady);
	}


	void OnRadioEvent(RadioEventHandler onEvent)
	{
		if (onEvent != null)
		{
			onEvent();
		}
	}


	public void GoBackToDock()
	{
		// Stops a move to RadioPosition that may still be running before the radio leaves.
		LeanTween.cancel(dockItem.gameObject);

		touchCollider.enabled = false;

		var moveParams = new LeanTweenParams();
		moveParams.onComplete = "OnMoveOutFinish";

		LeanTween.move(gameObject, hidePosition.position, 0.5f, moveParams.ToHash());
	}


	void OnMoveOutFinish ()
	{
		// Restores the pose saved at Start so the next MoveToPlace starts from the same place.
		transform.localPosition = localStartPosition;
		transform.localRotation = localStartRotation;
		
		dockItem.ToggleCollider(true);
		dockItem.Reset();

	}


	public void FlyBackToDock()
	{
		dockItem.FlyBackToDock();
	}
}
