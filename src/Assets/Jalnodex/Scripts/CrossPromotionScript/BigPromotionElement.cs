// The game offered large in the promotion XML: <bigpromotion><name/><image/><headline/><url/><gid/></bigpromotion>.
public class BigPromotionElement
{
	public string Name { get; private set; }
	public string Image { get; private set; }
	public string Headline { get; private set; }
	public string Url { get; private set; }
	public string Gid { get; private set; }

	/// <summary>
	/// The constructor stores the five texts as given, null or empty included; with private
	/// setters, no shown code changes them afterwards.
	/// </summary>
	public BigPromotionElement(string name, string image, string headline, string url, string gid)
	{
		Name = name;
		Image = image;
		Headline = headline;
		Url = url;
		Gid = gid;
	}
}
