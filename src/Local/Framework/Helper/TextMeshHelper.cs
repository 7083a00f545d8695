/*
 * Sets TextMesh alpha and wraps text by measuring: each character is tried after the text so far,
 * and if the renderer grows wider than width, a line break goes in first.
 */
using System.Text;
using UnityEngine;

namespace Local {
	public static class TextMeshHelper {
		public static void SetRenderColorAlpha(this TextMesh tm, float alpha) {
			var c = tm.color;
			c.a = alpha;
			tm.color = c;
		}

		/// <summary>幅 width を超える手前で改行して表示する (行に空白があれば最後の空白で, なければその文字で).</summary>
		public static void SetAdjustText(TextMesh tm, string text, float width) {
			var sb = new StringBuilder();
			foreach (char ch in text) {
				tm.text = sb.ToString() + ch;
				if (ch != '\n' && sb.Length > 0 && sb[sb.Length - 1] != '\n' && tm.renderer.bounds.size.x > width) {
					if (ch == ' ') {
						sb.Append('\n');	// この空白で改行する
						continue;
					}
					string s = sb.ToString();
					int space = s.LastIndexOf(' ');
					// A space that starts the line is not used; e.g. "ab cd" followed by an
					// overflowing e gives "ab\ncde".
					if (space > s.LastIndexOf('\n') + 1) {
						sb[space] = '\n';
					}
					else {
						sb.Append('\n');
					}
				}
				sb.Append(ch);
			}
			tm.text = sb.ToString();
		}
	}
}
