namespace LorleMex
{
	// The game offered large on the promo page.
	public class CsDataBigTitle
	{
		public string name = string.Empty;
		public string headline = string.Empty;
		public string image = string.Empty;
		public string url = string.Empty;
		public string gid = string.Empty;
	}
}
