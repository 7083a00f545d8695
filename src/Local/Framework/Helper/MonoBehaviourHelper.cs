/*
 * Extension helpers for behaviours built around one depth-first name search over descendants,
 * shared by the component lookups, the renderer toggle by name and TransformHelper; the rest
 * toggle renderers, run a delayed action as the owner's coroutine, destroy only live objects and
 * instantiate loaded prefabs.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Local {
	public static class MonoBehaviourHelper {
		/// <summary>子孫から名前で探す (見つからなければ null).</summary>
		public static GameObject FindRecursively(MonoBehaviour parent, string name) {
			var t = findRecursively(parent.transform, name);
			return t == null ? null : t.gameObject;
		}

		public static T FindChildComponentRecursively<T>(this MonoBehaviour parent, string name) where T : Component {
			var go = FindRecursively(parent, name);
			return go == null ? null : go.GetComponent<T>();
		}

		/// <summary>
		/// Each child is compared and then searched in full before its next sibling, so with
		/// repeated names the first one in that order wins; parent itself is never compared.
		/// </summary>
		internal static Transform findRecursively(Transform parent, string name) {
			foreach (Transform child in parent) {
				if (child.name == name) {
					return child;
				}
				var found = findRecursively(child, name);
				if (found != null) {
					return found;
				}
			}
			return null;
		}

		public static void SetRenderVisible(this MonoBehaviour target, bool v = true) {
			target.renderer.enabled = v;
		}

		public static void SetRenderVisible(MonoBehaviour parent, string name, bool v) {
			FindRecursively(parent, name).renderer.enabled = v;
		}

		/// <summary>自分と子孫のレンダラすべて.</summary>
		public static void SetRenderVisibleRecursively(this MonoBehaviour target, bool v) {
			foreach (var r in target.GetComponentsInChildren<Renderer>()) {
				r.enabled = v;
			}
		}

		/// <summary>seconds 秒後に action.</summary>
		public static void Wait(this MonoBehaviour owner, float seconds, Action action) {
			// The action is lost if owner is destroyed, deactivated or stops its coroutines before
			// the time is up.
			owner.StartCoroutine(wait(seconds, action));
		}

		private static IEnumerator wait(float seconds, Action action) {
			yield return new WaitForSeconds(seconds);
			action();
		}

		public static void DestroySafety(this Object obj) {
			// Unity's != also counts destroyed objects as null, so a second call does nothing.
			if (obj != null) {
				Object.Destroy(obj);
			}
		}

		public static GameObject InstantiateFromResource(string path) {
			return Object.Instantiate(LocalResourceManager.Load(path)) as GameObject;
		}

		public static GameObject InstantiateFromResource(string path, Vector3 position) {
			return Object.Instantiate(LocalResourceManager.Load(path), position, Quaternion.identity) as GameObject;
		}
	}
}
