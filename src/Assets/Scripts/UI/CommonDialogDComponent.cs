/*
 * CommonDialogDButton reuses CommonDialogCButton's press, lock and delayed Clicked unchanged.
 * CommonDialogDComponent shows a Mogumon's details with Nigasu and Nigasanai buttons, filling
 * CDD-prefixed children the same way the C dialog fills its own. Awake resets DialogResult, starts
 * the fade state at alpha 0 and registers handlers that record the choice and switch to FadeOut.
 * Start loads the texture for the system language and applies it to the background and both
 * buttons.
 */
using UnityEngine;

/// <summary>
/// 共通ダイアログDボタン
/// </summary>
public class CommonDialogDButton : CommonDialogCButton {

}

/// <summary>
/// 共通ダイアログD
/// </summary>
public partial class CommonDialogDComponent : MonoBehaviour {

	/// <summary>
	/// None means no button has fired its delayed Clicked yet.
	/// </summary>
	public enum DialogDResult {
		None,
		Nigasu,
		Nigasanai,
	}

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
	/// モグモンの情報を設定する
	/// </summary>
	public void SetMogumonInfo(Mogumon m, int status) {
		// Same steps as CommonDialogCComponent.SetMogumonInfo, but with the CDD-prefixed child
		// names.
		var ad = GameDataInstance.TryLoad().CurrentApplicationData;

		// 移動距離
		Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "CDDLabelReachable").text = Local.StringHelper.ReplaceSpecialChar(ad.GetReachableString(m.GrowLevel));
		// スキル
		var tm = Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "CDDLabelSkill"); 
		// The skill text is fitted into a width of 240.
		Local.TextMeshHelper.SetAdjustText(tm, Local.StringHelper.ReplaceSpecialChar(ad.GetSkillString(m.ExAttribute)), 240.0f);
		// 名前
		Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "CDDLabelMogumonName").text = m.Name;
		// 顔
		var iconName = string.Format("Drawable/CharaThumbnails/mogu{0:D2}_3", m.Index);
		// The icon name pads Index to two digits; on the next line status picks a 40-pixel column,
		// so status 1 gives left 40.
		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "CDDIconMogumon").SetTexture2DFromResources(iconName);

		// 表情セット
		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "CDDIconMogumon").SourceImageLeft = status * 40;
	}

	/// <summary>
	/// Sets the alpha.
	/// </summary>
	/// <param name="a">The alpha.</param>
	private void setAlpha(float a) {
		
		// Every child is looked up by name on each call.
		GetComponent<SimpleAlphaTextureAPlane>().AlphaValue = a;
		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "CDDButtonNigasu").AlphaValue = a;
		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "CDDButtonNigasanai").AlphaValue = a;
		Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "CDDIconMogumon").AlphaValue = a;
		
		Local.TextMeshHelper.SetRenderColorAlpha(Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "CDDLabelMogumonName"), a);
		Local.TextMeshHelper.SetRenderColorAlpha(Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "CDDLabelReachable"), a);
		Local.TextMeshHelper.SetRenderColorAlpha(Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "CDDLabelSkill"), a);
	}
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		// Starts with no result, in FadeIn, fully transparent.
		DialogResult = DialogDResult.None;
		state = LocalState.FadeIn;
		currentAlpha = 0.0f;
		setAlpha(currentAlpha);
		
		// ボタンクリックイベントの登録（ニガス）
		Local.MonoBehaviourHelper.FindChildComponentRecursively<CommonDialogDButton>(this, "CDDButtonNigasu").Clicked = delegate {
			// The result is stored before FadeOut so it is set by the time the dialog finishes
			// closing.
			DialogResult = DialogDResult.Nigasu;
			state = LocalState.FadeOut;
		};
		
		// ボタンクリックイベントの登録（ニガサナイ）
		Local.MonoBehaviourHelper.FindChildComponentRecursively<CommonDialogDButton>(this, "CDDButtonNigasanai").Clicked = delegate {
			// Assigned with =, so it replaces any handler already on this button.
			DialogResult = DialogDResult.Nigasanai;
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
			tex = LocalResourceManager.Load("Drawable/Dialogs/wintyped") as Texture2D;
			break;

		default:
			tex = LocalResourceManager.Load("Drawable/Dialogs/wintyped_us") as Texture2D;
			break;
		}
		// A Japanese system language loads the wintyped texture and any other language loads the
		// _us one; the background and both buttons share it.
		GetComponent<SimpleAlphaTextureAPlane>().CurrentTexture = tex;
		
		// ボタンの画像セット
		var btnNigasu = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "CDDButtonNigasu");
		var btnNigasanai = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "CDDButtonNigasanai");
		btnNigasu.CurrentTexture = tex;
		btnNigasanai.CurrentTexture = tex;
	}
}
