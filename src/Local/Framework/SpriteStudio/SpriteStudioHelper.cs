/*
 * Thin wrappers over an SsSprite: show or hide its renderer, rewind and then play once or pause,
 * swap its texture, and run an action a frame later on another behaviour's coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// SpriteStudio のスプライト (SsSprite) の表示と再生.
/// </summary>
public static class SpriteStudioHelper {
	public static void Enable(this SsSprite sprite) {
		sprite.renderer.enabled = true;
	}

	public static void Disable(SsSprite sprite) {
		sprite.renderer.enabled = false;
	}

	/// <summary>最初のフレームから一回だけ再生する.</summary>
	public static void PlayOnce(this SsSprite sprite) {
		sprite.AnimFrame = 0;
		sprite.PlayCount = 1;
		sprite.Play();
	}

	public static void PauseAtFirstFrame(this SsSprite sprite) {
		sprite.AnimFrame = 0;
		sprite.Pause();
	}

	/// <summary>スプライトのテクスチャを Resources の path の画像に差し替える.</summary>
	public static void ApplyTextureFromResource(SsSprite sprite, string path) {
		// In Unity, renderer.material gives this renderer its own copy of the material, so other
		// sprites that share it keep their texture.
		sprite.renderer.material.mainTexture = LocalResourceManager.Load(path) as Texture2D;
	}

	/// <summary>作ったばかりのスプライトが一フレーム動いてから action (owner のコルーチンで).</summary>
	public static void ReserveInst(SsSprite sprite, MonoBehaviour owner, Action action) {
		// The wait runs on owner, so it is dropped if owner stops its coroutines first.
		owner.StartCoroutine(reserve(action));
	}

	private static IEnumerator reserve(Action action) {
		yield return null;
		action();
	}
}
