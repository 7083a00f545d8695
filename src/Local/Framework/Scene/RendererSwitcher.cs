/*
 * Snapshots the renderers that exist at construction. TurnOff disables the enabled ones and
 * remembers them, and TurnOn re-enables only those, so renderers already hidden stay hidden and
 * ones made later are untouched.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 画面を覆うもの (図鑑, あそびかた) が出ている間, シーンのレンダラを消しておく.
/// 作られたとき (シーンの onAwake) にあるレンダラがシーンのもの.
/// </summary>
public class RendererSwitcher {
	private Object[] sceneRenderers;
	private List<Renderer> turnedOff = new List<Renderer>();

	public RendererSwitcher() {
		sceneRenderers = Object.FindObjectsOfType(typeof(Renderer));
	}

	public void TurnOff() {
		foreach (Renderer r in sceneRenderers) {
			if (r != null && r.enabled) {
				r.enabled = false;
				turnedOff.Add(r);
			}
		}
	}

	public void TurnOn() {
		foreach (var r in turnedOff) {
			if (r != null) {
				r.enabled = true;
			}
		}
		turnedOff.Clear();
	}
}
