/*
 * Bobs the object up and down as a sine of a running angle times waveScale, around the height
 * captured at Enable(true), and eases waveScale toward a target. RunIntoWater and ChangeWaveScale
 * only set the easing state and Update applies it. Both motion and easing pause while disabled.
 */
using UnityEngine;

public class BathRoomWave : MonoBehaviour 
{
	public float waveScale = 0.03f;
	public float waveSpeed = 2.0f;

	private bool enabled = false;
	private float curAngle = 0.0f;
	private Vector3 originalPosition;

	private float timeBackToDefaultWaveScale = 1.0f;
	private float timeChangeToTargetWaveScale = 0.5f;
	private float defaultDepth;
	private bool needToChangeWaveScale;
	private float targetWaveScale;
	private float changeStartWaveScale;
	private float accTimeChangeToTargetWaveScale;
	private float timeToTargetWaveScale;

	public void Enable(bool enable)
	{
		enabled = enable;
		if(enable)
		{
			originalPosition = transform.position;
			waveSpeed = 3.3f;
			targetWaveScale = 0.03f;
		}
		else
		{
			needToChangeWaveScale = false;
		}
	}

	public void RunIntoWater(float depth = 0.18f)
	{
		// Starts from the given amplitude and eases back to defaultDepth over one second.
		// Resetting the angle to PI makes the object dip below its rest height first.
		waveScale = depth;
		changeStartWaveScale = waveScale;
		targetWaveScale = defaultDepth;
		curAngle = Mathf.PI;
		timeToTargetWaveScale = timeBackToDefaultWaveScale;
		accTimeChangeToTargetWaveScale = -timeBackToDefaultWaveScale;
	}

	public void ChangeWaveScale(float newWaveScale)
	{
		if(newWaveScale <= 0.0f)
		{
			return;
		}

		defaultDepth = newWaveScale;
		changeStartWaveScale = waveScale;
		targetWaveScale = newWaveScale;
		timeToTargetWaveScale = timeChangeToTargetWaveScale;
		accTimeChangeToTargetWaveScale = -timeChangeToTargetWaveScale;
	}

	public void ChangeWaveSpeed(float newSpeed)
	{
		waveSpeed = newSpeed;
	}

	void Awake()
	{
		defaultDepth = waveScale;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(enabled)
		{
			Wave();
			FadeToTargetWaveScale();
		}
	}

	private void FadeToTargetWaveScale()
	{
		if(accTimeChangeToTargetWaveScale < 0.0f)
		{
			accTimeChangeToTargetWaveScale += Time.deltaTime;
			// The countdown runs from -T up to 0, so the lerp factor goes from 0 to 1. For
			// example, RunIntoWater(0.18) with defaultDepth 0.03 gives 0.105 after 0.5 s.
			waveScale = Mathf.Lerp(changeStartWaveScale, targetWaveScale, 1+accTimeChangeToTargetWaveScale/timeToTargetWaveScale);
			if(accTimeChangeToTargetWaveScale >= 0.0f)
			{
				waveScale = targetWaveScale;
			}
		}
	}
	private void Wave()
	{
		curAngle += waveSpeed * Time.deltaTime;
		while(curAngle > Mathf.PI * 2)
		{
			curAngle -= Mathf.PI * 2;
		}
		
		float newYPos = Mathf.Sin(curAngle) * waveScale;
		Vector3 curPos = transform.position;
		curPos.y = originalPosition.y + newYPos;
		transform.position = curPos;
	}
}
