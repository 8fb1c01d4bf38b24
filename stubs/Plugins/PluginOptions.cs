// Stand-in for LeanTween and iTween (tweening plug-ins): reading the Hashtable of options both take.
using System;
using System.Collections;

internal static class PluginOptions
{
	// Hashtable keys are matched ignoring case.
	public static object Get(Hashtable h, string key)
	{
		if (h == null)
		{
			return null;
		}
		if (h.ContainsKey(key))
		{
			return h[key];
		}
		foreach (DictionaryEntry e in h)
		{
			if (string.Equals(e.Key as string, key, StringComparison.OrdinalIgnoreCase))
			{
				return e.Value;
			}
		}
		return null;
	}

	public static float GetFloat(Hashtable h, string key, float fallback)
	{
		object v = Get(h, key);
		return v == null ? fallback : Convert.ToSingle(v);
	}

	public static bool GetBool(Hashtable h, string key)
	{
		object v = Get(h, key);
		return v is bool && (bool)v;
	}
}
