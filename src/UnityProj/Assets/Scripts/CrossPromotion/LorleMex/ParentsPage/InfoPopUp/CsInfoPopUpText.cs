/*
 * On Awake, writes platform details and the svn version from CsPlatformChecker into two TextMesh
 * objects, then calls each one's CsTextMeshController.Awake. Each TextMesh must carry that
 * controller.
 */
using UnityEngine;
using LorleMex.Platform;

namespace LorleMex.ParentsPage.InfoPopUp
{
public class CsInfoPopUpText : MonoBehaviour
{
	[SerializeField]
	private TextMesh textDetails;
	
	[SerializeField]
	private TextMesh textSvn;


	private void Awake()
	{
		CsPlatformChecker.CsPlatformData platformData = CsPlatformChecker.GetData();
		
		string details = GetDetails(platformData);
		string svnVersion = platformData.svnVersion;

		SetText(textDetails, details);
		SetText(textSvn, svnVersion);
	}

	private void SetText(TextMesh textMesh, string textString)
	{
		textMesh.text = textString;
		textMesh.GetComponent<CsTextMeshController>().Awake();
	}

	private string GetDetails(CsPlatformChecker.CsPlatformData platformData)
	{
		// Parts joined by '-': deployment platform, Unity version, bundle version and version-file
		// version, followed by a fixed literal with no trailing separator.
		string details = string.Empty;
		char separator = '-';
		
		details += platformData.deploymentPlatform.ToString() + separator;
		details += platformData.unityVersion + separator;
		details += platformData.bundleVersion + separator;
		details += platformData.versionFileVersion + separator;
		details += "1.3.2";
		return details;
	}
}
}
