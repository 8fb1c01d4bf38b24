namespace LorleMex
{
	// A screen part that covers the screen while it is shown (pop-ups, pages): others do not open over it.
	public interface ICsScreenCoverable
	{
		bool IsScreenCovering();
	}
}
