// Stand-in for GooglePlayDownloader (Google Play OBB downloader with licence check): a licence server that always refuses, so no expansion file ever arrives.
public static class GooglePlayDownloader
{
	public static string LVLKey;
	public static string obb_package;
	public static int obb_version;

	public static void Initialize()
	{
	}

	// No expansion storage is granted: always null.
	public static string GetExpansionFilePath()
	{
		return null;
	}

	// The main OBB is never there: always null.
	public static string GetMainOBBPath(string expansionFilePath)
	{
		return null;
	}

	// The licence check refuses: the fetch starts nothing and never completes.
	public static void FetchOBB()
	{
	}
}
