using UnityEngine;
using System;

/// <summary>
/// マップの情報を見せるダイアログ（部品と進行）
/// </summary>
public partial class MapInfoDialogComponent {
	SimpleAlphaTextureAPlane dialog;
	SimpleAlphaTextureAPlane place;
	SimpleAlphaTextureAPlane buttons;
	SimpleAlphaTextureAPlane modoru;
	SimpleAlphaTextureAPlane iku;
	TextMesh time;
	TextMesh manpuku;
	MapInfoItemEntryComponent ent1;
	MapInfoItemEntryComponent ent2;
	MapInfoItemEntryComponent ent3;
	MapInfoItemEntryComponent ent4;
	LocalState state;
	float myAlpha;

	/// <summary>
	/// 押されたボタン
	/// </summary>
	public MapInfoDialogResult DialogResult;

	/// <summary>
	/// 閉じ始めた
	/// </summary>
	public Action DialogStartClosing = delegate {};

	/// <summary>
	/// 閉じ終わった（結果は DialogResult）
	/// </summary>
	public Action OnDialogClosed = delegate {};

	/// <summary>
	/// Children are found by name, so renaming one in the prefab breaks the lookup. State starts at
	/// None, so Update does nothing until the state is set to Initial.
	/// </summary>
	void Awake() {
		dialog = GetComponent<SimpleAlphaTextureAPlane>();
		place = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "MapInfoPlace");
		buttons = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "MapInfoButtons");
		modoru = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "MapInfoModoru");
		iku = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "MapInfoIku");
		time = Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "MapInfoTime");
		manpuku = Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "MapInfoManpuku");
		ent1 = Local.MonoBehaviourHelper.FindChildComponentRecursively<MapInfoItemEntryComponent>(this, "MapInfoItem1");
		ent2 = Local.MonoBehaviourHelper.FindChildComponentRecursively<MapInfoItemEntryComponent>(this, "MapInfoItem2");
		ent3 = Local.MonoBehaviourHelper.FindChildComponentRecursively<MapInfoItemEntryComponent>(this, "MapInfoItem3");
		ent4 = Local.MonoBehaviourHelper.FindChildComponentRecursively<MapInfoItemEntryComponent>(this, "MapInfoItem4");
		DialogResult = MapInfoDialogResult.None;
		state = LocalState.None;
	}

	// Update is called once per frame
	void Update() {
		switch(state) {
		case LocalState.Initial:
			// Alpha restarts at zero here, so each opening fades in from fully transparent.
			myAlpha = 0.0f;
			SetAlpha(myAlpha);
			state = LocalState.FadingIn;
			break;

		case LocalState.FadingIn:
			// One step per frame; the clamp to 1 keeps the last step from overshooting before
			// input is accepted.
			myAlpha += AppConfig.DialogAnimationFramesInv;
			if(myAlpha >= 1.0f) {
				myAlpha = 1.0f;
				state = LocalState.WaitForInput;
			}
			SetAlpha(myAlpha);
			break;

		case LocalState.WaitForInput:
			// 開いた側が "MapInfoDialogClicked" を送ってくる（procModoruClicked, procIku）
			break;

		case LocalState.FadingOut:
			// Mirrors the fade-in and clamps at 0 so the last frame is fully transparent.
			myAlpha -= AppConfig.DialogAnimationFramesInv;
			if(myAlpha <= 0.0f) {
				myAlpha = 0.0f;
				state = LocalState.Finished;
			}
			SetAlpha(myAlpha);
			break;

		// OnDialogClosed fires once; returning to None keeps it from firing again next frame.
		case LocalState.Finished:
			OnDialogClosed();
			state = LocalState.None;
			break;
		}
	}
}
