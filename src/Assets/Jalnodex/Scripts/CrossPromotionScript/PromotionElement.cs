// A game offered in the promotion XML: <promotion><name/><image/><url/><gid/></promotion>.
public class PromotionElement
{
	public string Name { get; private set; }
	public string Image { get; private set; }
	public string Url { get; private set; }
	public string Gid { get; private set; }

	public PromotionElement(string name, string image, string url, string gid)
	{
		Name = name;
		Image = image;
		Url = url;
		Gid = gid;
	}
}
