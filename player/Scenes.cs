// The host's part: the scenes it can load, by name (what the Unity scene files would hold).
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		public static void Register()
		{
			Engine.scenes["OBBDownloader"] = OBBDownloader.Build;
			Engine.scenes["Intro"] = Intro.Build;
			Engine.scenes["Mainroom"] = Mainroom.Build;
			Engine.scenes["Bathroom"] = Bathroom.Build;
			Engine.scenes["allexamples"] = Examples.BuildHub;
			Engine.scenes["example"] = Examples.BuildExample;
			Engine.scenes["backbutton"] = Examples.BuildBackButton;
			Engine.scenes["mainscreenoverlay"] = Overlay.Build;
			Engine.scenes["Playroom"] = Playroom.Build;
			Engine.scenes["Promotion"] = Promotion.Build;
			Engine.scenes["Foodroom"] = Foodroom.Build;
		}
	}
}
