/*
 * Collects tween options as fields, and ToHash copies them into a Hashtable. delay and
 * orientToPath are always written; the other keys are written only when their field is set.
 */
using System.Collections;
using UnityEngine;

// Options of a LeanTween call, turned into the plug-in's Hashtable by ToHash.
public class LeanTweenParams {
	public LeanTweenType? easeType;
	public LeanTweenType? loopType;
	public AnimationCurve animationCurve;
	public float delay;
	public bool orientToPath;
	public string onComplete;
	public GameObject onCompleteTarget;
	public object onCompleteParams;

	public Hashtable ToHash() {
		Hashtable hash = new Hashtable();
		hash["delay"] = delay;
		hash["orientToPath"] = orientToPath;
		// When both a curve and an easeType are set, the curve is used.
		if (animationCurve != null) {
			hash["ease"] = animationCurve;
		}
		else if (easeType.HasValue) {
			hash["ease"] = easeType.Value;
		}
		if (loopType.HasValue) {
			hash["loopType"] = loopType.Value;
		}
		if (onComplete != null) {
			hash["onComplete"] = onComplete;
		}
		if (onCompleteTarget != null) {
			hash["onCompleteTarget"] = onCompleteTarget;
		}
		if (onCompleteParams != null) {
			// The field name is plural, but the key it fills is onCompleteParam.
			hash["onCompleteParam"] = onCompleteParams;
		}
		return hash;
	}
}
