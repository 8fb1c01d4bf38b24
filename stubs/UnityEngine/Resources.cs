// Stand-in for UnityEngine.Resources and TextAsset (Unity 4 engine): assets the host registered in Engine.resources.
using System;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			Object found;
			if (path != null && Engine.resources.TryGetValue(path, out found) && found != null)
			{
				return found;
			}
			return null;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found = Load(path);
			return found != null && systemTypeInstance.IsInstanceOfType(found) ? found : null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone
		{
			// Always true at once in this stub, unlike Unity, where the operation may finish some
			// frames later.
			get { return true; }
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes = new byte[0];

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
			set { bytes = Encoding.UTF8.GetBytes(value ?? ""); }
		}
	}
}
