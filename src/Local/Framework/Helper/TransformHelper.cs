/*
 * Gets a component from a named child, either among direct children by Transform.Find (which also
 * takes a slash path) or anywhere below by MonoBehaviourHelper's depth-first search; a missing
 * name gives null.
 */
using UnityEngine;

namespace Local {
	public static class TransformHelper {
		/// <summary>直下の子から名前で.</summary>
		public static T FindChildComponent<T>(Transform parent, string name) where T : Component {
			var t = parent.Find(name);
			return t == null ? null : t.GetComponent<T>();
		}

		/// <summary>子孫から名前で.</summary>
		public static T FindChildComponentRecursively<T>(Transform parent, string name) where T : Component {
			var t = MonoBehaviourHelper.findRecursively(parent, name);
			return t == null ? null : t.GetComponent<T>();
		}
	}
}
