/*
 * Passes the path to Resources.Load, which gives null for a missing resource.
 */
using UnityEngine;

public static class LocalResourceManager {
	public static Object Load(string path) {
		return Resources.Load(path);
	}
}
