namespace LorleMex
{
	// What the rate-me pop-up keeps between runs.
	public class CsDataRateMe
	{
		public int popupshowtimes;
		public string ratedversion;
		public float lastplaytime;
	}
}
