namespace LorleMex
{
	// The trailer offered instead of the big title on the promo page: its picture and the address it opens.
	public class CsDataTrailer
	{
		public string image;
		public string url;
	}
}
