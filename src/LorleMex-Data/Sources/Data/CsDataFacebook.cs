namespace LorleMex
{
	// The maker's Facebook page: web address and app address ("facebooklike", "facebooklikeapp" of the promotion data).
	public class CsDataFacebook
	{
		public string urllike;
		public string appurllike;
	}
}
