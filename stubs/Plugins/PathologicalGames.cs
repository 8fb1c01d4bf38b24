// Stand-in for PathologicalGames (pooling plug-in): only the namespace, because RoomActivity.cs names it in a using.
namespace PathologicalGames
{
	// Placeholder so the namespace exists; nothing in the game uses a type from it.
	internal static class NamespacePlaceholder
	{
	}
}
