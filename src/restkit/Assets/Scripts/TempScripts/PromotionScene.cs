/*
 * Builds and fills a paged promotion panel from XML text. Update polls for the text, from xmlFile
 * when testGame is set and otherwise from CrossPromotionScript2, and ParseXMLData fills parallel
 * lists of names, image URLs and store URLs. CreateItems then makes one button for every game
 * after the first, laid out in columns of four, and SetItemsInformation passes names and store
 * URLs to the headline, the trailer screen and the buttons. After SlideInEnd, images load one per
 * step through imageIndex, either from the persistent-data cache or by download, until the last
 * button is filled and loadState becomes Loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PromotionScene : MonoBehaviour
{
	private enum LoadImageState
	{
		Unload,
		Loading,
		Loaded
	}
	
	/// <summary>
	/// Downloads of 2000 bytes or less are retried up to this many times; after that the image is
	/// skipped.
	/// </summary>
	private const int textureRedownloadsLimit = 3;
	private List<string> listGameName = new List<string>();
	/// <summary>
	/// Offset by one from the other lists: index 0 holds the trailer image, so listImageUrl[i+1]
	/// belongs to listGameName[i] and listStoreUrl[i].
	/// </summary>
	private List<string> listImageUrl = new List<string>();
	private List<string> listStoreUrl = new List<string>();
	/// <summary>
	/// listButtons[j] shows game j+1, because game 0 goes to the headline.
	/// </summary>
	private List<PromothionButton> listButtons = new List<PromothionButton>();
	
	//****For XML****
	public string xmlFile = string.Empty;
	public bool testGame;
	private string headLine = string.Empty;
	private Transform leftCollider;
	//***************
	
	//****For PromothionButton Create****
	public GameObject promothionPrefab;
	public Transform firstPrefabPoint;
	public float verticalDistance = 0.5f;
	public float horizontalDistance = 0.5f;
	
	private Vector3 newObjectPosition;
	//***********************************
	
	private bool isFirstPage = true;
	private bool canSlideIn = true;
	private bool HasLoaded = false;
	private bool canLoadImage = false;
	private bool useTrailer;
	//***************
	private string loadingImageName = string.Empty;
	private string subscribe;
	/// <summary>
	/// Index into listImageUrl: 0 is the trailer, 1 the headline, and any k of 2 or more is
	/// listButtons[k-2].
	/// </summary>
	private int imageIndex;
	private int textureRedownloads;
	//***************
	private bool canLoadXml = true;
	
	//UI Data
	private Transform contentcontainer;//full of all image
	private PromotionSwipeContainer swipeContainer;
	private Transform rightButton;//catch the right button for resize
	private HeadlinePromothion bigPromotion;//page one
	private TrailerScreen trailerScreen;
	private Trailer trailer;
	
	private bool moveToNewPage;
	private float pageBallPosX;
	/// <summary>
	/// Unload lets Update start the next load, Loading blocks new loads while one runs, and Loaded
	/// ends loading.
	/// </summary>
	private LoadImageState loadState = LoadImageState.Unload;
	//******************
	
	//****For Cross Promotion****
	private CrossPromotionScript2 cps2;
	//***************************
	
	private bool hasCreated = false;
	
	//******New PromothionPageOne*********
	private bool canUpdateCollider;
	private Transform colliderWall;
	//************************************************
	void Awake ()
	{
	}
	// Use this for initialization
	void Start ()
	{
		
		newObjectPosition = firstPrefabPoint.localPosition;
		contentcontainer = transform.Find("SwipeContainerExample/contentcontainer");
		leftCollider = transform.Find("SwipeContainerExample/contentcontainer/leftCollider");
		Vector3 newPos = leftCollider.position;
		// Puts leftCollider on the left edge of the content collider, so UpdateContainerCollider
		// can measure the width from it.
		newPos.x = contentcontainer.position.x - contentcontainer.collider.bounds.extents.x;
		leftCollider.position = newPos;
		bigPromotion = UnityObjectHelper.FindObjectByType<HeadlinePromothion>();
		trailerScreen = UnityObjectHelper.FindObjectByType<TrailerScreen>();
		cps2 = UnityObjectHelper.FindObjectByType<CrossPromotionScript2>();
		swipeContainer = UnityObjectHelper.FindObjectByType<PromotionSwipeContainer>();
		colliderWall = transform.Find("ColliderWall");
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(canLoadXml)
		{
			if(testGame)
			{
				ParseXMLData(xmlFile);
				canLoadXml = false;
			}
			else
			{
				// Polled every frame until CrossPromotionScript2 returns non-empty text; parsing
				// then runs once.
				string txt = cps2.GetXmlText();
				if(txt != null && txt.Length > 0)
				{
					ParseXMLData(txt);
					canLoadXml = false;
				}
			}
		}
		if(HasLoaded)
		{
			// With one game or none, no buttons are made, hasCreated stays false and
			// SetItemsInformation never runs.
			if(listGameName.Count > 1)
			{
				CreateItems();
			}
		}
		if(hasCreated)
		{
			SetItemsInformation();
		}
		if(canLoadImage && loadState == LoadImageState.Unload)
		{
			LoadImaging();
		}
	}
	void LoadImaging()
	{
		Debug.Log("Start Loading Image!!!");
		loadState = LoadImageState.Loading;
		textureRedownloads = 0;
		// With no trailer, slot 0 is skipped on the first load so loading starts at the headline.
		if(imageIndex == 0 && !useTrailer)
		{
			imageIndex++;
		}
			
		// The file name from the URL becomes the cache key, used by CheckCacheFromData,
		// loadFromCache and WriteToData.
		loadingImageName = CheckImageName(listImageUrl[imageIndex]);
		
		bool isLocal = CheckCacheFromData();
		if(isLocal)
		{
			loadFromCache();

		}
		else
		{
			Debug.Log("not has:" + loadingImageName);
			string imageUrl = listImageUrl[imageIndex];
			WWW www = new WWW(imageUrl);
			StartCoroutine(WaitForTexture(www));
		}
	}
	void SetItemsInformation()
	{
		SubscribeButton sbb = UnityObjectHelper.FindObjectByType<SubscribeButton>();
		if(subscribe != null && subscribe.Length > 0)
		{
			sbb.SetText(subscribe);	
		}
		
		// Cleared first so the whole fill runs only once after CreateItems.
		hasCreated = false;
		
		trailerScreen.SetUrl(trailer.imageurl);
		trailerScreen.ShowButton();
		bigPromotion.SetName(listGameName[0]);
		bigPromotion.SetAppUrl(listStoreUrl[0]);
		bigPromotion.SetTitle(headLine);
		bigPromotion.ShowButton();
		for(int i = 1; i < listGameName.Count; i++)
		{
			listButtons[i-1].SetName(listGameName[i]);
			listButtons[i-1].SetAppUrl(listStoreUrl[i]);
			listButtons[i-1].ShowButton();
		}
		
	}
	void CreateItems()
	{
		HasLoaded = false;
		Vector3 pos = newObjectPosition;
		int _count = 0;
		// Makes Count-1 buttons. With 1×1 bounds and both distances 0.5, buttons 1-4 go to y 0,
		// -1.5, -3, -4.5; after the fourth, x moves by 1.5 and y goes back to the first row.
		for(int i = 0; i < listGameName.Count - 1; i++)
		{
			GameObject newObject = Instantiate(promothionPrefab) as GameObject;
			newObject.transform.parent = contentcontainer;
			newObject.transform.localPosition = newObjectPosition;
			PromothionButton pmb = newObject.GetComponent<PromothionButton>();
			listButtons.Add(pmb);
			_count ++;
			if(_count % 4 == 0)
			{
				pos.x = newObjectPosition.x + newObject.collider.bounds.size.x + horizontalDistance;
				pos.y = firstPrefabPoint.localPosition.y;
			}
			else
			{
				// Fires for the 9th, 13th, and so on, the first button of each column from the
				// third on, so the collider widens to reach it.
				if(_count > 8 && _count % 4 == 1)
				{
					rightButton = newObject.transform;
					UpdateContainerCollider();
				}
				pos.y = newObjectPosition.y - newObject.collider.bounds.size.y - verticalDistance;
			}
			
			
			newObjectPosition = pos;	
		}
		
		hasCreated = true;
	}
	void UpdateContainerCollider()
	{
		// World x of that button's right edge; the new width is its distance from leftCollider.
		float rightX = rightButton.position.x + rightButton.collider.bounds.extents.x;
		float newLength = Mathf.Abs(leftCollider.position.x - rightX);
		Vector3 newSize = contentcontainer.GetComponent<BoxCollider>().size;
		Vector3 newCenter = contentcontainer.GetComponent<BoxCollider>().center;
		newSize.x = newLength;
		// For a length of 10 this gives |10 - 2.7| / 2 = 3.65.
		newCenter.x = Mathf.Abs(newLength - 2.7f) / 2;
		contentcontainer.GetComponent<BoxCollider>().center = newCenter;
		contentcontainer.GetComponent<BoxCollider>().size = newSize;
	}
	void ParseXMLData(string xmlText)
	{
		string txt = xmlText;
		txt = txt.Trim();
		List<LanguageEntryElement> langElements = XmlReaderHelper.ReadLanguageEntries(txt);
		List<PromotionElement> promoElements = XmlReaderHelper.ReadPromotionEntries(txt);
		List<BigPromotionElement> bigPromoElements = XmlReaderHelper.ReadBigPromotionEntries(txt);
		//get a list of all the custom xml elements
		List<CustomXmlElement> allElements = XmlReaderHelper.ReadElements(txt.Trim());
		trailer = XmlReaderHelper.ReadTrailer(txt.Trim());
		string appid = null;
		// SetAppId runs for every packagename element, so the last one wins.
		allElements.ForEach((element) => {
			switch (element.Name) {
				case "packagename":
					appid = element.Value;
					SetAppId(appid);
					Debug.Log("Appid:" + appid);
					break;
			}
		});
		if(langElements != null)
		{
			for(int i=0; i < langElements.Count; i++)
			{
				// If several newstext entries exist, the last one is kept.
				if(langElements[i].Key == "newstext")
				{
					subscribe = langElements[i].Value;
				}
			}
		}
		if(trailer.bigimage != null)
		{
			useTrailer = true;
		}
		TriggerTrailer(useTrailer);
		
		// Added even when null, so index 0 stays the trailer slot and the offset of one holds.
		listImageUrl.Add(trailer.bigimage);
		if(bigPromoElements != null)
		{
			for(int i = 0; i < bigPromoElements.Count; i++)
			{
				listGameName.Add(bigPromoElements[i].Name);
				listImageUrl.Add(bigPromoElements[i].Image);
				// Overwritten for every big promotion, so the headline comes from the last one.
				headLine = bigPromoElements[i].Headline;
				listStoreUrl.Add(bigPromoElements[i].Url);
			}
		}
		if(promoElements != null)
		{
			int count = promoElements.Count;
			for(int i = 0; i < count; i++)
			{
				listGameName.Add(promoElements[i].Name);
				listImageUrl.Add(promoElements[i].Image);
				listStoreUrl.Add(promoElements[i].Url);
			}
		}
		HasLoaded = true;
		Debug.Log("XML HasLoaded!!!");
	}
	bool AssertTextureRedownloadsReached()
	{
		bool isReached = false;
		if(textureRedownloads >= textureRedownloadsLimit)
		{
			isReached = true;
		}
		return isReached;
	}
	string CheckImageName(string url)
	{
		string name = string.Empty;
		// Takes the last path segment up to its first dot, e.g. "a/b/game.icon.png" gives "game".
		string[] sArray = url.Split ('/');
		name = sArray[sArray.Length - 1];
		string[] dArray = name.Split ('.');
		name = dArray[0];
		return name;
	}
	bool CheckCacheFromData()
	{
		string path = Application.persistentDataPath + "/";
		string fileName = loadingImageName + ".bytes";
		bool isHasLocalTexture = System.IO.File.Exists(path + fileName);
		return isHasLocalTexture;
	}
	void loadFromCache()
	{
		string url = "file:///" + Application.persistentDataPath + "/";
		string fileName = loadingImageName + ".bytes";
		Debug.Log(url);
		WWW www = new WWW(url + fileName);
		StartCoroutine(WaitForBytes(www));
	}
	IEnumerator WaitForTexture(WWW www)
	{
		yield return www;
		
		if (www.error == null)
		{
			// Small payloads go to the retry branch and are never shown.
			if (www.size > 2000)
			{
				Debug.Log("Texture Downloaded Successfully");
				
				// The 32×32 size is a placeholder; LoadImageIntoTexture resizes the texture to the
				// image.
				Texture2D texture2d = new Texture2D(32, 32, TextureFormat.RGBA32, false);
				www.LoadImageIntoTexture(texture2d);
				if(imageIndex == 0)//using trailer
				{
					trailerScreen.SetImage(texture2d);
					loadState = LoadImageState.Unload;
				}
				else if(imageIndex == 1)//using page one
				{
					bigPromotion.SetImage(texture2d);
					loadState = LoadImageState.Unload;
				}
				else
				{
					// True only for the last button; e.g. with 5 buttons the indices run 2 to 6,
					// and 6 >= 6 gives Loaded.
					if(imageIndex >= listButtons.Count + 1)
					{
						listButtons[imageIndex - 2].SetImage(texture2d);
						loadState = LoadImageState.Loaded;
					}
					else
					{
						listButtons[imageIndex - 2].SetImage(texture2d);
						loadState = LoadImageState.Unload;
					}
					
				}
				// WriteToData also advances imageIndex, so the next Update loads the next image.
				WriteToData(www.bytes);
				//save to local file
			}
			else
			{
				if(AssertTextureRedownloadsReached())
				{
					Debug.Log("Texture cannot be redownloaded");
					// A failed image is skipped by advancing the index; if it was the last one,
					// loading ends.
					loadState = imageIndex >= listButtons.Count + 1 ? LoadImageState.Loaded : LoadImageState.Unload;
					imageIndex++;
				}
				else
				{
					Debug.Log("Trying to redownload the texture");
					textureRedownloads++;
					// Retries the same URL in a new coroutine; loadState stays Loading until it
					// settles.
					www = new WWW(www.url);
					StartCoroutine(WaitForTexture(www));
				}
			}
		}
		else
		{
			Debug.Log("WWW Error: " + www.error);
			loadState = imageIndex >= listButtons.Count + 1 ? LoadImageState.Loaded : LoadImageState.Unload;
			imageIndex++;
		}
	}
	//write file to Data
	void WriteToData(byte[] bytes)
	{
		string path = Application.persistentDataPath + "/";
		string fileName = loadingImageName + ".bytes";
		try
		{
			using(System.IO.FileStream stream = System.IO.File.Create(path + fileName))
			{
				stream.Write(bytes, 0, bytes.Length);
			}
			Debug.Log("Write Success!!!");
		}
		catch(System.Exception e)
		{
			Debug.Log(e);
		}
		// Advanced even when the write fails, so loading still moves on.
		imageIndex++;
	}
	//load cache file
	IEnumerator WaitForBytes(WWW www)
	{
		yield return www;
		
		if (www.error == null)
		{				
			System.Byte[] bytes = www.bytes;
			// The 1×1 size is a placeholder; LoadImage replaces it with the image's size.
			Texture2D texture2d = new Texture2D(1, 1, TextureFormat.ARGB32, false);
			texture2d.LoadImage(bytes);
			texture2d.Apply(false, true);
			if(imageIndex == 0)//using trailer
			{
				trailerScreen.SetImage(texture2d);
				loadState = LoadImageState.Unload;
			}
			else if(imageIndex == 1)//using page one
			{
				bigPromotion.SetImage(texture2d);
				loadState = LoadImageState.Unload;
			}
			else
			{
				if(imageIndex >= listButtons.Count + 1)
				{
					listButtons[imageIndex - 2].SetImage(texture2d);
					loadState = LoadImageState.Loaded;
				}
				else
				{
					listButtons[imageIndex - 2].SetImage(texture2d);
					loadState = LoadImageState.Unload;
				}
				
			}
			imageIndex++;
			texture2d = null;
			GC.Collect();
		}
		else
		{
			// On a read error neither loadState nor imageIndex changes, so loadState stays Loading
			// and no later load starts.
			Debug.Log("WWW Error: " + www.error);
		}
	}
	public void SlideIn()
	{
		// canSlideIn stays false while the panel is shown; SlideOutEnd sets it back.
		if(canSlideIn)
		{
			animation.Play("crosspromotionslidein");
			CrossPromotionBanner cpb = UnityObjectHelper.FindObjectByType<CrossPromotionBanner>();
			cpb.SetTitle();
			canSlideIn = false;
		}
	}
	void SlideInEnd()
	{
		colliderWall.collider.enabled = false;
		// Removes the wall collider and lets Update start loading images.
		canLoadImage = true;
	}
	public void SlideOut()
	{
		// A slide-out request is ignored while any animation on this object is playing.
		if(!animation.isPlaying)
		{
			animation.Play("crosspromotionslideout");
		}
	}
	public void DisableLoadImage()
	{
		canLoadImage = false;
	}
	void SlideOutEnd()
	{
		contentcontainer.collider.enabled = false;
		swipeContainer.collider.enabled = false;
		listButtons.ForEach((button) => button.collider.enabled = false);
		canSlideIn = true;
	}
	public bool IsOnScreen()
	{
		return !canSlideIn;
	}
	void EnableAllCollider()
	{
		contentcontainer.collider.enabled = true;
		swipeContainer.collider.enabled = true;
		listButtons.ForEach((button) => button.collider.enabled = true);
	}
	void DisableAllCollider()
	{
		colliderWall.collider.enabled = true;
	}
	void SetAppId(string id)
	{
		PopUpBox.SetAppID(id);
	}
	void TriggerTrailer(bool trigger)
	{
		// The trailer screen and the headline take touches in turn: only one of their colliders is
		// enabled.
		trailerScreen.collider.enabled = trigger;
		bigPromotion.collider.enabled = !trigger;
	}
}
