/*
 * Animates the scroll icon in two ways. A shake stops the particles, and a hint plays one
 * animation picked from HintAnimationName through a RandomList and starts the particles. The list
 * is static and shared by all instances. The first Initialize call builds it, and
 * PlayRandomHintAnimation needs it to exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMapScroll : MonoBehaviour
{
	private enum HintAnimationName
	{
		Swing,
		Rotate
	}


	#region Properties

	[SerializeField]
	private Animator iconAnimator;
	[SerializeField]
	private ParticleSystem iconParticles;

	private static RandomList<HintAnimationName> randomHintAnimationNames;

	#endregion


	#region Initialization

	public void Initialize()
	{
		if (randomHintAnimationNames == null)
		{
			randomHintAnimationNames = CreateRandomHintAnimationNames();
		}
	}

	private static RandomList<HintAnimationName> CreateRandomHintAnimationNames()
	{
		List<HintAnimationName> animationNames = new List<HintAnimationName>((HintAnimationName[])System.Enum.GetValues(typeof(HintAnimationName)));
		RandomList<HintAnimationName> randomAnimationNames = new RandomList<HintAnimationName>(animationNames);

		return randomAnimationNames;
	}

	#endregion


	#region Behaviour

	public void PlayShakeIconAnimation()
	{
		// Cross-fades over 0.1 into the named Animator state on layer 0 and starts that state from
		// its beginning.
		iconAnimator.CrossFade("Shake", 0.1f, 0, 0f);
		HideIconParticles();
	}

	public void PlayRandomHintAnimation()
	{
		HintAnimationName animationName = randomHintAnimationNames.GetAny();
		// Animator state names must match the enum names, because ToString supplies them.
		iconAnimator.CrossFade(animationName.ToString(), 0.1f, 0, 0f);
		ShowIconParticles();
	}

	private void OnRandomHintAnimationComplete()
	{
		HideIconParticles();
	}

	private void ShowIconParticles()
	{
		iconParticles.Play();
	}

	private void HideIconParticles()
	{
		if (iconParticles.isPlaying)
		{
			iconParticles.Stop();
		}
	}


	#endregion
}
