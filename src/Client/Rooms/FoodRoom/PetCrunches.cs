using UnityEngine;

// The crumbs that fly from the pet's mouth while it chews, in the colour of the food.
public class PetCrunches : MonoBehaviour
{
	private ParticleSystem[] particles;

	private void Awake()
	{
		particles = GetComponentsInChildren<ParticleSystem>();
	}

	public void SetColor(Color color)
	{
		foreach (ParticleSystem crunches in particles)
		{
			crunches.startColor = color;
		}
	}

	public void PlayCrunches()
	{
		foreach (ParticleSystem crunches in particles)
		{
			crunches.Play();
		}
	}
}
