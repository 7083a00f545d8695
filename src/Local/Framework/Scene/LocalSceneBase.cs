/*
 * Subclasses override onAwake, onStart and onUpdate instead of the Unity messages. The back-key
 * frame is static and shared by all instances, so one Escape press reaches only the first caller
 * in that frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// シーン (と売却ダイアログ) の基底. Awake/Start/Update を onAwake/onStart/onUpdate へ渡し,
/// LateUpdate で一度だけ実行する処理を受け付ける.
/// </summary>
public class LocalSceneBase : MonoBehaviour {
	private static int backKeyFrame = -1;
	private List<Action> onLateUpdateOnceProcs = new List<Action>();

	void Awake() {
		onAwake();
	}

	void Start() {
		onStart();
	}

	void Update() {
		onUpdate();
	}

	void LateUpdate() {
		var procs = onLateUpdateOnceProcs;
		// The list is swapped before running, so a proc queued by another proc waits for the
		// following LateUpdate instead of changing the list in use.
		onLateUpdateOnceProcs = new List<Action>();
		foreach (var proc in procs) {
			proc();
		}
	}

	protected virtual void onAwake() {
	}

	protected virtual void onStart() {
	}

	protected virtual void onUpdate() {
	}

	/// <summary>次の LateUpdate で一度だけ実行する.</summary>
	public void AddOnLateUpdateOnceProc(Action proc) {
		onLateUpdateOnceProcs.Add(proc);
	}

	/// <summary>戻るキー (Escape) が押されたフレームで, 最初に尋ねた者にだけ true.</summary>
	public static bool CheckBackKeyDownOnce() {
		if (!Input.GetKeyDown(KeyCode.Escape) || backKeyFrame == Time.frameCount) {
			return false;
		}
		backKeyFrame = Time.frameCount;
		return true;
	}

	public void LoadToTitle() {
		Application.LoadLevel("Title");
	}
}
