// Stand-in for UnityEngine.LayerMask (Unity 4 engine): a bit mask of layers, with the project's fixed layer names.
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] names = new string[32];

		static LayerMask()
		{
			// Layer names are fixed in this stub instead of being read from the project's tag
			// manager as in Unity, so any other name gives -1.
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			names[8] = "Ground";
			names[9] = "NoPetReaction";
			names[10] = "DragCollider";
			names[11] = "ToysIgnoreWater";
		}

		int mask;

		public int value
		{
			get { return mask; }
			set { mask = value; }
		}

		public static implicit operator int(LayerMask m)
		{
			return m.mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask m = new LayerMask();
			m.mask = intVal;
			return m;
		}

		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < names.Length; i++)
			{
				if (names[i] != null && names[i] == layerName)
				{
					return i;
				}
			}
			return -1;
		}

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < names.Length && names[layer] != null ? names[layer] : "";
		}
	}
}
