/*
 * Changes only the shader of SimpleTexturePlane; ForceReload runs the base's full build, so the
 * offset and the collider are refreshed along with the mesh.
 */
using UnityEngine;

/// <summary>
/// アルファチャンネル付きの画像を平面表示する
/// </summary>
[AddComponentMenu("Talroto/Local/SimpleTextureAPlane")]
public class SimpleTextureAPlane : SimpleTexturePlane {

	protected override string defaultShader { get { return "Custom/TextureAShader"; } }

	/// リソースから読んだテクスチャを取り消す
	/// 次に同じパスを指定しても読み直される
	public void ForceCancel() {
		SetTexture2DFromResources(string.Empty);
	}

	/// 今のテクスチャで直ちに作り直す
	public void ForceReload() {
		build();
	}
}
