/*
 * Checks for the app's expansion (OBB) file and reports the result through four events: no
 * external storage, downloading, complete, or unsupported platform. On Android it configures
 * GooglePlayDownloader and checks again each time the app resumes. In the editor, testMode decides
 * which outcome is reported; on any other platform it raises OnOtherPlatform and quits.
 * Subscribers must be attached before Initialize, because the outcome can be raised during that
 * call.
 */
using UnityEngine;
using TouchPal.LorleMexSDK;

public class OBBDownloader : MonoBehaviour
{
	public delegate void OBBDownloaderHandler();
	public event OBBDownloaderHandler OnOBBNoSDCard;
	public event OBBDownloaderHandler OnOBBDownloading;
	public event OBBDownloaderHandler OnOBBDownloadComplete;
	public event OBBDownloaderHandler OnOtherPlatform;
	
	[SerializeField]
	private string LVLKey;
	
	private enum TestMode
	{
		OBBPresent,
		OBBDownload,
		NoSDCard,
		OtherPlatform,
	}
	[SerializeField]
	private TestMode testMode = TestMode.OBBDownload;
	[SerializeField]
	private string packageName = string.Empty;
	[SerializeField]
	private int version = 1;
	
	/// <summary>
	/// Editor-only record of whether the download counts as finished; NeedFinishDownload reads it
	/// when not on Android.
	/// </summary>
	private bool fakeDownloaded;
	/// <summary>
	/// Set by OBBComplete, so later checks on resume do not raise completion again.
	/// </summary>
	private bool completedBefore;

    public void Initialize()
    {
        // OBBPresent counts as already downloaded, so the editor path completes at once.
        fakeDownloaded = testMode == TestMode.OBBPresent;

        Debug.Log("<debug> initialize obb downloader");
        Debug.Log("<debug> platform is " + PlatformChecker.GetPlatform());
        if (PlatformChecker.GetPlatform() == DeploymentPlatform.Android)
        {
            Debug.Log("<debug> check platform succeed");
            // These static settings must be assigned before GooglePlayDownloader.Initialize and
            // FetchOBB read them.
            GooglePlayDownloader.LVLKey = LVLKey;
            GooglePlayDownloader.obb_package = packageName;
            GooglePlayDownloader.obb_version = version;
            Debug.Log("<debug> GooglePlayDownloader initialize");
            GooglePlayDownloader.Initialize();
            FetchOBB();
        }
        else if (Application.isEditor && (testMode != TestMode.OtherPlatform))
        {
            FakeFetchOBB();
        }
        else
        {
            if (OnOtherPlatform != null)
            {
                OnOtherPlatform();
            }
            // With testMode OtherPlatform in the editor this branch runs too; there
            // Application.Quit is ignored, so only the event and the log take effect.
            Debug.LogError("OBB files are supported only on " + DeploymentPlatform.Android);
            Application.Quit();
        }
    }

	private void OnApplicationPause(bool pause)
	{
		// Each return to the foreground on Android repeats the whole check.
		if (!pause && PlatformChecker.GetPlatform() == DeploymentPlatform.Android)
		{
			FetchOBB();			
		}
	}

    private bool NeedFinishDownload()
    {
        if (PlatformChecker.GetPlatform() == DeploymentPlatform.Android)
        {
            string expFilePath = null;
            string expPath = GooglePlayDownloader.GetExpansionFilePath();
            expFilePath = GooglePlayDownloader.GetMainOBBPath(expPath);
            
            Debug.Log("Main OBB file path: " + expFilePath);

            // A null main OBB path means a download is still needed. On builds that are neither
            // Android nor the editor, this method returns false.
            return expFilePath == null;
        }
        else if (Application.isEditor && (testMode != TestMode.OtherPlatform))
        {
            return !fakeDownloaded;
        }

        return false;
    }

	private void FakeComplete()
	{
		fakeDownloaded = true;

		if (OnOBBDownloadComplete != null)
		{
			OnOBBDownloadComplete();
		}
	}
	
	private void FakeFetchOBB()
	{
		if (NeedFinishDownload())
		{
			switch (testMode) {
			case TestMode.OBBDownload:
				if (OnOBBDownloading != null)
				{
					OnOBBDownloading();
				}

                // CancelInvoke with no argument drops every pending Invoke on this component, so a
                // repeated call restarts the 3-second wait rather than completing twice.
                CancelInvoke();

				Invoke("FakeComplete", 3f);
				break;
			case TestMode.NoSDCard:
				if (OnOBBNoSDCard != null)
				{
					OnOBBNoSDCard();
				}
				break;
			// Not reached from Initialize: OBBPresent makes NeedFinishDownload false, and
			// OtherPlatform never calls FakeFetchOBB.
			default:
				break;
			}
		}
		else
		{
            FakeComplete();
		}
	}
	
	private void FetchOBB()
	{
        Debug.Log("<debug> Fetching OBB");
        Debug.Log("Key: " + GooglePlayDownloader.LVLKey);
        Debug.Log("package: " + GooglePlayDownloader.obb_package);
        Debug.Log("version: " + GooglePlayDownloader.obb_version);
		// Storage is checked first, because a null expansion path is read as missing external
		// storage before the OBB file itself is looked for.
		if (SDCardMissing())
		{
			if (OnOBBNoSDCard != null)
			{
				OnOBBNoSDCard();
			}
		}
        else if (NeedFinishDownload())
		{
			if (OnOBBDownloading != null)
			{
				OnOBBDownloading();
			}
			
			GooglePlayDownloader.FetchOBB();
		}
		else if (!completedBefore)
		{
			OBBComplete();
		}
	}
	
	private bool SDCardMissing()
	{
        string expFilePath = GooglePlayDownloader.GetExpansionFilePath();
        Debug.Log("Expansion file path: " + expFilePath);
		return expFilePath == null;
	}
	
	private void OBBComplete()
	{
		completedBefore = true;
		
		if (OnOBBDownloadComplete != null)
		{
			OnOBBDownloadComplete();
		}
	}
}
