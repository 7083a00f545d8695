/*
 * Each call reads button 0 once. When the button reports something, it casts a ray from
 * Camera.main through the cursor and keeps the position and ray in static fields until the next
 * event. Calling it twice in one frame delivers the event twice.
 */
using UnityEngine;

namespace Local {
	/// <summary>
	/// マウス (タッチ) の入力: フレームごとに読み, レイが当たったオブジェクトへメッセージで届ける.
	/// </summary>
	public static class SceneHelper {
		public const int MOUSE_DOWN = 1;
		public const int MOUSE_MOVED = 2;
		public const int MOUSE_UP = 3;

		public static Vector3 MousePosition;
		public static Ray MousePositionRay;

		public static int MouseProcess(MonoBehaviour caller) {
			return MouseProcess(caller, "Clicked");
		}

		/// <summary>
		/// このフレームのマウスの動き (MOUSE_DOWN, MOUSE_MOVED, MOUSE_UP, なければ 0) を返し,
		/// メインカメラからのレイが当たったオブジェクトすべて (レンダラを隠したものは除く) に message (引数はその動き) を送る:
		/// SendMessage で, そして MouseEventListener で.
		/// </summary>
		public static int MouseProcess(MonoBehaviour caller, string message) {
			int evt = 0;
			// Down is checked first because GetMouseButton is also true in the frame of the press;
			// MOVED comes in every held frame, even when the cursor stays still.
			if (Input.GetMouseButtonDown(0)) {
				evt = MOUSE_DOWN;
			}
			else if (Input.GetMouseButtonUp(0)) {
				evt = MOUSE_UP;
			}
			else if (Input.GetMouseButton(0)) {
				evt = MOUSE_MOVED;
			}
			if (evt == 0) {
				return 0;
			}

			MousePosition = Input.mousePosition;
			MousePositionRay = Camera.main.ScreenPointToRay(MousePosition);
			// RaycastAll returns every collider on the ray, not only the nearest, in no set order.
			foreach (RaycastHit hit in Physics.RaycastAll(MousePositionRay)) {
				var go = hit.collider.gameObject;
				if (go.renderer != null && !go.renderer.enabled) {
					continue;	// 絵を隠したものはタップを受けない
				}
				go.SendMessage(message, evt, SendMessageOptions.DontRequireReceiver);
				foreach (var listener in go.GetComponents<MouseEventListener>()) {
					listener.Receive(message, evt);
				}
			}
			return evt;
		}
	}
}
