// Stand-in for UnityEngine.Assertions (Unity engine): the namespace a script imports; no assertion is called.
namespace UnityEngine.Assertions
{
	public static class Assert
	{
	}
}
