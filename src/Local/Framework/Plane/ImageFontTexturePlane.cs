/*
 * Rebuilds the mesh each frame as one quad per character of Text. The subclass's getUVInfo gives
 * each quad's size and UVs, VerticesScaleX/Y scale it, and the quads are laid left to right from x
 * = 0, centred on y = 0.
 */
using UnityEngine;

/// <summary>
/// 画像フォントで文字列を表示する平面
/// 一文字を一枚の板にして、左端を原点に左から並べる（高さは中央揃え）。
/// </summary>
public abstract class ImageFontTexturePlane : SimplePlaneBase {

	/// 一文字の大きさとUV（左下, 右下, 左上, 右上）
	public class ImageFontCharInfo {
		public float Width;
		public float Height;
		public Vector2[] UVs;
	}

	// 表示できない文字
	protected static readonly ImageFontCharInfo emptyImageFontCharInfo = new ImageFontCharInfo {
		Width = 0,
		Height = 0,
		UVs = new Vector2[] { Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero },
	};

	public string Text = string.Empty;

	// フォントの画像
	public Texture2D CurrentTexture;

	protected override string defaultShader { get { return "Custom/TextureAShader"; } }

	// 文字の大きさとUV
	protected abstract ImageFontCharInfo getUVInfo(char c);

	protected override void buildCore() {
		currentMaterial.mainTexture = CurrentTexture;

		var vertices = new Vector3[Text.Length * 4];
		var uvs = new Vector2[Text.Length * 4];
		var triangles = new int[Text.Length * 6];

		var x = 0.0f;
		for (int i = 0; i < Text.Length; i++) {
			var info = getUVInfo(Text[i]);
			var w = info.Width * VerticesScaleX;
			// E.g. a 20 by 30 glyph at scale 0.5 becomes a quad from x to x + 10 and from y -7.5
			// to 7.5.
			var h = info.Height * VerticesScaleY;

			vertices[i * 4 + 0] = new Vector3(x, -h / 2, 0);
			vertices[i * 4 + 1] = new Vector3(x + w, -h / 2, 0);
			vertices[i * 4 + 2] = new Vector3(x, h / 2, 0);
			vertices[i * 4 + 3] = new Vector3(x + w, h / 2, 0);

			for (int j = 0; j < 4; j++) {
				uvs[i * 4 + j] = info.UVs[j];
			}
			for (int j = 0; j < 6; j++) {
				// Adding i * 4 shifts meshIndices' two triangles onto this character's four
				// vertices.
				triangles[i * 6 + j] = i * 4 + meshIndices[j];
			}

			x += w;
		}

		// Clearing first drops the old triangles, which Unity would reject against a shorter
		// vertex array when Text shrinks.
		currentMesh.Clear();
		currentMesh.vertices = vertices;
		currentMesh.uv = uvs;
		currentMesh.triangles = triangles;
	}
}
