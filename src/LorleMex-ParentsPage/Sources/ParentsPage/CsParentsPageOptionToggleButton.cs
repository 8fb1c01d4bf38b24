/*
 * Base for the parents page's two-state switches: it shows localized on/off text and slides a knob
 * between two positions. A touch only raises Open, and the owner decides whether to call OnOpen,
 * which flips the state through Toggle. Toggle may be called before Start; the value is stored,
 * and Start then places the knob and text without animation or event. After Start, each real
 * change updates the text, eases the knob and raises OnButtonToggled.
 */
using System.Collections;
using UnityEngine;

namespace LorleMex.ParentsPage {
    public class CsParentsPageOptionToggleButton : MonoBehaviour, ICsOpenable {

        public delegate void CsOptionToggleButtonHandler(CsParentsPageOptionToggleButton toggleButton);

        public event CsOptionToggleButtonHandler OnButtonToggled;
        public event ICsOpenableHandler Open;

        [SerializeField] private Transform toggleButton;
        [SerializeField] private Transform toggleButtonOnPosition;
        private CsTask toggleButtonMoveTask;
        private bool toggleIsOn = false;
        private bool isInitialized = false;
        private Vector3 onPosition;
        private Vector3 offPosition;
        private string textOn;
        private string textOff;
        [SerializeField] private TextMesh buttonText;

        private void Start() {
            // The knob's starting local position in the scene becomes the off position, and the
            // marker transform's local position becomes the on position.
            offPosition = toggleButton.localPosition;
            onPosition = toggleButtonOnPosition.localPosition;
            toggleButton.localPosition = GetToggleTargetPosition(toggleIsOn);
            PrepareButtonText();
            ShowButtonText(toggleIsOn);
            GetComponent<CsUnityInputDetectorBehaviour>().OnTouch += OnTouch;
            isInitialized = true;
        }

        private void PrepareButtonText() {
            CsLanguageManager languageManager = CsLanguageManager.GetManager();
            textOn = languageManager.GetSnippet("on", false);
            textOff = languageManager.GetSnippet("off", false);
        }

        private void ShowButtonText(bool isOn) {
            string text = isOn ? textOn : textOff;
            buttonText.text = text;
        }

        private void OnTouch(CsUnityInputDetectorTouch touch) {
            if (Open != null) {
                Open(this);
            }
        }

        public bool IsOn() {
            return toggleIsOn;
        }

        private Vector3 GetToggleTargetPosition(bool toggleIsOn) {
            Vector3 position = toggleIsOn ? onPosition : offPosition;
            return position;
        }

        public void Toggle(bool toggleIsOn) {
            // Setting the current value again does nothing, so no event fires and no animation
            // restarts.
            if (toggleIsOn != this.toggleIsOn) {
                this.toggleIsOn = toggleIsOn;
                if (isInitialized) {
                    ShowButtonText(this.toggleIsOn);
                    MoveToggle(this.toggleIsOn);
                    if (OnButtonToggled != null) {
                        OnButtonToggled(this);
                    }
                }
            }
        }

        private void MoveToggle(bool toggleIsOn) {
            Vector3 targetPosition = GetToggleTargetPosition(toggleIsOn);
            // Stopping the running move lets a quick second toggle start from wherever the knob is
            // now.
            if (toggleButtonMoveTask != null) {
                toggleButtonMoveTask.Stop();
            }
            toggleButtonMoveTask = new CsTask(EaseMoveToggle(toggleButton.localPosition, targetPosition, 0.7f), true);
        }

        private IEnumerator EaseMoveToggle(Vector3 startPosition, Vector3 endPosition, float time) {
            float progress = 0;
            while (progress < 1) {
                // Progress grows by the frame time divided by the duration. At 60 frames per
                // second and 0.7 s, it rises about 0.024 per frame and finishes in about 42
                // frames, and clamping makes the last step land exactly on 1 and end the loop.
                progress += Time.deltaTime/time;
                progress = Mathf.Clamp(progress, 0, 1);

                float easingFactor = (float)CsCubic.EaseOut(progress, 0, 1, 1);

                toggleButton.localPosition = startPosition + easingFactor * (endPosition - startPosition);
                yield return null;
            }
        }

        public void OnOpen() {
            Toggle(!toggleIsOn);
        }
    }
}
