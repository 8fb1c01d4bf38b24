/*
 * Reports the platform the game is running on and a fixed set of build version strings, together
 * in one data object.
 */
using UnityEngine;

namespace LorleMex.Platform
{
	// Which platform the game runs on, and the versions of this build (shown in the parents page's info pop-up).
	public class CsPlatformChecker
	{
		public class CsPlatformData
		{
			public DeploymentPlatform deploymentPlatform;
			public string unityVersion;
			public string bundleVersion;
			public string versionFileVersion;
			public string svnVersion;
		}

		/// <summary>
		/// These fixed strings are copied into every CsPlatformData; nothing here reads them from
		/// the build.
		/// </summary>
		private const string unityVersion = "4";
		private const string bundleVersion = "1.0";
		private const string versionFileVersion = "1";
		private const string svnVersion = "0";

		public static DeploymentPlatform GetPlatform()
		{
			// Only Android and iOS players are recognised: the editor, desktop and every other
			// runtime report Other, and Amazon is never returned.
			DeploymentPlatform platform = DeploymentPlatform.Other;
			if (Application.platform == RuntimePlatform.Android)
			{
				platform = DeploymentPlatform.Android;
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				platform = DeploymentPlatform.IOS;
			}
			return platform;
		}

		public static CsPlatformData GetData()
		{
			// A new object is made on each call, so callers may change it freely.
			CsPlatformData data = new CsPlatformData();
			data.deploymentPlatform = GetPlatform();
			data.unityVersion = unityVersion;
			data.bundleVersion = bundleVersion;
			data.versionFileVersion = versionFileVersion;
			data.svnVersion = svnVersion;
			return data;
		}
	}
}
