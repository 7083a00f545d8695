/*
 * Each frame's build steps Alpha toward the fade target while a fade runs and calls
 * OnFadingFinished once, in the frame Alpha arrives. It then sets the material colour to
 * CurrentColor with its alpha multiplied by Alpha, e.g. 0.8 times 0.5 gives 0.4, over the base's
 * scaled unit quad.
 */
using UnityEngine;

/// <summary>
/// 単色の平面（フェーダーなど）
/// 大きさは VerticesScaleX/Y、色は CurrentColor、透明度は CurrentColor.a * Alpha。
/// StartFadeIn で透明へ、StartFadeOut で不透明へ。
/// </summary>
[AddComponentMenu("Talroto/Local/SimpleAlphaPlane")]
public class SimpleAlphaPlane : SimplePlaneBase {
	public Color CurrentColor = Color.white;
	public float Alpha = 1.0f;

	// フェード終了時に呼ばれる
	public System.Action OnFadingFinished = delegate { };

	private bool isFading;
	private float fadeTarget;

	public bool IsFading { get { return isFading; } }

	protected override string defaultShader { get { return "Custom/AlphaColorShader"; } }

	/// 透明へ（画面が見えてくる）
	public void StartFadeIn() {
		fadeTarget = 0.0f;
		isFading = true;
	}

	/// 不透明へ（画面が隠れる）
	public void StartFadeOut() {
		fadeTarget = 1.0f;
		isFading = true;
	}

	protected override void buildCore() {
		if (isFading && StepFade(ref Alpha, fadeTarget)) {
			isFading = false;
			OnFadingFinished();
		}

		setVerticesAndTrianglesToMesh();

		var c = CurrentColor;
		c.a *= Alpha;
		currentMaterial.color = c;
	}
}
