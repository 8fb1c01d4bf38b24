namespace LorleMex
{
	// Addresses used when the downloaded promotion data has none.
	public class CsGeneralUrls
	{
		public const string FacebookUrl = "http://www.facebook.com/lorlemex";
		public const string SubscribeUrl = "http://newsletter.lorlemex.example/subscribe";
		public const string ReviewUrl = "http://review.lorlemex.example/toto";
	}
}
