/*
 * Counts play seconds toward the next rate-me pop-up and keeps the total across sessions. A single
 * timer object, created on first request and kept across scene loads, adds one to time every
 * second through a self-rescheduling Invoke while not paused. GetCurrentPlayTime is the persisted
 * lastplaytime plus this in-memory count. On application pause the sum is saved and the counter is
 * zeroed, so seconds are not counted twice. In test mode, a red on-screen log shows the remaining
 * time on each tick.
 */
using UnityEngine;

namespace LorleMex.RateMe.PopUp {
    public class CsRateMePopUpTimer : MonoBehaviour {
        private static CsRateMePopUpTimer popUpTimer;
        private float time = 0f;
        private CsGUITextLog timeLog;
        private bool isPaused = false;

        /// <summary>
        /// Lazy creation: the first caller creates the GameObject, and later calls return the same
        /// component.
        /// </summary>
        public static CsRateMePopUpTimer GetPopUpTimer() {
            if (popUpTimer == null) {
                popUpTimer = CreatePopUpTimer();
            }
            return popUpTimer;
        }

        private static CsRateMePopUpTimer CreatePopUpTimer() {
            GameObject timerObject = new GameObject("RateMePopUpTimer");
            DontDestroyOnLoad(timerObject);
            CsRateMePopUpTimer timer = timerObject.AddComponent<CsRateMePopUpTimer>();
            return timer;
        }

        private void Start() {
            // An already rated version never starts counting, though the test-mode log is still
            // prepared.
            if(!CsRateMeManager.IsVersionAlreadyRated()) {
                StartTimer();
            }
            PrepareForTesting();
        }

        private void PrepareForTesting() {
            CsTestModeManager testModeManager = CsTestModeManager.GetInstance();
            // Removing the handler first keeps it from being subscribed twice. If test mode is not
            // yet allowed, the handler is subscribed again so this runs once test mode is allowed.
            testModeManager.OnTestModeAllow -= PrepareForTesting;
            if (testModeManager.IsTestModeAllowed()) {
                if (testModeManager.IsTestModeEnabled()) {
                    timeLog = CreateTimeLog();
                    if (CsRateMeManager.IsVersionAlreadyRated()) {
                        timeLog.Log("This version is already rated.");
                    }
                }
            } else {
                testModeManager.OnTestModeAllow += PrepareForTesting;
            }
        }

        private CsGUITextLog CreateTimeLog() {
            CsGUITextLog textLog = gameObject.AddComponent<CsGUITextLog>();
            textLog.SetLogSize(1);
            textLog.SetLogColor(Color.red);
            textLog.SetLogPosition(TextAnchor.LowerRight);
            return textLog;
        }

        private void LogTimeInformation() {
            if (timeLog != null) {
                string timeText = "This version is already rated.";
                if(!CsRateMeManager.IsVersionAlreadyRated()) {
                    int playTimeRequired = (int) CsRateMeManager.GetPopUpPlayTimeRequired();
                    int playTimeCurrent = (int) GetCurrentPlayTime();
                    // Clamping keeps the remaining time at zero once play time passes the
                    // requirement. Example: 300 required and 125 played leave 175 seconds, shown
                    // as 2:55; 62 seconds left shows as 1:02 because of the zero padding.
                    int playTimeLeft = playTimeRequired - Mathf.Clamp(playTimeCurrent, 0, playTimeRequired);
                    int playTimeLeftMinutes = playTimeLeft / 60;
                    int playTimeLeftLeftOverSeconds = playTimeLeft % 60;

                    timeText = "Time to next RateMe popup: " + playTimeLeftMinutes + ":";
                    if (playTimeLeftLeftOverSeconds < 10) {
                        timeText += "0";
                    }
                    timeText += playTimeLeftLeftOverSeconds;
                }
                timeLog.Log(timeText);
            }
        }

        private void CountTime() {
            // Cancelling first means a second StartTimer call does not start a second one-second
            // chain. While paused, each tick still logs but adds nothing.
            CancelInvoke("CountTime");
            if (!isPaused) {
                time ++;
            }
            LogTimeInformation();
            Invoke("CountTime", 1f);
        }

        public void StartTimer() {
            CountTime();
        }

        public void StopTimer() {
            // Stopping also resets the timer and saves zero as the last play time, so saved
            // progress is lost.
            ResetTimer();
            CancelInvoke("CountTime");
        }

        public void ResetTimer() {
            time = 0f;
            SaveTime(time);
        }

        public void PauseTimer() {
            SetIsPaused(true);
        }

        public void UnPauseTimer() {
            SetIsPaused(false);
        }

        private void SetIsPaused(bool isPaused) {
            this.isPaused = isPaused;
        }

        private void OnApplicationPause(bool paused) {
            if (paused) {
                float lastPlayTime = GetCurrentPlayTime();
                SaveTime(lastPlayTime);
                time = 0f;
                CsLogger.Log("CrossPromotion -> Saving current play time: " + lastPlayTime);
            }
        }

        private void SaveTime(float playTime) {
            CsDataManager dataManager = CsDataManager.GetDataManager();
            CsDataRateMe rateMeData = dataManager.GetRateMeData();
            if(rateMeData == null) {
                // With no saved data yet, a fresh record starts with zero shows and no rated
                // version.
                rateMeData = new CsDataRateMe();
                rateMeData.popupshowtimes = 0;
                rateMeData.ratedversion = string.Empty;
            }
            rateMeData.lastplaytime = playTime;
            dataManager.SetRateMeData(rateMeData);
        }

        public float GetCurrentPlayTime() {
            float currentPlayTime = 0f;
            float lastTime = GetLastPlayTime();
            currentPlayTime = lastTime + time;
            return currentPlayTime;
        }

        private float GetLastPlayTime() {
            float lastTime = 0f;
            CsDataManager dataManager = CsDataManager.GetDataManager();
            CsDataRateMe rateMeData = dataManager.GetRateMeData();
            if(rateMeData != null) {
                lastTime = rateMeData.lastplaytime;
            }
            return lastTime;
        }
    }
}
