using UnityEngine;
using System.Collections;

// The string of ice cream running from the machine down to the cone.
// Its material shows the part between _ThresholdPointStart and _ThresholdPointEnd (like FoodRoomWaterString).
public class FoodRoomIceCreamString : MonoBehaviour
{
	public delegate void IceCreamStringEventHandler();
	public event IceCreamStringEventHandler OnStringComeIn;

	// part of the string hidden by the ice cream when it is finished
	[SerializeField]
	private float growHeight = 0.5f;

	private float endPoint = 1f;

	void Start()
	{
		renderer.enabled = false;
	}

	public void Reset()
	{
		StopAllCoroutines();
		endPoint = 1f;
		renderer.enabled = false;
	}

	public void SetColor(Color color)
	{
		renderer.material.color = color;
	}

	public void SetCurFinishedPercentage(float percentage)
	{
		endPoint = 1f - percentage * growHeight;
		renderer.material.SetFloat("_ThresholdPointEnd", endPoint);
	}

	public void StartIn()
	{
		StopAllCoroutines();
		StartCoroutine(ComeIn());
	}

	public void StartOut()
	{
		StopAllCoroutines();
		StartCoroutine(GoOut());
	}

	private IEnumerator ComeIn()
	{
		renderer.enabled = true;
		renderer.material.SetFloat("_ThresholdPointEnd", endPoint);
		float percentage = 1f;
		while (percentage > 0)
		{
			renderer.material.SetFloat("_ThresholdPointStart", percentage);
			percentage -= 0.05f;
			yield return 0;
		}
		renderer.material.SetFloat("_ThresholdPointStart", 0);
		if (OnStringComeIn != null)
		{
			OnStringComeIn();
		}
	}

	private IEnumerator GoOut()
	{
		float percentage = 0f;
		while (percentage < endPoint)
		{
			renderer.material.SetFloat("_ThresholdPointStart", percentage);
			percentage += 0.05f;
			yield return 0;
		}
		renderer.enabled = false;
	}
}
