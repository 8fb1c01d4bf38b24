/*
 * Fades an eye-cover renderer in and out with LeanTween alpha tweens, switching the renderer off
 * 0.3 seconds after a fade-out starts.
 */
using UnityEngine;

public class TotoEyeCover : MonoBehaviour
{
	public void Appear ()
	{
		// Cancels a pending switch-off and the running fade, so an Appear soon after Disappear
		// stays visible.
		CancelInvoke("DisableRenderer");
		LeanTween.cancel(gameObject);
		renderer.enabled = true;
		FadeTo(1, 0.2f);
	}
	
	public void Disappear ()
	{
		FadeTo(0, 0.3f);
		CancelInvoke("DisableRenderer");
		Invoke("DisableRenderer", 0.3f);
	}
	
	private void Start ()
	{
		renderer.enabled = false;
	}
	
	private void Update ()
	{
	}

	private void FadeTo (float alpha, float duration)
	{
		LeanTween.alpha(gameObject, alpha, duration);
	}
	
	private void DisableRenderer ()
	{
		renderer.enabled = false;
	}
}
