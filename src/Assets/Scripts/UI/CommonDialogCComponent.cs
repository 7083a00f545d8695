/*
 * A two-choice dialog showing a Mogumon's reach, skill, name and face. CommonDialogCButton works
 * like the A button but remembers its starting image top, so SetClicked can force the pressed or
 * released look and lock or unlock input. CommonDialogCComponent fades in, waits for a press,
 * records the choice in DialogResult, fades out and raises Closed once. Setting NigasuVisible to
 * false locks the Nigasu button, and the back key selects Kamau.
 */
using UnityEngine;

/// <summary>
/// 共通ダイアログCボタン
/// </summary>
public class CommonDialogCButton : MonoBehaviour {
	public delegate void DialogButtonClicked(CommonDialogCButton sender);

	/// <summary>
	/// クリックされた
	/// </summary>
	public DialogButtonClicked Clicked = delegate {};

	private bool isClicked;
	/// <summary>
	/// Captured in Awake as the base for SetClicked, so repeated calls do not stack offsets: top
	/// 100 gives 156 when pressed and 100 when released.
	/// </summary>
	private int originalTop;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		isClicked = false;
		originalTop = GetComponent<SimpleAlphaTextureAPlane>().SourceImageTop;
	}

	/// <summary>
	/// 押されているかどうかを設定する.
	/// </summary>
	public void SetClicked(bool b) {
		// Passing false also unlocks the button; a later press then adds 56 to the restored top.
		isClicked = b;
		if(b) {
			GetComponent<SimpleAlphaTextureAPlane>().SourceImageTop = 56 + originalTop;
		}
		else {
			GetComponent<SimpleAlphaTextureAPlane>().SourceImageTop = originalTop;
		}
	}

	/// <summary>
	/// ダイアログのマウスクリック情報
	/// </summary>
	/// <param name="evt">マウスイベント</param>
	public void DialogMouseClicked(int evt){
		
		// A locked button ignores every event, whether locked by a press or by SetClicked(true).
		if (isClicked) {
			return;						// ボタンは押せない
		}
		
		if (evt == Local.SceneHelper.MOUSE_DOWN) {
			AppAudioMasterComponent.ButtonClick(); // ボタン音
			
			GetComponent<SimpleAlphaTextureAPlane>().SourceImageTop += 56;
			
			isClicked = true;
			Local.MonoBehaviourHelper.Wait(this, 0.2f, delegate {
				
				Clicked(this);
			});
		}
	}
}

/// <summary>
/// 共通ダイアログC
/// </summary>
public class CommonDialogCComponent : MonoBehaviour {
	/// <summary>
	/// ダイアログクローズイベント
	/// </summary>
	public delegate void DialogClosed(CommonDialogCComponent sender);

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
	/// ダイアログの閉じ方
	/// </summary>
	public enum DialogCResult {
		/// どれも選ばれていない
		None,
		/// かまう
		Kamau,
		/// ニガス
		Nigasu,
	}

	/// <summary>
	/// Stays None until a button's delayed Clicked fires, so it is meaningful by the time Closed is
	/// raised.
	/// </summary>
	public DialogCResult DialogResult;
	LocalState state;
	float currentAlpha;

	/// <summary>
	/// ニガスを押せるか
	/// </summary>
	public bool NigasuVisible {
		// False calls SetClicked(true), showing the pressed image and blocking presses; true
		// restores the original image and allows them. It uses the button's originalTop, so the
		// button must already be awake.
		set {
			Local.MonoBehaviourHelper.FindChildComponentRecursively<CommonDialogCButton>(this, "ButtonNigasu").
				SetClicked(!value);
		}
	}

	/// <summary>
	/// モグモンの情報を設定する
	/// </summary>
	public void SetMogumonInfo(Mogumon m, int status) {
		
		var ad = GameDataInstance.TryLoad().CurrentApplicationData;
		
		// 移動距離
		Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "LabelReachable").text = Local.StringHelper.ReplaceSpecialChar(ad.GetReachableString(m.GrowLevel));
		// スキル
		var tm = Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "LabelSkill"); 
		// The skill text is fitted into a width of 240.
		Local.TextMeshHelper.SetAdjustText(tm, Local.StringHelper.ReplaceSpecialChar(ad.GetSkillString(m.ExAttribute)), 240.0f);
		// 名前
		Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "LabelName").text = m.Name;
		// 顔
		var iconName = string.Format("Drawable/CharaThumbnails/mogu{0:D2}_3", m.Index);
		// The face texture name is built from Index padded to two digits (Index 5 gives mogu05_3),
		// then status picks a 40-pixel column, so status 2 gives left 80.
		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "IconDialogMogumon").SetTexture2DFromResources(iconName);

		// 表情セット
		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "IconDialogMogumon").SourceImageLeft = status * 40;
	}
	
	/// <summary>
	/// Sets the alpha.
	/// </summary>
	/// <param name="a">The alpha.</param>
	private void setAlpha(float a) {

		// Looks up each child by name on every call.
		GetComponent<SimpleAlphaTextureAPlane>().AlphaValue = a;
		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "IconDialogMogumon").AlphaValue = a;
		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "ButtonNigasu").AlphaValue = a;
		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "ButtonKamau").AlphaValue = a;

		Local.TextMeshHelper.SetRenderColorAlpha(Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "LabelName"), a);
		Local.TextMeshHelper.SetRenderColorAlpha(Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "LabelReachable"), a);
		Local.TextMeshHelper.SetRenderColorAlpha(Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "LabelSkill"), a);
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		// Resets the result and starts invisible, so the fade-in begins on the first Update.
		DialogResult = DialogCResult.None;
		state = LocalState.FadeIn;
		currentAlpha = 0.0f;
		setAlpha(currentAlpha);

		// ボタンクリックイベントの登録（ニガス！）
		Local.MonoBehaviourHelper.FindChildComponentRecursively<CommonDialogCButton>(this, "ButtonNigasu").Clicked = delegate {
			// Records the choice before the fade so DialogResult is already set when Closed fires.
			DialogResult = DialogCResult.Nigasu;
			state = LocalState.FadeOut;
		};

		// ボタンクリックイベントの登録（カマウ）
		Local.MonoBehaviourHelper.FindChildComponentRecursively<CommonDialogCButton>(this, "ButtonKamau").Clicked = delegate {
			// Same handler shape as Nigasu; both replace any handler already on their button.
			DialogResult = DialogCResult.Kamau;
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
			tex = LocalResourceManager.Load("Drawable/Dialogs/wintypec") as Texture2D;
			break;

		default:
			tex = LocalResourceManager.Load("Drawable/Dialogs/wintypec_us") as Texture2D;
			break;
		}

		GetComponent<SimpleAlphaTextureAPlane>().CurrentTexture = tex;

		// ボタンの画像セット
		var btnN = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "ButtonNigasu");
		var btnK = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "ButtonKamau");
		btnN.CurrentTexture = tex;
		btnK.CurrentTexture = tex;
	}
	
	// Update is called once per frame
	void Update () {
		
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
			
			// The back key presses Kamau, so backing out gives DialogResult Kamau, through the
			// same delay and lock as a click.
			if(LocalSceneBase.CheckBackKeyDownOnce()) {
				// Escキーを押してダイアログを閉じる
				Local.MonoBehaviourHelper.FindChildComponentRecursively<CommonDialogCButton>(this, "ButtonKamau").DialogMouseClicked(Local.SceneHelper.MOUSE_DOWN);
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
