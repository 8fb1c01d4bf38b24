// The game's name for the SDK's CsLanguageManager.
public class LanguageManager
{
	public static string GetSnippet(string snippetId)
	{
		return LorleMex.CsLanguageManager.GetManager().GetSnippet(snippetId, false);
	}
}
