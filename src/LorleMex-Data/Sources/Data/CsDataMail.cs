namespace LorleMex
{
	// The newsletter subscription address ("mail" of the promotion data).
	public class CsDataMail
	{
		public string url;
	}
}
