// One element directly under the root of the promotion XML: its tag name and its text.
public class CustomXmlElement
{
	public string Name { get; private set; }
	public string Value { get; private set; }

	public CustomXmlElement(string name, string value)
	{
		Name = name;
		Value = value;
	}
}
