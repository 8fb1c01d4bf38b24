/*
 * Averages the closed fraction of a set of curtains and blends the room lighting from it. At Start
 * it records each curtain's current fraction in curtainLookup and subscribes to its events; the
 * curtains then push new fractions as they move. Each LateUpdate averages the lookup. Only when
 * the average changed does it write it to the affected materials' _LightmapBlend and mix the
 * light-probe coefficients between the night and day sets. With MoveCurtainsTogether enabled, a
 * curtain that starts to open or close makes its twin try the same.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainRoomCurtainController : MonoBehaviour
{
	[SerializeField]
	List<MainRoomCurtain> curtains;

	[SerializeField]
	List<Material> curtainAffectedMaterials;
	
	Dictionary<MainRoomCurtain, float> curtainLookup;
	float percentageClosed;

	bool curtainsMoveTogether;

	[SerializeField]
	LightProbes dayLightProbes;

	[SerializeField]
	LightProbes nightLightProbes;


	float[] dayCoefficients;
	float[] nightCoefficients;
	float[] coefficients;

	void Start ()
	{
		curtainLookup = CreateCurtainLookup();
		UpdateAffectedMaterials(percentageClosed);
		
		if (dayLightProbes != null)
		{
			// A copy of the day probes becomes the scene's active set, so later coefficient writes
			// change the copy and not the day asset.
			LightmapSettings.lightProbes =  Instantiate(dayLightProbes) as LightProbes;
			InitializationLightProbes();
		}
	}

	void InitializationLightProbes()
	{
		int length = LightmapSettings.lightProbes.coefficients.Length;
		dayCoefficients = new float[length];
		nightCoefficients = new float[length];
		coefficients = new float[length];

		if (dayLightProbes!=null)
		{
			dayCoefficients = dayLightProbes.coefficients;
		}
		if (nightLightProbes!=null)
		{
			nightCoefficients =nightLightProbes.coefficients;
		}
	}
	/// <summary>
	/// valueToNight weights the day set. LateUpdate passes 1 - percentageClosed, so all curtains
	/// open gives pure day coefficients and fully closed gives pure night. At 0.25 closed the
	/// result is 0.25 × night + 0.75 × day. The blend is skipped when Start found no day probes,
	/// since coefficients is then null.
	/// </summary>
	void SetLightProbes(float valueToNight)
	{
		if (coefficients!=null)
		{
			for(int i = 0; i < coefficients.Length; i++)
			{
				coefficients[i]= nightCoefficients[i]*(1-valueToNight) + dayCoefficients[i]*valueToNight;
			}
			LightmapSettings.lightProbes.coefficients = coefficients;
		}
	}

	public void MoveCurtainsTogether (bool isEnabled)
	{
		curtainsMoveTogether = isEnabled;
	}

	Dictionary<MainRoomCurtain, float> CreateCurtainLookup ()
	{
		Dictionary<MainRoomCurtain, float> curtainLookup = new Dictionary<MainRoomCurtain, float>();

		foreach (MainRoomCurtain curtain in curtains)
		{
			curtainLookup.Add( curtain, curtain.GetClosePercentage() );
			curtain.OnCurtainStateChanged += HandleOnCurtainStateChanged;
			curtain.OnCurtainOpening += HandleOnCurtainOpening;
			curtain.OnCurtainClosing += HandleOnCurtainClosing;
		}

		return curtainLookup;
	}

	void HandleOnCurtainClosing (MainRoomCurtain curtain)
	{
		if (curtainsMoveTogether)
		{
			curtain.GetTwinCurtain().TryClose();
		}
	}

	void HandleOnCurtainOpening (MainRoomCurtain curtain)
	{
		if (curtainsMoveTogether)
		{
			curtain.GetTwinCurtain().TryOpen();
		}
	}

	void HandleOnCurtainStateChanged (MainRoomCurtain curtain)
	{
		// Remove then Add replaces the stored fraction; Add alone would throw because the key is
		// already present.
		curtainLookup.Remove(curtain);
		curtainLookup.Add( curtain, curtain.GetClosePercentage() );
	}
	
	void LateUpdate ()
	{
		float newPercentageClosed = CalculateCurrentPercentageClosed();
		
		// percentageClosed starts at 0 and Start already applied that value to the materials, so
		// nothing is rewritten until a curtain moves.
		if (percentageClosed != newPercentageClosed)
		{
			percentageClosed = newPercentageClosed;
			UpdateAffectedMaterials(percentageClosed);
			SetLightProbes(1-percentageClosed);
		}
	}

	float CalculateCurrentPercentageClosed ()
	{
		float percentageClosed = 0.0f;
		

		foreach (KeyValuePair<MainRoomCurtain, float> keyValuePair in curtainLookup)
		{
			percentageClosed += keyValuePair.Value;
		}

		percentageClosed /= curtainLookup.Count;

		return percentageClosed;
	}

	void UpdateAffectedMaterials (float percentageClosed)
	{

		
		foreach (Material material in curtainAffectedMaterials)
		{
			material.SetFloat("_LightmapBlend", this.percentageClosed);
		}
	}
}
