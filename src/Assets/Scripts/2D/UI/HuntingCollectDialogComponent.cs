/*
 * Fades in a dialog of up to five collected-item rows, waits for a click, then fades out.
 * SetItemList fills rows from item ids and clears the unused ones. Each row shows an icon, name,
 * formatted value and a checkmark that procClicked toggles. Update steps Initial, FadingIn,
 * FadeInFinished, WaitForInput, FadingOut, End, None, raising OnFadingInFinished and
 * OnDialogClosed once each, and refreshes the total every frame. TotalTeku sums checked rows while
 * GotItems returns the ids of unchecked ones.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 採取完了時のダイアログの各項目
/// </summary>
public class HuntingCollectItemEntryComponent : MonoBehaviour {
	private const string checkChar = "✓";
	SimpleAlphaTextureAPlane icon;
	TextMesh itemName;
	TextMesh teku;
	TextMesh checkBox;
	/// <summary>
	/// Set to true in Awake and not reset by SetEntryItem, so a row unchecked earlier stays
	/// unchecked when it is refilled.
	/// </summary>
	public bool checkState;
	public int IntTeku;
	public int ItemId;
	private ApplicationData ad;
	
	/// <summary>
	/// Write-only: fades the icon and all three text meshes to the same alpha.
	/// </summary>
	public float AlphaValue {
		set {
			icon.AlphaValue = value;
			Local.TextMeshHelper.SetRenderColorAlpha(itemName, value);
			Local.TextMeshHelper.SetRenderColorAlpha(teku, value);
			Local.TextMeshHelper.SetRenderColorAlpha(checkBox, value);
		}
	}
	
	/// <summary>
	/// Zeroing IntTeku keeps an empty row out of TotalTeku even though its checkState may still be
	/// true; ItemId keeps its previous value.
	/// </summary>
	public void ClearEntryItem() {
		Local.MonoBehaviourHelper.SetRenderVisible(icon, false);
		itemName.text = string.Empty;
		teku.text = string.Empty;
		checkBox.text = string.Empty;
		IntTeku = 0;
	}

	public void SetEntryItem(int id) {
		var item = ad.GetGameItem(id);
		ItemId = id;
		IntTeku = item.ItemTeku;
		// ImageId is 1-based on a grid 8 cells wide with 32-pixel cells: ImageId 10 gives index 9,
		// so top 9 / 8 * 32 = 32 and left 9 % 8 * 32 = 32.
		icon.SourceImageTop = (item.ImageId - 1) / 8 * 32;
		icon.SourceImageLeft = (item.ImageId - 1) % 8 * 32;
		itemName.text = item.Name;
		// The localized format string receives ItemTeku as argument 0.
		teku.text = string.Format(ad.GetString("mode00DispatchView.teku"), item.ItemTeku);
		checkBox.text = checkState ? checkChar : string.Empty;
	}

	/// <summary>
	/// Needs to run before SetEntryItem or ClearEntryItem, which use ad and the child references
	/// found here by name.
	/// </summary>
	void Awake() {
		checkState = true;
		ad = AppHelper.GetApplicationData();
		icon = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "HuntingCollectItemIcon");
		itemName = Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "HuntingCollectItemName");
		teku = Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "HuntingCollectItemTeku");
		checkBox = Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "HuntingCollectCheckBox");

	}
		
	/// <summary>
	/// Flips the row's check and redraws the mark; the running total picks up the change on the
	/// dialog's next Update.
	/// </summary>
	private void procClicked(object[] arg) {
		checkState = !checkState;
		checkBox.text = checkState ? checkChar : string.Empty;
	}
}

/// <summary>
/// 採取完了時のダイアログ
/// </summary>
public class HuntingCollectDialogComponent : MonoBehaviour {
	SimpleAlphaTextureAPlane thisBG;
	SimpleAlphaTextureAPlane destination;
	SimpleAlphaTextureAPlane dialogButton;
	TextMesh totalTeku;
	TextMesh dialogMessage;
	HuntingCollectItemEntryComponent ent1;
	HuntingCollectItemEntryComponent ent2;
	HuntingCollectItemEntryComponent ent3;
	HuntingCollectItemEntryComponent ent4;
	HuntingCollectItemEntryComponent ent5;
	/// <summary>
	/// The five rows in display order, built in Awake; SetItemList, TotalTeku, GotItems and
	/// AlphaValue all depend on it being set.
	/// </summary>
	HuntingCollectItemEntryComponent[] list;
	float myAlpha;
	private LocalState state;

	/// <summary>
	/// Each starts as an empty delegate so it can be invoked with no subscriber attached.
	/// </summary>
	public Action OnFadingInFinished = delegate {};
	public Action OnDialogClosed = delegate {};
	public Action OnOKButtonClicked = delegate {};
	/// <summary>
	/// Alpha change per frame, so a full fade takes about 1 / diff frames.
	/// </summary>
	private float diff = AppConfig.DialogAnimationFramesInv;

	private enum LocalState {
		None,
		Initial,
		FadingIn,
		FadeInFinished,
		WaitForInput,
		FadingOut,
		End,
	}
	
	/// <summary>
	/// Example: rows worth 100, 50 and 30 with the middle one unchecked give 130; cleared rows add
	/// 0.
	/// </summary>
	public int TotalTeku {
		get {
			var res = 0;
			foreach(var entry in list) {
				if(entry.checkState) {
					res += entry.IntTeku;
				}
			}
			return res;
		}
	}
	
	/// <summary>
	/// Ids are collected in row order from rows whose check is off, then the ArrayList is converted
	/// to int[].
	/// </summary>
	public int[] GotItems() {
		var gotItemIds = new System.Collections.ArrayList();
		foreach(var entry in list) {
			if(entry.checkState == false) {
				gotItemIds.Add(entry.ItemId);
			}
		}
		
		return (int[])gotItemIds.ToArray(typeof(int));
	}
	
	public float AlphaValue {
		set {
			thisBG.AlphaValue = value;
			destination.AlphaValue = value;
			dialogButton.AlphaValue = value;
			Local.TextMeshHelper.SetRenderColorAlpha(totalTeku, value);
			Local.TextMeshHelper.SetRenderColorAlpha(dialogMessage, value);
			ent1.AlphaValue = value;
			ent2.AlphaValue = value;
			ent3.AlphaValue = value;
			ent4.AlphaValue = value;
			ent5.AlphaValue = value;
		}
	}

	void Awake() {
		thisBG = GetComponent<SimpleAlphaTextureAPlane>();
		destination = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "HuntingCollectDialogDestination");
		dialogButton = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "HuntingCollectDialogButton");
		totalTeku = Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "HuntingCollectTotalTeku");
		dialogMessage = Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "HuntingCollectDialogMessage");
		ent1 = Local.MonoBehaviourHelper.FindChildComponentRecursively<HuntingCollectItemEntryComponent>(this, "HuntingCollectItem1");
		ent2 = Local.MonoBehaviourHelper.FindChildComponentRecursively<HuntingCollectItemEntryComponent>(this, "HuntingCollectItem2");
		ent3 = Local.MonoBehaviourHelper.FindChildComponentRecursively<HuntingCollectItemEntryComponent>(this, "HuntingCollectItem3");
		ent4 = Local.MonoBehaviourHelper.FindChildComponentRecursively<HuntingCollectItemEntryComponent>(this, "HuntingCollectItem4");
		ent5 = Local.MonoBehaviourHelper.FindChildComponentRecursively<HuntingCollectItemEntryComponent>(this, "HuntingCollectItem5");
		list = new HuntingCollectItemEntryComponent[] { ent1, ent2, ent3, ent4, ent5 };
	}

	// Use this for initialization
	void Start () {
		// A Japanese system language loads one texture and any other language loads the _us one;
		// background, destination and button share it.
		Texture2D tex;
		var currentLanguage = Application.systemLanguage;
		switch(currentLanguage)
		{
		case SystemLanguage.Japanese:
			tex = LocalResourceManager.Load("Drawable/Map/foodcollect") as Texture2D;
			break;

		default:
			tex = LocalResourceManager.Load("Drawable/Map/foodcollect_us") as Texture2D;
			break;
		}
		GetComponent<SimpleAlphaTextureAPlane>().CurrentTexture = tex;
		
		var destcomp = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "HuntingCollectDialogDestination");
		var btncomp = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "HuntingCollectDialogButton");
		destcomp.CurrentTexture = tex;
		btncomp.CurrentTexture = tex;
		
		myAlpha = 0.0f;
		// Update does nothing while state is None, its default, so the fade begins only after
		// Start sets Initial.
		state = LocalState.Initial;
	}

	/// <summary>
	/// アイテムリストを作る（もちものすくないの対策も含む）
	/// </summary>
	public void SetItemList(int[] items) {

		// Extra ids beyond five are ignored; with 3 ids rows 0 to 2 are filled and rows 3 and 4
		// are cleared.
		for(int i = 0;i < list.Length;i++) {
			if(i < items.Length) {
				list[i].SetEntryItem(items[i]);
			}
			else {
				list[i].ClearEntryItem();
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		switch(state) {
		case LocalState.Initial:			
			// Sets the message and applies alpha 0 for one frame before the fade starts.
			dialogMessage.text = AppHelper.GetApplicationData().GetString("mode00ReturnedView.obachan");
			AlphaValue = myAlpha;
			state = LocalState.FadingIn;
			break;
			
		case LocalState.FadingIn:
			myAlpha += diff;
			// Clamped at 1 so overshoot from the last step is not applied.
			if(myAlpha >= 1.0f) {
				myAlpha = 1.0f;
				state = LocalState.FadeInFinished;
			}
			AlphaValue = myAlpha;
			break;

		// A separate state so OnFadingInFinished fires exactly once before input is accepted.
		case LocalState.FadeInFinished:
			OnFadingInFinished();
			state = LocalState.WaitForInput;
			break;
			
		case LocalState.WaitForInput:
			// Clicks are only processed in this state, so input during the fades is ignored.
			Local.SceneHelper.MouseProcess(this, "HuntingDialogClicked");
			break;

		case LocalState.FadingOut:
			myAlpha -= diff;
			if(myAlpha <= 0.0f) {
				myAlpha = 0.0f;
				state = LocalState.End;
			}
			AlphaValue = myAlpha;
			break;

		// Raises OnDialogClosed once; None then stops the state machine.
		case LocalState.End:
			OnDialogClosed();
			state = LocalState.None;
			break;
		}
		
		// Runs in every state, including None, so the total tracks row toggles immediately.
		totalTeku.text = TotalTeku.ToString();
	}
	
	/// <summary>
	/// Plays the sound, runs OnOKButtonClicked, moves the button image 56 down to the pressed frame
	/// and starts the fade-out.
	/// </summary>
	private void procClicked(object[] arg) {
		// 音を鳴らす
		AppAudioMasterComponent.SeisanClick(); // おねだんピッ
		
		// 対応する処理を
		OnOKButtonClicked();
		
		// ボタンを押された画像に変更する
		dialogButton.SourceImageTop += 56;

		state = LocalState.FadingOut;
	}
}
