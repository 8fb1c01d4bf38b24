namespace LorleMex
{
	/// <summary>
	/// Parameter keys for CsTracking, which logs each key by its member name.
	/// </summary>
	public enum CsTrackingParams
	{
		On,
		GameID
	}
}
