/*
 * Decides whether to ask for a rating by comparing the saved rated version with the build's bundle
 * version and the pop-up timer's play time with 600 seconds; SetVersionRated saves the current
 * version, so later checks say no until the bundle version changes.
 */
using LorleMex.Platform;
using LorleMex.RateMe.PopUp;

namespace LorleMex.RateMe {
    // When to ask for a rating: after enough play time, and never again for a version already rated.
    public class CsRateMeManager {
        private const float popUpPlayTimeRequired = 600f;

        public static float GetPopUpPlayTimeRequired() {
            return popUpPlayTimeRequired;
        }

        public static bool IsVersionAlreadyRated() {
            CsDataRateMe rateMeData = CsDataManager.GetDataManager().GetRateMeData();
            // With no saved rate-me data, this version counts as not yet rated.
            return rateMeData != null && rateMeData.ratedversion == CsPlatformChecker.GetData().bundleVersion;
        }

        public static void SetVersionRated() {
            CsDataRateMe rateMeData = CsDataManager.GetDataManager().GetRateMeData();
            // With nothing saved yet, a fresh record is made so the rating is still stored.
            if (rateMeData == null) {
                rateMeData = new CsDataRateMe();
            }
            rateMeData.ratedversion = CsPlatformChecker.GetData().bundleVersion;
            CsDataManager.GetDataManager().SetRateMeData(rateMeData);
        }

        public static bool IsTimeForPopUp() {
            bool isTime = false;
            if (!IsVersionAlreadyRated()) {
                isTime = CsRateMePopUpTimer.GetPopUpTimer().GetCurrentPlayTime() >= GetPopUpPlayTimeRequired();
            }
            return isTime;
        }
    }
}
