/*
 * Collects iTween options in nullable fields. ToHash always writes islocal and writes every other
 * key only when its field is set, using the plug-in's lower-case key names.
 */
using System.Collections;
using UnityEngine;

// Options of an iTween call, turned into the plug-in's Hashtable by ToHash.
public class iTweenParams {
	public Vector3? position;
	public Vector3? rotation;
	public Vector3? scale;
	public float? time;
	public bool isLocal;
	public iTween.EaseType? easeType;
	public float? from;
	public float? to;
	public string onUpdate;
	public GameObject onUpdateTarget;
	public string onComplete;
	public GameObject onCompleteTarget;

	public Hashtable ToHash() {
		Hashtable hash = new Hashtable();
		// islocal is written even when false, so every hash states it.
		hash["islocal"] = isLocal;
		if (position.HasValue) {
			hash["position"] = position.Value;
		}
		if (rotation.HasValue) {
			hash["rotation"] = rotation.Value;
		}
		if (scale.HasValue) {
			hash["scale"] = scale.Value;
		}
		if (time.HasValue) {
			hash["time"] = time.Value;
		}
		if (easeType.HasValue) {
			hash["easetype"] = easeType.Value;
		}
		// from and to are checked separately, so a hash can hold just one of them.
		if (from.HasValue) {
			hash["from"] = from.Value;
		}
		if (to.HasValue) {
			hash["to"] = to.Value;
		}
		if (onUpdate != null) {
			hash["onupdate"] = onUpdate;
		}
		if (onUpdateTarget != null) {
			hash["onupdatetarget"] = onUpdateTarget;
		}
		if (onComplete != null) {
			hash["oncomplete"] = onComplete;
		}
		if (onCompleteTarget != null) {
			hash["oncompletetarget"] = onCompleteTarget;
		}
		return hash;
	}
}
