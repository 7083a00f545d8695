/*
 * After the base build, replaces only the alpha of the material colour with alpha and keeps its
 * RGB.
 */
using UnityEngine;

/// <summary>
/// 透明度 alpha を指定できる画像の平面
/// </summary>
[AddComponentMenu("Talroto/Local/SimpleSprite")]
public class SimpleSprite : SimpleTexturePlane {
	public float alpha = 1.0f;

	protected override void buildCore() {
		base.buildCore();

		var c = currentMaterial.color;
		c.a = alpha;
		currentMaterial.color = c;
	}
}
