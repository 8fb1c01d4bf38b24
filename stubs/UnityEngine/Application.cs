// Stand-in for UnityEngine.Application, Screen and SystemInfo (Unity 4 engine): an Android device; scenes come from Engine.scenes.
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public enum SystemLanguage
	{
		English = 10
	}

	public static class Application
	{
		public static string loadedLevelName = "";

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static SystemLanguage systemLanguage
		{
			get { return SystemLanguage.English; }
		}

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(Engine.dataPath);
				return Engine.dataPath;
			}
		}

		public static void LoadLevel(string name)
		{
			Engine.QueueLevel(name, false);
		}

		public static void LoadLevelAdditive(string name)
		{
			Engine.QueueLevel(name, true);
		}

		public static void OpenURL(string url)
		{
			// Prints the address instead of opening it in a browser as Unity does.
			Engine.Print("url " + url);
		}

		public static void Quit()
		{
			Engine.Print("quit");
			Engine.quitRequested = true;
		}
	}

	public static class Screen
	{
		public static int width
		{
			// Fixed at 1024×768 here; Unity reports the device's real resolution.
			get { return 1024; }
		}

		public static int height
		{
			get { return 768; }
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel
		{
			get { return "Stand-in"; }
		}

		public static string deviceName
		{
			get { return "Stand-in device"; }
		}

		public static string deviceUniqueIdentifier
		{
			get { return "standin-0000000000000001"; }
		}
	}
}
