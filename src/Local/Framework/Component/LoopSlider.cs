/*
 * Slides the object along local x by Distance over `steps` frames, calls OnFadeOut once it is
 * fully off, then comes in from the opposite side back to where it started over `steps` more
 * frames and calls OnEndSliding. Example: Distance 320, steps 8, RightToLeft: x goes -40 to -320,
 * then +280 down to 0.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// モグモンの入れ替え: Direction の向きへ画面の外まで滑らせ (OnFadeOut), 反対側から元の位置へ戻す (OnEndSliding).
/// </summary>
public class LoopSlider : MonoBehaviour {
	public enum LoopDirection {
		RightToLeft,
		LeftToRight,
	}

	public LoopDirection Direction;
	public Action OnFadeOut = () => { };
	public Action OnEndSliding = () => { };
	public float Distance = 320f;
	public int steps = 8;

	public void StartSliding() {
		StartCoroutine(processSliding());
	}

	private IEnumerator processSliding() {
		var origin = transform.localPosition;
		var step = new Vector3((Direction == LoopDirection.RightToLeft ? -Distance : Distance) / steps, 0f, 0f);
		for (int i = 1; i <= steps; i++) {
			transform.localPosition = origin + step * i;
			yield return null;
		}
		OnFadeOut();
		for (int i = steps - 1; i >= 0; i--) {
			transform.localPosition = origin - step * i;
			yield return null;
		}
		OnEndSliding();
	}
}
