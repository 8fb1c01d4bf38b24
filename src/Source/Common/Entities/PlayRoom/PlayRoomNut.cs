/*
 * A droppable nut: Drop hands it to physics and fades its renderer to invisible, and Reset makes
 * it kinematic and restores an opaque white colour for reuse.
 */
using UnityEngine;

public class PlayRoomNut : MonoBehaviour {
	[SerializeField]
	Renderer nutRenderer;
	public void Drop (Transform defaultParent)
	{
		this.transform.parent = defaultParent;
		this.rigidbody.isKinematic = false;
		this.rigidbody.useGravity = true;
		this.collider.enabled = true;
		
		// The fade starts two seconds after the drop and runs for one second.
		this.Invoke("FadeOut", 2.0f);
	}
	
	public void Reset ()
	{
		this.rigidbody.isKinematic = true;
		this.rigidbody.useGravity = false;
		this.collider.enabled = false;
		
		// Restoring white also restores full alpha, undoing the FadeOut from an earlier use.
		this.nutRenderer.material.SetColor("_Color", Color.white);
	}
	
	void FadeOut ()
	{
		this.FadeTo(0.0f, 1.0f);
	}
	
	void FadeTo (float alpha, float duration)
	{
		LeanTween.alpha(this.nutRenderer.gameObject, alpha, duration);
	}
}
