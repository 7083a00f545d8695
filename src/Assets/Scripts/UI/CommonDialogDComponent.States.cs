using UnityEngine;

/// <summary>
/// 共通ダイアログD（状態とフェード、閉じたときの通知）
/// </summary>
public partial class CommonDialogDComponent {
	/// <summary>
	/// ダイアログクローズイベント
	/// </summary>
	public delegate void DialogClosed(CommonDialogDComponent sender);

	/// <summary>
	/// ダイアログが閉じられた
	/// </summary>
	public DialogClosed Closed = delegate {};

	public DialogDResult DialogResult;
	LocalState state;
	float currentAlpha;

	// Update is called once per frame
	void Update () {

		// The fade steps by DialogAnimationFramesInv each frame and is clamped at 1 and 0. End
		// fires Closed once, then parks in None so it is not raised again.
		switch(state) {
		case LocalState.FadeIn:
			currentAlpha += AppConfig.DialogAnimationFramesInv;
			if(currentAlpha >= 1.0f) {
				currentAlpha = 1.0f;
				state = LocalState.Wait;
			}

			setAlpha(currentAlpha);
			break;

		case LocalState.Wait:
			Local.SceneHelper.MouseProcess(this, "DialogMouseClicked");

			// The back key acts as a press on the Nigasanai button.
			if(LocalSceneBase.CheckBackKeyDownOnce()) {
				// Escキーを押してダイアログを閉じる（ニガサナイ）
				Local.MonoBehaviourHelper.FindChildComponentRecursively<CommonDialogDButton>(this, "CDDButtonNigasanai").DialogMouseClicked(Local.SceneHelper.MOUSE_DOWN);
			}

			break;

		case LocalState.FadeOut:
			currentAlpha -= AppConfig.DialogAnimationFramesInv;
			if(currentAlpha <= 0.0f) {
				currentAlpha = 0.0f;
				state = LocalState.End;
			}

			setAlpha(currentAlpha);
			break;

		case LocalState.End:
			Closed(this);
			state = LocalState.None;
			break;
		}
	}
}
