/*
 * Each frame writes speedsArray[i] * Time.time into the shared material float named
 * paramsArray[i], keeping only the fractional part once above 1. speedsArray needs at least as
 * many entries as paramsArray.
 */
using UnityEngine;

public class MultiUVTiling : MonoBehaviour 
{
	public string[] paramsArray;
	public float[] speedsArray;

	void Update()
	{
		UpdateUV();
	}

	private void UpdateUV()
	{
		if(paramsArray.Length>0)
		{
			for(int i=0; i<paramsArray.Length; i++)
			{
				float offset = speedsArray[i] * Time.time;
				if(offset > 1.0)
				{
					offset -= Mathf.Floor(offset);
				}
				renderer.sharedMaterial.SetFloat(paramsArray[i], offset);
			}
		}
	}
}
