/*
 * Holds a song name and its animation names, and returns those names through a RandomList built
 * over the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class SongInfoData
{
	public string songName;
	public List<string> animationList = new List<string>();
	private RandomList<string> animationRandomList;

	public SongInfoData() {
		this.animationRandomList = new RandomList<string>( this.animationList );
	}

	/// <summary>
	/// Rebuilds the RandomList so it reflects the current contents of animationList.
	/// </summary>
	public void Reset() {
		this.animationRandomList = new RandomList<string>( this.animationList );
		this.animationRandomList.Reset();
	}

	public string GetNextAnimation() {
		return this.animationRandomList.GetAny();
	}
}
