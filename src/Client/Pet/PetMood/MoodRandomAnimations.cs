/*
 * Pairs a mood state type with a list of animation names. Start wraps that list in a RandomList,
 * which is then exposed as animationRandomList.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoodRandomAnimations : MonoBehaviour
{
	
    public MoodStateType name;

	public List<string> animationList;

	public RandomList<string> animationRandomList;
	// Use this for initialization
	void Start ()
	{
		animationRandomList = new RandomList<string>(animationList);
		
	}
	
}
