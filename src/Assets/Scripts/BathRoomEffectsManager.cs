/*
 * Creates every effect instance once in Awake under this object and plays them by
 * BathRoomEffectsType. Single effects have one instance per type, which callers can reposition,
 * reparent or detach. Pooling effects have poolingSize[j] instances per prefab, handed out
 * round-robin through curInUseIndex. Each type key is read from the EffectPlayer on the instance.
 * Start also begins two looping waterfall sounds one second apart.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BathRoomEffectsManager : MonoBehaviour
{
	[SerializeField] private GameObject[] singleEffectsPrefabs;
	[SerializeField] private GameObject[] poolingEffectsPrefabs;
	/// <summary>
	/// Parallel to poolingEffectsPrefabs by index: poolingSize[j] instances are built for prefab j.
	/// </summary>
	[SerializeField] private int[] poolingSize;
	/// <summary>
	/// Next instance to hand out per pooling prefab; Awake resets it to all zeros, replacing any
	/// serialized values.
	/// </summary>
	[SerializeField] private int[] curInUseIndex;

	private Dictionary<BathRoomEffectsType, EffectPlayer> singleEffects;
	private Dictionary<BathRoomEffectsType, List<EffectPlayer>> poolingEffects;
	private Transform attachPoint;

	private void Awake()
	{
		attachPoint = transform;
		this.singleEffects = new Dictionary<BathRoomEffectsType, EffectPlayer>();
		GameObject effectGo;
		foreach (GameObject singleEffectsPrefab in singleEffectsPrefabs)
		{
			effectGo = Instantiate(singleEffectsPrefab) as GameObject;
			effectGo.transform.parent = this.attachPoint;
			EffectPlayer effect = effectGo.GetComponent<EffectPlayer>();
			// Dictionary.Add throws if two single prefabs carry the same Type.
			singleEffects.Add(effect.Type, effect);
		}

		poolingEffects = new Dictionary<BathRoomEffectsType, List<EffectPlayer>>();
		for (int j = 0; j < poolingEffectsPrefabs.Length; j++)
		{
			List<EffectPlayer> prefabsList = new List<EffectPlayer>();
			for (int i = 0; i < poolingSize[j]; i++)
			{
				effectGo = Instantiate(poolingEffectsPrefabs[j]) as GameObject;
				effectGo.transform.parent = this.attachPoint;
				EffectPlayer effect = effectGo.GetComponent<EffectPlayer>();
				prefabsList.Add(effect);
			}
			// The key comes from the first instance, so each poolingSize[j] must be at least 1.
			poolingEffects.Add(prefabsList[0].Type, prefabsList);
		}

		curInUseIndex = new int[poolingEffectsPrefabs.Length];
		for (int i = 0; i < curInUseIndex.Length; i++)
		{
			curInUseIndex[i] = 0;
		}
	}

	public void PlaySingleEffect(BathRoomEffectsType type, Vector3 position, float delay = 0, Transform attachPoint = null)
	{
		if (singleEffects.ContainsKey(type))
		{
			// The parameter shadows the field; a given parent keeps the effect attached until
			// DetachEffect moves it back under this manager.
			if (attachPoint != null)
			{
				singleEffects[type].transform.parent = attachPoint;
				singleEffects[type].transform.localRotation = Quaternion.identity;
			}
			this.singleEffects[type].Play(position, delay);
		}
	}
	public void PlaySingleEffect(BathRoomEffectsType type, Vector3 position, Vector3 forward, float delay = 0, Transform attachPoint = null)
	{
		if (singleEffects.ContainsKey(type))
		{
			if (attachPoint != null)
			{
				singleEffects[type].transform.parent = attachPoint;
				singleEffects[type].transform.localRotation = Quaternion.identity;
			}
			// Forward is set after any reparenting, as a world-space direction.
			singleEffects[type].transform.forward = forward;
			this.singleEffects[type].Play(position, delay);
		}
	}
	public void DetachEffect(BathRoomEffectsType type)
	{
		if (singleEffects.ContainsKey(type))
		{
			singleEffects[type].transform.parent = attachPoint;
			singleEffects[type].transform.localRotation = Quaternion.identity;
		}
	}

	public void PlayPoolingEffect(BathRoomEffectsType type, Vector3 position, float delay = 0)
	{
		if (poolingEffects.ContainsKey(type))
		{
			// The prefab order links the type to its slot in poolingSize and curInUseIndex.
			int index = GetIndexInPoolingPrefabsList(type);
			int curIndex = curInUseIndex[index];
			this.poolingEffects[type][curIndex].Play(position, delay);
			// With a pool of 3, calls use instances 0, 1, 2, 0…, so the fourth call restarts the
			// first instance even if it is still playing.
			curInUseIndex[index]++;
			if (curInUseIndex[index] >= poolingSize[index])
			{
				curInUseIndex[index] = 0;
			}
		}
	}

	/// <summary>
	/// Returns the first prefab whose EffectPlayer has the type, or -1 if none; PlayPoolingEffect
	/// calls it only after ContainsKey succeeds.
	/// </summary>
	private int GetIndexInPoolingPrefabsList(BathRoomEffectsType type)
	{
		int result = -1;
		for (int i = 0; i < poolingEffectsPrefabs.Length; i++)
		{
			GameObject go = poolingEffectsPrefabs[i];
			if (go.GetComponent<EffectPlayer>().Type == type)
			{
				result = i;
				break;
			}
		}
		return result;
	}

	// Use this for initialization
	void Start ()
	{
		BathRoomMain.Instance ().soundManager.Play ("waterfall1", 0.2f, true, 0f);
		// The second waterfall loop starts one second after the first.
		Invoke ("PlayWaterfall2Sound", 1f);
	}

	private void PlayWaterfall2Sound(){
		BathRoomMain.Instance ().soundManager.Play ("waterfall2", 0.2f, true, 0.0f);
	}
}
