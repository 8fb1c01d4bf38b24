/*
 * Fetches a cross-promotion XML document from a server, stores the links and localized texts it
 * contains, then downloads the promotional image into a texture that other scripts read through
 * the public getters. Awake calls Init only when a ScreenPromotionScript2 exists in the scene.
 * Init builds the request URL and starts WaitForXMLData, which hands a successful response to
 * ParseXMLData. ParseXMLData reads the root elements and the trailer, fills the link fields,
 * PlayerPrefs keys and the static per-language text table, and finally starts WaitForTexture.
 * Start keeps a single instance alive across scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System;

public class CrossPromotionScript2 : MonoBehaviour
{
	public string bundleVersion = string.Empty;

	/// <summary>
	/// Sent as the gid query value in every server request and in the promotional link.
	/// </summary>
	public static int gameId = 23;
	
	private const int textureRedownloadsLimit = 3;
	/// <summary>
	/// Built by Init from the lowercased platform name, an underscore and the device model. It is
	/// static, so GetPromotionalLink and the statistics tracker setup use the same value.
	/// </summary>
	private static string pid = string.Empty;
	
	public bool useTestSever;
	public string urlImage;
	/// <summary>
	/// Becomes true only once a downloaded image has been loaded into the texture, so callers can
	/// poll it before calling GetPromotionalTexture.
	/// </summary>
	public bool hasLoaded;
	
	private string urlLink;
	private string urlLinkFullVersion = string.Empty;
	private string mailurl = string.Empty;
	private string facebooklikeurl = string.Empty;
	private string reviewUsLink = string.Empty;
	private string baseUrl = string.Empty;
private string XmlText;
private string errorInfo;
	
	private Trailer trailer;
	
	private Texture2D texture;
	
	private static string uuid;
	
	private static bool sendAckUuid;
	
	private int textureRedownloads = 0;
	
	/// <summary>
	/// Static, so texts parsed by one instance stay available to GetCustomTextForLanguage after
	/// scene changes. Maps each language to its key-to-text entries.
	/// </summary>
	private static Dictionary<SystemLanguage, Dictionary<string, string>> textDictionaries;

	private float xmlDataDownloadTime;
	private float textureDownloadTime;
	/// <summary>
	/// Counts texture downloads that passed the size check; SetVarToDefault zeroes it.
	/// </summary>
	private int requestTimes = 0;
	private string promotionTitle = string.Empty;
	
	bool firstload = true;
							
	void Awake()
	{
		if (textDictionaries == null)
		{
			textDictionaries = new Dictionary<SystemLanguage, Dictionary<string, string>>();
		}
		
		// Requests are made only in scenes that contain a ScreenPromotionScript2; otherwise
		// nothing is downloaded.
		if ((ScreenPromotionScript2)FindObjectOfType(typeof(ScreenPromotionScript2)) != null)
		{
			Debug.Log("Init!!!!!");
			Init ();
		}
		else
			Debug.Log("Not found Auto Play!!");
		
	}	
	
	// Use this for initialization
	void Start ()
	{
		CrossPromotionScript2[] objs = (CrossPromotionScript2[])FindObjectsOfType(typeof(CrossPromotionScript2));		
		// Awake has already run on every copy by this point. When more than one copy exists, this
		// newer one removes itself and the surviving copy is kept across scene loads.
		if (objs.Length > 1)
		{
			Destroy(this.gameObject);
		}
		else
		{
			DontDestroyOnLoad(this.gameObject);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	private void Init()
	{
		
		bundleVersion = GetVersionFromResources();
		
		// Must be set before the URL is built, because GetRequestUrlString reads the static pid
		// and strips its spaces.
		pid = GetPlatformString() + "_" + SystemInfo.deviceModel;
		
		Debug.Log ("model:"+ SystemInfo.deviceModel + " name:"+SystemInfo.deviceName);
		
		// The device identifier is read once per process and reused by later instances.
		if (uuid == null)
		{
			uuid = SystemInfo.deviceUniqueIdentifier;
		}
		
		Debug.Log("UUID: " + uuid);
		
		string requestUrl;
		if (useTestSever)
		{
			requestUrl = GetRequestUrlToTestServer (false);
		}
		else
		{
			requestUrl = GetRequestUrlToNormalServer (false);
		}
		
		Debug.Log("URL USED: "+requestUrl);
		
		// Skips the download when this instance already holds a texture.
		if (texture == null)
		{
			WWW www = new WWW(requestUrl);	
			StartCoroutine(WaitForXMLData(www));
		}
	}
	
	void OnApplicationPause()
	{
		// The first pause callback is ignored. Later ones store the elapsed play time, truncated
		// to whole seconds, which the next request reports as sessiontime.
		if(firstload)
		{
			Debug.Log ("First Load!");
			firstload=false;
		}
		else
		{
			PlayerPrefs.SetFloat("sessiontime", (int)Time.time);
		}
	}
	
	void OnApplicationQuit()
	{
		PlayerPrefs.SetFloat("sessiontime", (int)Time.time);
	}
	
	private string GetRequestUrlToNormalServer (bool isAck)
	{
		return GetRequestUrlString (false, isAck);
	}
	
	private string GetRequestUrlToTestServer (bool isAck)
	{
		return GetRequestUrlString (true, isAck);
	}
	
	/// <summary>
	/// Builds the query in a fixed order: gid, pid with spaces removed, lang and version, then uuid
	/// when it is non-empty, ack=true for acknowledgements, and sessiontime when a non-zero value
	/// was stored. For example, gid 23 and a device model "Pixel 4" give
	/// "&amp;gid=23&amp;pid=&lt;platform&gt;_Pixel4&amp;lang=English&amp;version=" before the
	/// optional parts. The whole string is then escaped with Uri.EscapeUriString.
	/// </summary>
	private string GetRequestUrlString (bool isTestServer, bool isAck)
	{
		string requestUrl = string.Empty;
		
		string defaultServerPath = "http://gt.promoserver.example:8080/gameserver/Helper.action?gamePlay";
		
		if (isTestServer)
			defaultServerPath = "http://192.168.0.173:8080/zenletix-client/gameserver/Helper.action?gamePlay";
		
		string gameIdPath = "&gid=" + CrossPromotionScript2.gameId;
		string platformIdStr = "&pid=" +  CrossPromotionScript2.pid.Replace(" ", string.Empty);
		string uuidPath = "&uuid=" + CrossPromotionScript2.uuid;
		string sessiontimePath = "&sessiontime=" + PlayerPrefs.GetFloat("sessiontime");
		string languagePath = "&lang=" + Application.systemLanguage.ToString();
		string ackPath = "&ack=true";
		string versionPath = "&version=" + bundleVersion;
		
		requestUrl = defaultServerPath + gameIdPath + platformIdStr + languagePath + versionPath;
		
		if (!CrossPromotionScript2.uuid.Equals (string.Empty) )
			requestUrl += uuidPath;
		
		if (isAck) {
			requestUrl += ackPath;
		}
		
		if (PlayerPrefs.GetFloat("sessiontime") != 0) {
			requestUrl += sessiontimePath;
		}
		
		requestUrl = System.Uri.EscapeUriString(requestUrl);
		
		return requestUrl;
	}
	
	IEnumerator WaitForXMLData(WWW www)
	{
		// Suspends until the request finishes. errorInfo then holds "None" on success or the error
		// text otherwise, and GetConnectionResult returns it.
		yield return www;
		
		if (www.error == null)
		{
 			Debug.Log("XMLData Downloaded Successfully!");
			xmlDataDownloadTime = Time.time;
			errorInfo = "None";
			Debug.Log("XMLData Downloaded Time:"+xmlDataDownloadTime);
			
			ParseXMLData(www);
			
			// Stored after parsing, so GetXmlText returns the raw document only once ParseXMLData
			// has finished.
			XmlText = www.text;
			Debug.Log("XML!!!" + XmlText);
		}
		else
		{
			Debug.Log("WWW Error: " + www.error);
			errorInfo = www.error;
		}
	}
	
	IEnumerator WaitForTexture(WWW www)
	{			
		yield return www;
		
		
		if (www.error == null)
		{			
			// Responses of 2000 bytes or fewer are not treated as an image and are fetched again
			// from urlImage. textureRedownloads is never reset, so with the limit of 3 there are
			// at most three retries per instance: counts 0, 1 and 2 each trigger a retry, and at 3
			// the download stops.
			if (www.size > 2000)
			{
				Debug.Log("Texture Downloaded Successfully");
				requestTimes++;
				textureDownloadTime = Time.time;
				Debug.Log ("Texture Downloaded Time:"+ textureDownloadTime);
				// LoadImageIntoTexture replaces the 32x32 placeholder size with the image's own
				// dimensions.
				texture = new Texture2D(32, 32, TextureFormat.ARGB32, false);
				www.LoadImageIntoTexture(texture);	
				hasLoaded = true;
			}
			else
			{
				if (AssertTextureRedownloadsReached()) {
					Debug.Log ("Texture cannot be redownloaded");
				} else {
					Debug.Log ("Trying to redownload the texture");
					textureRedownloads++;
					www = new WWW(urlImage);	
					StartCoroutine(WaitForTexture(www));
				}
			}	
		}
		else
		{
			Debug.Log("WWW Error: " + www.error);
		}
	}
	
	private bool AssertTextureRedownloadsReached() {
		bool result = false;
		
		if (textureRedownloads >= textureRedownloadsLimit) {
			result = true;
		}
		
		return result;
	}
	
	public string getFullVersionUrl()
	{
		return urlLinkFullVersion;
	}
	
	public string GetPromotionalLink()
	{
		// pid is appended as stored, spaces included, unlike the server request, where they are
		// removed.
		return urlLink + "?gid=" + gameId + "&pid=" + pid;
	}
	
	public Texture2D GetPromotionalTexture()
	{
		return texture;
	}
	
	public string GetReviewUsLink()
	{
		return reviewUsLink;
	}
	
	public string GetXmlText()
	{
		return XmlText;
	}
	
	public string GetMailLink()
	{
		return mailurl;
	}
	
	public string GetFacebooklikeLink()
	{
		return facebooklikeurl;
	}
	
	public float GetXmlDownloadTime()
	{
		return xmlDataDownloadTime;
	}
	
	public float GetTextureDownloadTime()
	{
		return textureDownloadTime;
	}
	
	public string GetConnectionResult()
	{
		return errorInfo;
	}
	
	public int GetValidRequestTime()
	{
		return requestTimes;
	}
	
	public string GetBaseUrl()
	{
		return baseUrl;
	}
	
	/// <summary>
	/// Clears the downloaded links and state. urlLink, texture, promotionTitle and the static text
	/// table keep their values.
	/// </summary>
	public void SetVarToDefault()
	{
		bundleVersion = string.Empty;

		urlImage = string.Empty;
		hasLoaded = false;

		urlLinkFullVersion = string.Empty;
		
		mailurl = string.Empty;
		facebooklikeurl = string.Empty;
		reviewUsLink = string.Empty;
		
		XmlText = string.Empty;
		errorInfo = null;
		
		requestTimes = 0;
	}
	
	private void ParseXMLData(WWW www)
	{
		string xml = www.text;
		
		Debug.Log ("XML: " + xml);
		
		List<CustomXmlElement> xmlElementListInRoot = XmlReaderHelper.ReadElements(xml.Trim());
		
		// The trailer is read before the element loop because ReadLanguageEntries, reached through
		// the dictionary element, reads trailer.splashtext.
		trailer = XmlReaderHelper.ReadTrailer(xml.Trim());
		
		xmlElementListInRoot.ForEach(element=>{
			switch (element.Name)
			{
			case "uuid":
				PlayerPrefs.SetString("uuid", element.Value);
				// The flag lets SendUuidAck send one acknowledgement for each uuid element
				// received.
				sendAckUuid = true;
				SendUuidAck();
				break;
			case "crosspromotion-image":
				urlImage = element.Value;
				break;
			case "crosspromotion-url":
					urlLink = element.Value;
				break;
			case "review":
					reviewUsLink = element.Value;
					Debug.Log ("Review Us Link: " + reviewUsLink);
					PlayerPrefs.SetString ("reviewUsLink", reviewUsLink);
					break;
			case "mail":
					mailurl = element.Value;
					Debug.Log ("Mail Link: " + mailurl);
					PlayerPrefs.SetString ("subscribeLink", mailurl);
					break;
			case "facebooklike":
					facebooklikeurl = element.Value;
					Debug.Log ("Facebook like Link: " + facebooklikeurl);
					PlayerPrefs.SetString ("facebooklike", facebooklikeurl);
					break;
			case "facebooklikeapp":
					Debug.Log ("Facebook like App Link: " + element.Value);
					PlayerPrefs.SetString ("facebooklikeapp", element.Value);
					break;
			case "statistics-url":
				string statisticsUrl = element.Value;
				MiniGameInfoManager.GetInstance().SetMiniGameTrackerInfo(statisticsUrl, CrossPromotionScript2.gameId, CrossPromotionScript2.pid);
				break;
			case "dictionary":
				// The whole document is passed, not just this element, so every language entry in
				// it is read.
				ReadLanguageEntries(xml);
				break;
			}
		});
				
		promotionTitle = XmlReaderHelper.ReadCrosspromotionTitle(xml.Trim());
		
		// A splash image in the trailer overrides the crosspromotion-image element.
		if (trailer.splashimage != null)
		{
			urlImage = trailer.splashimage;
		}
		
		Debug.Log ("UrlImage: " + urlImage);
		Debug.Log ("UrlLink: " + urlLink);
		Debug.Log ("UrlFullVersionLink: " + urlLinkFullVersion);
		
		
		
		// The texture download starts here with whatever urlImage holds after parsing.
		www = new WWW(urlImage);
		StartCoroutine(WaitForTexture(www));	
	}
	
	public string GetPromotionTitle()
	{
		return promotionTitle;
	}
	
	private void SendUuidAck()
	{
		if (sendAckUuid)
		{
			Debug.Log("Sending ACK for uuid " + uuid);
			
			// Cleared before the request is created, so repeated calls send no further
			// acknowledgement until the flag is set again.
			sendAckUuid = false;
			
			string requestAck; 
			
			if (useTestSever)
			{
				requestAck = GetRequestUrlToTestServer (true);
			}
			else
			{
				requestAck = GetRequestUrlToNormalServer (true);
			}
			
			WWW www = new WWW(requestAck);
		}
	}
	
	public void ReadLanguageEntries(string xmlString)
	{
		List<LanguageEntryElement> entries = XmlReaderHelper.ReadLanguageEntries (xmlString);

		foreach (LanguageEntryElement entry in entries)
		{
			String lang = entry.Language;
			String key = entry.Key;
			String def = entry.Value;
			
			// When the trailer has splash text, it replaces the value of every entry, so all keys
			// in all languages map to the same text.
			if (trailer.splashtext != null)
			{
				def = trailer.splashtext;
			}
			
			// The language name must match a SystemLanguage member exactly. Otherwise Enum.Parse
			// throws, and the remaining entries are not read.
			SystemLanguage language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), lang);
			
			if (!textDictionaries.ContainsKey(language))
			{
				textDictionaries[language] = new Dictionary<string, string>();
			}
			
			Dictionary<string, string> dictionary = textDictionaries[language];
			
			Debug.Log ("Adding promo text: "+key +","+def);
			
			// When a key is seen again, including on a later download, the first stored text is
			// kept.
			if (!dictionary.ContainsKey(key))
				dictionary.Add(key, def);
			
		}
		
	}

	/// <summary>
	/// Looks the id up in the requested language and falls back to English. Returns null when
	/// neither language has the id.
	/// </summary>
	public static string GetCustomTextForLanguage(SystemLanguage language, string id)
	{
		string text = null;
		if (!textDictionaries.ContainsKey(language) || !textDictionaries[language].TryGetValue(id, out text))
		{
			if (textDictionaries.ContainsKey(SystemLanguage.English))
			{
				textDictionaries[SystemLanguage.English].TryGetValue(id, out text);
			}
		}
		return text;
	}
	
	private string GetVersionFromResources()
	{	
		return string.Empty;
	}
	
	private string GetPlatformString()
	{
		return PlatformChecker.GetPlatform().ToString().ToLower();
	}
}
