/*
 * Fades by stepping BaseColorAlpha once per build, then sets _TintColor after the base draws the
 * texture. The directions are the reverse of SimpleAlphaPlane, whose StartFadeIn makes it
 * transparent, and there is no finish callback, only IsFading turning false.
 */
using UnityEngine;

/// <summary>
/// 透明度を指定できる、アルファチャンネル付きの画像の平面
/// 表示の透明度は BaseColorAlpha * AlphaValue。フェードは BaseColorAlpha を動かす。
/// </summary>
[AddComponentMenu("Talroto/Local/SimpleAlphaTextureAPlane")]
public class SimpleAlphaTextureAPlane : SimpleTextureAPlane {
	public float AlphaValue = 1.0f;
	public float BaseColorAlpha = 1.0f;

	private bool isFading;
	private float fadeTarget;

	public bool IsFading { get { return isFading; } }

	protected override string defaultShader { get { return "Custom/AlphaTextureAShader"; } }

	/// 不透明へ
	public void StartFadeIn() {
		fadeTarget = 1.0f;
		isFading = true;
	}

	/// 透明へ
	public void StartFadeOut() {
		fadeTarget = 0.0f;
		isFading = true;
	}

	protected override void buildCore() {
		if (isFading && StepFade(ref BaseColorAlpha, fadeTarget)) {
			isFading = false;
		}

		base.buildCore();

		currentMaterial.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, BaseColorAlpha * AlphaValue));
	}
}
