// Stand-in for 2D Toolkit (sprite plug-in): the interface of objects that rebuild when a sprite collection changes.
namespace tk2dRuntime
{
	public interface ISpriteCollectionForceBuild
	{
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
		void ForceBuild();
	}
}
