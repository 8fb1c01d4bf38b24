using UnityEngine;

// Puts a legacy Animation's clip at a point of its length (0 = start, 1 = end), still or playing on from there.
public class AnimationHelper
{
	public static void SetToPercentage(Animation anim, float percentage)
	{
		AnimationState state = anim[anim.clip.name];
		state.enabled = true;
		state.normalizedTime = percentage;
		anim.Sample();
		state.enabled = false;
	}

	public static void SetToPercentageAndPlay(Animation anim, float percentage)
	{
		anim.Play(anim.clip.name);
		anim[anim.clip.name].normalizedTime = percentage;
	}
}
