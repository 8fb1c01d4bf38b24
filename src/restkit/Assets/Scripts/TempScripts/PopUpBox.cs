// The promoted app's id (the promotion data's "packagename"), kept for the pop-up box that links to it.
public class PopUpBox
{
	private static string appId = string.Empty;

	public static void SetAppID(string id)
	{
		appId = id;
	}
}
