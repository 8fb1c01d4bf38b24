/*
 * Typed wrappers over Object.FindObjectOfType and FindObjectsOfType; the single finder returns
 * null when nothing matches.
 */
using System.Collections.Generic;
using UnityEngine;

public static class UnityObjectHelper {
	public static T FindObjectByType<T>() where T : Object {
		return (T)Object.FindObjectOfType(typeof(T));
	}

	public static List<T> FindObjectsByTypeAsList<T>() where T : Object {
		List<T> list = new List<T>();
		foreach (Object found in Object.FindObjectsOfType(typeof(T))) {
			list.Add((T)found);
		}
		return list;
	}
}
