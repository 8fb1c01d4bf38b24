/*
 * Opens a URL through an Android VIEW intent, but only when some installed activity can handle it,
 * and reports whether it did. OpenUrl returns false on any other platform without touching Java.
 * On Android it parses the string into an android.net.Uri, wraps it in a VIEW intent, and asks the
 * current Unity player activity's package manager how many activities match. It starts the intent
 * only when that count is above zero, and disposes every Java proxy it created before returning.
 */
using UnityEngine;

namespace LorleMex.ParentsPage {
    public class CsAndroidFacebookLauncher {

        public static bool OpenUrl(string url) {
            bool success = false;
            if (Application.platform == RuntimePlatform.Android) {
                success = StartViewForFacebookAppUrl(url);
            }
            return success;
        }

        /// <summary>
        /// A count of zero means nothing can show the link, so false is returned and the caller can
        /// fall back to another URL.
        /// </summary>
        private static bool StartViewForFacebookAppUrl(string url) {
            bool success = false;

            AndroidJavaObject data = CreateUriFromUriString(url);
            AndroidJavaObject intentObject = GetViewForData(data);
            AndroidJavaObject activity = GetUnityPlayerActivity();
            AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");

            int activitiesSize = GetIntentActivitiesSize(packageManager, intentObject);
            if (activitiesSize > 0) {
                activity.Call("startActivity", intentObject);
                success = true;
            }
            // Disposal runs on both the started and the not-started paths, releasing the Java
            // references each proxy holds.
            data.Dispose();
            intentObject.Dispose();
            packageManager.Dispose();
            activity.Dispose();

            return success;
        }

        private static int GetIntentActivitiesSize(AndroidJavaObject packageManager, AndroidJavaObject intentObject) {
            // The flags argument 0 asks for all matching activities with no filtering; only the
            // size of the returned list is used.
            AndroidJavaObject activities = packageManager.Call<AndroidJavaObject>("queryIntentActivities", intentObject, 0);
            int size = activities.Call<int>("size");
            activities.Dispose();
            return size;
        }

        private static AndroidJavaObject CreateUriFromUriString(string uriString) {
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", uriString);
            uriClass.Dispose();
            return uriObject;
        }

        private static AndroidJavaObject GetViewForData(AndroidJavaObject data) {
            object[] args = new object[2] { "android.intent.action.VIEW", data };
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", args);
            return intentObject;
        }

        private static AndroidJavaObject GetUnityPlayerActivity() {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            unityPlayer.Dispose();
            return activity;
        }
    }
}
