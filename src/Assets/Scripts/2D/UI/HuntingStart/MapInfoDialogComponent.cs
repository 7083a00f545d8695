/*
 * Shows the details of one map place in a fading dialog with back and go buttons.
 * SetTargetDestination writes the place image row, a scaled exploration time, a required value and
 * four item rows, and SetAlpha fades every part together. Either button plays a sound, switches to
 * its pressed image and, after 4/60 s, sets DialogResult and moves state to FadingOut;
 * CancelDialog and Close take the Modoru path.
 */
using UnityEngine;

/// <summary>
/// マップの情報を見せるダイアログ
/// </summary>
public partial class MapInfoDialogComponent : MonoBehaviour {


	public enum MapInfoDialogResult {
		None,
		Modoru,
		Iku,
	}

	private enum LocalState {
		None,
		Initial,
		FadingIn,
		WaitForInput,
		FadingOut,
		Finished,
	}

	/// <summary>
	/// 表示するターゲットを設定する
	/// </summary>
	public void SetTargetDestination(int placeId, int effect) {
		var ad = AppHelper.GetApplicationData();

		// Each place is one 40-pixel row, so placeId 3 gives top 120.
		place.SourceImageTop = placeId * 40;

		var scale = 1f;
		// Bit 2 is tested after bit 1 and wins, so effect 3 gives 1/3. With secondToExplore 3600
		// and only bit 1 set, the time is 3600 × HuntingJikanRatio × 2/3, truncated to int.
		if((effect & 1) != 0) {
			scale = 2.0f / 3.0f;
		}
		if((effect & 2) != 0) {
			scale = 1.0f / 3.0f;
		}

		time.text = Local.IntHelper.ToHHMMSSString((int)(ad.MapData.Entries[placeId].secondToExplore * AppConfig.HuntingJikanRatio * scale));
		manpuku.text = ad.MapData.Entries[placeId].requiredManpuku.ToString();
		// Requires at least four entries in mapItems; exactly the first four are shown.
		ent1.SetItemData(ad.GetGameItem(ad.MapData.Entries[placeId].mapItems[0]));
		ent2.SetItemData(ad.GetGameItem(ad.MapData.Entries[placeId].mapItems[1]));
		ent3.SetItemData(ad.GetGameItem(ad.MapData.Entries[placeId].mapItems[2]));
		ent4.SetItemData(ad.GetGameItem(ad.MapData.Entries[placeId].mapItems[3]));
	}

	public void SetAlpha(float alpha) {
		dialog.AlphaValue = alpha;
		place.AlphaValue = alpha;
		buttons.AlphaValue = alpha;
		modoru.AlphaValue = alpha;
		iku.AlphaValue = alpha;
		Local.TextMeshHelper.SetRenderColorAlpha(time, alpha);
		Local.TextMeshHelper.SetRenderColorAlpha(manpuku, alpha);
		ent1.SetAlpha(alpha);
		ent2.SetAlpha(alpha);
		ent3.SetAlpha(alpha);
		ent4.SetAlpha(alpha);
	}

	public void CancelDialog() {
		procModoru();
	}

	/// <summary>
	/// ダイアログを閉じる
	/// </summary>
	public void Close() {
		DialogResult = MapInfoDialogResult.Modoru;
		DialogStartClosing();
		state = LocalState.FadingOut;
	}

	/// <summary>
	/// 戻る処理
	/// </summary>
	private void procModoru() {
		// ボタン音
		AppAudioMasterComponent.ButtonClick();
		modoru.SourceImageTop += 56;

		// The short delay lets the pressed image show before the dialog starts closing.
		Local.MonoBehaviourHelper.Wait(this, 4f / 60f, delegate {
			Close();
		});
	}

	// Use this for initialization
	void Start () {
		Texture2D tex;
		var currentLanguage = Application.systemLanguage;
		switch(currentLanguage)
		{
		case SystemLanguage.Japanese:
			tex = LocalResourceManager.Load("Drawable/Dialogs/mapinfo") as Texture2D;
			break;

		default:
			tex = LocalResourceManager.Load("Drawable/Dialogs/mapinfo_us") as Texture2D;
			break;
		}

		dialog.CurrentTexture = tex;
		place.CurrentTexture = tex;
		buttons.CurrentTexture = tex;
		modoru.CurrentTexture = tex;
		iku.CurrentTexture = tex;
		// The texture is chosen by system language as in the other dialogs, and state Initial
		// starts the dialog.
		state = LocalState.Initial;
	}

	private void procModoruClicked(object[] arg) {
		procModoru();
	}

	private void procIku(object[] arg) {
		// ボタン音
		AppAudioMasterComponent.ButtonClick();
		iku.SourceImageTop += 56;
		// The result is set at once, but closing waits for the same 4/60 s delay as the back
		// button.
		DialogResult = MapInfoDialogResult.Iku;

		Local.MonoBehaviourHelper.Wait(this, 4f / 60f, delegate {
			DialogStartClosing();
			state = LocalState.FadingOut;
		});
	}
}
