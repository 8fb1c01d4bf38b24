namespace LorleMex
{
	// A game offered as a small tile on the promo page.
	public class CsDataSmallTitle
	{
		public string name;
		public string image;
		public string url;
		public string gid;
	}
}
