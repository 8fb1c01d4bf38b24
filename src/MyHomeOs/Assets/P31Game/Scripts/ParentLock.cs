/*
 * Shows a pop-up that asks for a random number of taps, from two to five, before it notifies the
 * object that requested it. BringParentLock stores that target, marks the lock as locked and
 * scales the window up. Touches on the tap area or the close button arrive through OnTouch, and
 * LateUpdate checks tap timing each frame while the window is on screen. Hitting the exact count
 * and then pausing unlocks and sends OnParentLockUnlocked; an extra tap, a long wait or the close
 * button shrinks the window away. Colliders are switched on and off with visibility, so a hidden
 * window takes no touches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ParentLock : MonoBehaviour {
	/// <summary>
	/// Each member's integer value is the number of taps required when it is drawn, and its
	/// lower-cased name is the text snippet key.
	/// </summary>
	private enum TapNumberName {
		Two = 2,
		Three = 3,
		Four = 4,
		Five = 5,
	}

	private Transform closeButton = null;
	private Transform tapArea = null;
	private Transform textTapNumber = null;

	private ParticleEmitter lockParticles = null;

	private AudioSource lockAudioSource = null;

	private bool isOnScreen = false;
	private bool isLocked = false;

	private int tapCount = 0;
	private int tapCountRequired = 0;
	private float tapTime = 0f;
	/// <summary>
	/// Seconds without a tap, after at least one tap, before an incomplete attempt closes the
	/// window.
	/// </summary>
	private float tapTimeOut = 2.5f;
	/// <summary>
	/// Pause after the last required tap before unlocking, so a further tap within this time still
	/// counts as one too many.
	/// </summary>
	private float tapTimeOutFinal = 1.0f;

	/// <summary>
	/// Captured from the y scale in Start; PopLockUp uses it for both x and y.
	/// </summary>
	private float startingScale = 1.0f;

	private GameObject onUnlockTarget = null;

	// Use this for initialization
	void Start() {
		closeButton = transform.FindChild("CloseButton");
		// Both detectors share OnTouch, which tells them apart by the transform of the touch
		// source.
		closeButton.GetComponent<UnityInputDetectorBehaviour>().OnTouch += OnTouch;
		
		tapArea = transform.FindChild("TapArea");
		tapArea.GetComponent<UnityInputDetectorBehaviour>().OnTouch += OnTouch;


		textTapNumber = transform.FindChild("Text/TextTapNumber");

		lockParticles = GetComponentInChildren<ParticleEmitter>();

		lockAudioSource = transform.FindChild("LockSound").audio;

		startingScale = transform.localScale.y;

		// Starts at zero scale with colliders off, so nothing shows or responds until
		// BringParentLock.
		HideWindowImmediately();
	}

	void LateUpdate() {
		if (isOnScreen) {
			ProcessLock();
		}		
	}

	private void ProcessLock() {
		// Until the first tap no timeout applies, so an untouched window stays open.
		if (tapCount > 0) {
			// Example: with 3 required, three taps followed by more than 1.0 s without a tap
			// unlock; two taps followed by 2.5 s of silence hide the window instead.
			if (tapCount == tapCountRequired && AssertTimeOutFinal()) {
				// Unlock!
				DoUnlock();
			} else if (AssertTimeOut()) {
				Debug.Log("Parent lock is locked!");
				HideWindow();
			}
		}
	}

		private void DoUnlock() {
			// ProcessLock keeps calling this every frame while the window stays on screen, so the
			// flag limits the message to one send.
			if (isLocked) {
				Debug.Log("Parent lock is unlocked!");
				isLocked = false;
				DisableColliders();

				onUnlockTarget.SendMessage("OnParentLockUnlocked", SendMessageOptions.DontRequireReceiver);
			}
		}

		private void OnTouch(UnityInputDetectorTouch touch) {
			Transform touchSourceTransform = touch.source.transform;

			if (touchSourceTransform == tapArea) {
				ProcessTap();
			} else if (touchSourceTransform == closeButton) {
				HideWindow();
			}
		}

			private void PlayLockSound() {
				lockAudioSource.PlayOneShot(lockAudioSource.clip);
			}

		private void ProcessTap() {
			tapCount++;
			// One tap beyond the required count closes the window at once, for example a fourth
			// tap when three were asked for.
			if (tapCount > tapCountRequired) {
				HideWindow();
			} else {
				PlayLockSound();
				ShowLockParticles();
				// Each accepted tap restarts both timeout periods.
				tapTime = Time.time;
			}
		}

			private void ShowLockParticles() {
				lockParticles.Emit();
			}

			private bool AssertTimeOut() {
				return this.AssertTimeOutForPeriod(tapTimeOut);
			}

			private bool AssertTimeOutFinal() {
				return this.AssertTimeOutForPeriod(tapTimeOutFinal);
			}

			/// <summary>
			/// Uses Time.time, so time scaling affects it; returns true only when strictly more
			/// than the period has passed since tapTime.
			/// </summary>
			private bool AssertTimeOutForPeriod(float timeOutPeriod) {
				bool isTimeOut = false;

				float timeNow = Time.time;
				float timeElapsed = timeNow - this.tapTime;
				if (timeElapsed > timeOutPeriod) {
					isTimeOut = true;
				}

				return isTimeOut;
			}


	public void BringParentLock(GameObject onUnlockTagret) {
		this.onUnlockTarget = onUnlockTagret;
		this.isLocked = true;
		
		this.ShowWindow();
	}

		private void ShowWindow() {
			// Repeat calls while the window is visible keep the current count and required number.
			if (!isOnScreen) {
				
		        this.tapTime = Time.time;
				this.tapCount = 0;
				this.isOnScreen = true;

				AssignRandomTapNumber();

				EnableColliders();		
				
				PopLockUp();
			}
		}

		public virtual void HideWindow() {
			// Does not clear isLocked or onUnlockTarget; the next BringParentLock overwrites them.
			if (isOnScreen) {
				isOnScreen = false;
				DisableColliders();

				PopLockDown();
			}
		}

		private void HideWindowImmediately() {
			this.isOnScreen = false;
			DisableColliders();

			transform.localScale = Vector3.zero;
		}
			
			private void PopLockUp() {
				iTweenParams ip = new iTweenParams();

				ip.scale = new Vector3(this.startingScale, this.startingScale, 1);
				ip.time = 0.35f;
				ip.easeType = iTween.EaseType.easeOutBack;
				iTween.ScaleTo(gameObject, ip.ToHash());
			}
			
			private void PopLockDown() {
				iTweenParams ip = new iTweenParams();

				ip.scale = Vector3.zero;
				ip.time = 0.35f;
				ip.easeType = iTween.EaseType.easeInBack;
				iTween.ScaleTo(gameObject, ip.ToHash());
			}

			private void EnableColliders() {
				SetColliders(true);
			}

			private void DisableColliders() {
				SetColliders(false);
			}

			private void SetColliders(bool collidersEnabled) {
				// GetComponentsInChildren includes colliders on this object as well as on its
				// children.
				List<Collider> colliderList = new List<Collider>( GetComponentsInChildren<Collider>() );
				colliderList.ForEach( delegate(Collider col) {
					col.enabled = collidersEnabled;
				});				
			}

		private void AssignRandomTapNumber() {
			TapNumberName tapNumberName = GetRandomTapNumberName();
			ShowTapNumberText(tapNumberName);

			// The cast gives the count directly, for example Four gives 4.
			tapCountRequired = (int)tapNumberName;
		}

			private void ShowTapNumberText(TapNumberName tapNumberName) {
				string tapNumberNameString = LanguageManager.GetSnippet(tapNumberName.ToString().ToLower());
				// Falls back to the upper-cased name, for example "FIVE", when the language has no
				// snippet.
				if (tapNumberNameString.Length == 0) {
					tapNumberNameString = tapNumberName.ToString().ToUpper();
				}

				// Every text mesh under TextTapNumber gets the same word.
				List<tk2dMultiFontTextMesh> tapNumberTextMeshList = new List<tk2dMultiFontTextMesh>( textTapNumber.GetComponentsInChildren<tk2dMultiFontTextMesh>() );
				tapNumberTextMeshList.ForEach( delegate(tk2dMultiFontTextMesh tapNumberTextMesh) {
					SetTextToMesh(tapNumberTextMesh, tapNumberNameString);
				});
			}

			private void SetTextToMesh(tk2dMultiFontTextMesh textMesh, string text) {
				textMesh.text = text;
				textMesh.Commit();
			}

			private TapNumberName GetRandomTapNumberName() {
				// The pool holds all four enum members, and the value GetAny returns is used as
				// is.
				List<TapNumberName> tapNumberNameList = new List<TapNumberName>((TapNumberName[])Enum.GetValues(typeof(TapNumberName)));
				RandomList<TapNumberName> randomTapNumberList = new RandomList<TapNumberName>(tapNumberNameList);
				TapNumberName randomTapNumber = randomTapNumberList.GetAny();
				return randomTapNumber;
			}
}
