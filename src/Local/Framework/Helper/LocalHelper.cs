/*
 * Looks objects up with GameObject.Find, which skips inactive ones and gives null for a missing
 * name, so the object must exist and be active.
 */
using UnityEngine;

namespace Local {
	public static class LocalHelper {
		/// <summary>シーンの名前 objectName のオブジェクトの T.</summary>
		public static T FindComponentInObject<T>(string objectName) where T : Component {
			return GameObject.Find(objectName).GetComponent<T>();
		}

		public static void SetRendererEnable(string objectName, bool enable) {
			GameObject.Find(objectName).renderer.enabled = enable;
		}
	}
}
