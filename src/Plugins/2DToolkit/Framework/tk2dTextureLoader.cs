/*
 * Loads sprite collection atlas textures at runtime from encoded image bytes stored as TextAsset
 * resources, and assigns each texture to the first material of its collection. Start loads every
 * listed collection. Permanent collections are also recorded in a static list shared by all loader
 * instances, so later loaders skip them and OnDestroy keeps their textures. When the app resumes
 * from a pause, every texture is cleared and Start runs again to reload them, except on device
 * models that match a fixed substring. isDoneLoading reports the flag that is lowered and raised
 * around each load.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class tk2dTextureLoader : MonoBehaviour {
	private bool doneLoading = false;

	public List<tk2dSpriteCollectionData> collectionsToLoad;
	public List<tk2dSpriteCollectionData> permanentCollections;
	public List<tk2dSpriteCollectionData> readableCollections; // for collections that need to not clear texture data

	/// <summary>
	/// Shared across all instances for the life of the process; collections listed here are skipped
	/// by Start and spared by OnDestroy.
	/// </summary>
	private static List<tk2dSpriteCollectionData> loadedPermanents;

	private bool initialized = false;

	void Start() {
		if(loadedPermanents == null) loadedPermanents = new List<tk2dSpriteCollectionData>();
		foreach(var collection in collectionsToLoad) {
			if(!loadedPermanents.Contains(collection)) {
				LoadForCollection(collection);
			}
		}
		foreach(var collection in permanentCollections) {
			if(!loadedPermanents.Contains(collection)) {
				loadedPermanents.Add(collection);
				LoadForCollection(collection);
			}
		}
		initialized = true;
		doneLoading = true;
	}
	
	/// <summary>
	/// Only readableCollections is checked: if it is null, all three lists are replaced with new
	/// empty lists.
	/// </summary>
	void CreateCollections() {
		if(readableCollections == null) {
			readableCollections = new List<tk2dSpriteCollectionData>();
			permanentCollections = new List<tk2dSpriteCollectionData>();
			collectionsToLoad = new List<tk2dSpriteCollectionData>();
		}
	}
	
	/// <summary>
	/// The collection is added to readableCollections before loading, so LoadForCollection skips
	/// the non-readable Apply and the pixel data stays accessible on the CPU.
	/// </summary>
	public void AddLoad(tk2dSpriteCollectionData collection, bool keepEditable) {
		if(collection != null) {
			CreateCollections();
			readableCollections.Add(collection);
			AddLoad(collection);
		}
	}
	
	public void AddLoad(tk2dSpriteCollectionData collection) {
		if(collection == null) return;
		CreateCollections();
		doneLoading = false;
		LoadForCollection(collection);
		doneLoading = true;
	}
	
	/// <summary>
	/// The log and substring check run on both pause and resume; a matching device returns before
	/// anything is cleared.
	/// </summary>
	void OnApplicationPause(bool pause) {
		Debug.Log("checking model " + SystemInfo.deviceModel);
		
		if(SystemInfo.deviceModel.ToLower().Contains("kindle")) {
			Debug.Log("aborting reload");
			return;
		}
		
		if(!pause) {
			if(!initialized) return;
			doneLoading = false;
			if(loadedPermanents == null) loadedPermanents = new List<tk2dSpriteCollectionData>();
			// Permanent collections go back into permanentCollections and the static list is
			// emptied, so the rerun of Start re-adds and reloads them.
			permanentCollections.AddRange(loadedPermanents);
			loadedPermanents.Clear();
			Debug.Log("OnApplicationPause clearing");
			// Textures are nulled first, because LoadForCollection returns early when a material
			// already has a texture.
			permanentCollections.ForEach((c) => {
				c.materials[0].mainTexture = null;
			});
			readableCollections.ForEach((c) => {
				c.materials[0].mainTexture = null;
			});
			collectionsToLoad.ForEach((c) => {
				c.materials[0].mainTexture = null;
			});
			Start();
		}
	}
	
	private void LoadForCollection(tk2dSpriteCollectionData collection) {
		var mat = collection.materials[0];
		
		if(mat.mainTexture != null) {
			Debug.Log("collection already loaded " + collection.name);
			return;
		}
		
		var name = collection.spriteCollectionName;
		name = "binaryatlases/" + name;
		
		Debug.Log("loading " + name);
		
		var res = Resources.Load("" + name, typeof(TextAsset)) as TextAsset;
		
		byte[] data;
		if(res != null) {
			data = res.bytes;
		} else {
			data = new byte[0];
		}
		
		// A 1x1 placeholder texture; LoadImage replaces its size and contents with those of the
		// decoded image.
		var tex = new Texture2D(1,1, TextureFormat.ARGB32, false);
		tex.LoadImage(data);
		
		// Apply(false, true) uploads the texture and makes it non-readable, which frees the CPU
		// copy. On one deployment platform this happens only for device models that contain fixed
		// substrings.
		if(!readableCollections.Contains(collection)) {
			var deviceModel = SystemInfo.deviceModel;
			var platform = PlatformChecker.GetPlatform();
		 	if(platform == DeploymentPlatform.Amazon) {
			 	if(deviceModel.Contains("amazon") || deviceModel.Contains("kindle")) {
					tex.Apply(false, true);
				}
			} else {
				tex.Apply(false, true);
			}
		}
		Debug.Log("loaded " + tex.width + "x" + tex.height);

		// Offset and scale are read before the texture is assigned and written back afterwards, so
		// the material keeps its tiling.
		var offset = mat.mainTextureOffset;
		var scale = mat.mainTextureScale;
		mat.SetTexture("_MainTex", tex);
		collection.materials[0].mainTextureOffset = offset;
		collection.materials[0].mainTextureScale = scale;
		collection.textures = new Texture[0];
		data = null;
		tex = null;
		// Drops the references to the bytes and texture, then unloads unused assets and forces a
		// collection to reclaim memory after each load.
		Resources.UnloadUnusedAssets();

		System.GC.Collect();
	}

	public bool isDoneLoading() {
		return doneLoading;
	}
	
	void Update() {
	}
	
	void OnDestroy() {
		// Only runs during play; permanent collections are skipped so their textures survive for
		// other loaders.
		if (!Application.isPlaying)
			return;
		
		foreach(var collection in collectionsToLoad) {
			if(loadedPermanents.Contains(collection)) {
				continue;
			} else {
				Destroy(collection.materials[0].mainTexture);
			}
		}
	}
}
