/*
 * Connects the OBB downloader to an on-screen text snippet. It subscribes to all four events and
 * then calls Initialize. It shows a downloading or no-storage message, or hides the message; on
 * completion it also loads the Intro scene.
 */
using UnityEngine;
using TouchPal.LorleMexSDK;

public class OBBDownloaderScene : MonoBehaviour
{
	private const string downloadingSnippetId = "obbdownloading";
	private const string noSDCardSnippetId = "obbnoextstorage";
	
	[SerializeField]
	private LorleMex.CsLanguageSnippet obbSnippet;
	[SerializeField]
	private OBBDownloader obbDownloader;
	
	// Use this for initialization
	void Start()
	{
		obbDownloader.OnOBBNoSDCard += HandleOnOBBNoSDCard;
		obbDownloader.OnOBBDownloading += HandleOnOBBDownloading;
		obbDownloader.OnOBBDownloadComplete += HandleOnOBBComplete;
		obbDownloader.OnOtherPlatform += HandleOnOtherPlatform;

        Debug.Log("<debug> start obb downloader scene");
        // Initialize comes after the subscriptions because it can raise an event before returning,
        // for example completion in the editor with OBBPresent.
        obbDownloader.Initialize();
	}
	
	private void HandleOnOBBNoSDCard()
	{
		obbSnippet.SetSnippet(noSDCardSnippetId);
	}
	
	private void HandleOnOBBDownloading()
	{
		obbSnippet.SetSnippet(downloadingSnippetId);
	}
	
	private void HandleOnOBBComplete()
	{
		HideObbSnippet();
		
		Application.LoadLevel("Intro");
	}
	
	private void HandleOnOtherPlatform()
	{
		HideObbSnippet();
	}

	private void HideObbSnippet()
	{
		obbSnippet.renderer.enabled = false;
	}
}
