// A text of the promotion XML's <dictionary>: <entry lang="English" key="moreapps">More apps</entry>.
public class LanguageEntryElement
{
	public string Language { get; private set; }
	public string Key { get; private set; }
	public string Value { get; private set; }

	public LanguageEntryElement(string language, string key, string value)
	{
		Language = language;
		Key = key;
		Value = value;
	}
}
