/*
 * A one-button message dialog. CommonDialogAButton reacts to a single mouse-down: sound, pressed
 * image, a lock, then Clicked 0.2 s later. CommonDialogAComponent fades in, in Wait passes mouse
 * input and the back key to that button, fades out once Clicked arrives, and raises Closed once at
 * the end. DialogMessage is fitted into the text each frame.
 */
using UnityEngine;

/// <summary>
/// 共通ダイアログAボタン
/// </summary>
public class CommonDialogAButton : MonoBehaviour {
	public delegate void DialogButtonClicked(CommonDialogAButton sender);

	/// <summary>
	/// クリックされた
	/// </summary>
	public DialogButtonClicked Clicked = delegate {};

	/// <summary>
	/// Set on the first press and not reset in this class, so each button instance fires Clicked at
	/// most once.
	/// </summary>
	private bool isClicked;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		isClicked = false;
	}

	/// <summary>
	/// ダイアログのマウスクリック情報
	/// </summary>
	/// <param name="evt">マウスイベント</param>
	public void DialogMouseClicked(int evt){

		if (isClicked) {
			return;						// ボタンは押せない
		}
		
		// Events other than MOUSE_DOWN are ignored.
		if (evt == Local.SceneHelper.MOUSE_DOWN) {
			AppAudioMasterComponent.ButtonClick(); // ボタン音
			
			GetComponent<SimpleAlphaTextureAPlane>().SourceImageTop += 56;
			
			isClicked = true;
			// Clicked is delayed 0.2 s so the pressed image is visible first.
			Local.MonoBehaviourHelper.Wait(this, 0.2f, delegate {
				
				Clicked(this);
			});
		}
	}
}

/// <summary>
/// 共通ダイアログA
/// ダイアログのみ
/// </summary>
public class CommonDialogAComponent : MonoBehaviour {

	public delegate void DialogClosed(CommonDialogAComponent sender);

	/// <summary>
	/// ダイアログが閉じられた
	/// </summary>
	public DialogClosed Closed = delegate {};

	/// <summary>
	/// ローカル状態
	/// </summary>
	private enum LocalState {
		None,
		FadeIn,
		Wait,
		FadeOut,
		End,
	}
	
	/// <summary>
	/// Starts as FadeIn from Awake, so the fade begins on the first Update.
	/// </summary>
	LocalState state;
	float currentAlpha;

	/// <summary>
	/// 表示するメッセージ
	/// </summary>
	public string DialogMessage;

	/// <summary>
	/// Sets the alpha.
	/// </summary>
	/// <param name="a">The alpha.</param>
	private void setAlpha(float a) {

		// Children are looked up by name on every call, which means every frame during a fade.
		GetComponent<SimpleAlphaTextureAPlane>().AlphaValue = a;

 		Local.TextMeshHelper.SetRenderColorAlpha(Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "DialogText"), a);

		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "CommonDialogButton").AlphaValue = a;
	}
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {

		state = LocalState.FadeIn;
		// Clears the message at Awake, so a caller must set DialogMessage after the component
		// wakes or the text is lost.
		DialogMessage = string.Empty;
		currentAlpha = 0.0f;
		setAlpha(currentAlpha);

		// クリックイベントを登録する
		Local.MonoBehaviourHelper.FindChildComponentRecursively<CommonDialogAButton>(this, "CommonDialogButton").Clicked = delegate {
			// Assigned with =, replacing any handler already on the button; the sender is ignored
			// and the dialog only moves to FadeOut.
			state = LocalState.FadeOut;
		};
	}

	// Use this for initialization
	void Start () {

		Texture2D tex;

		var currentLanguage = Application.systemLanguage;
		switch(currentLanguage)
		{
		case SystemLanguage.Japanese:
			tex = LocalResourceManager.Load("Drawable/Dialogs/wintypea") as Texture2D;
			break;

		default:
			tex = LocalResourceManager.Load("Drawable/Dialogs/wintypea_us") as Texture2D;
			break;
		}

		GetComponent<SimpleAlphaTextureAPlane>().CurrentTexture = tex;

		var btnComponent = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "CommonDialogButton");
		btnComponent.CurrentTexture = tex;

	}
	
	// Update is called once per frame
	void Update () {

		var messageObj = Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "DialogText");

		// Re-applied every frame with a width of 272, so a later change to DialogMessage still
		// shows.
		Local.TextMeshHelper.SetAdjustText(messageObj, DialogMessage, 272.0f);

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
			
			// The back key goes through the button's mouse-down path, so it gets the same sound,
			// delay and single-press lock.
			if(LocalSceneBase.CheckBackKeyDownOnce()) {
				// Escキーを押してダイアログを閉じる
				Local.MonoBehaviourHelper.FindChildComponentRecursively<CommonDialogAButton>(this, "CommonDialogButton").DialogMouseClicked(Local.SceneHelper.MOUSE_DOWN);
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

		// Closed fires once, then None stops further updates.
		case LocalState.End:
			Closed(this);
			state = LocalState.None;
			break;
		}
	}
}
