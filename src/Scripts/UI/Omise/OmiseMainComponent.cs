/*
 * Drives a shop screen. Awake finds the child planes by name and loads two sprite animations, and
 * Start sets a background chosen by system language. Clicking one of the five slots records
 * currentFoodPos and fills the detail planes from ApplicationData. It also sets kacchau by whether
 * GetTeku covers the price. Clicking kacchau buys that slot's food, redraws the slots and clears
 * the detail view 0.2 seconds later. Every line of talk goes through speakObachan, which plays
 * obaAnime2 once, then loops obaAnime1 and runs a callback, with IsObachanSpeaking set while it
 * talks.
 */
using System;
using UnityEngine;
using Local;
using LocalDelegate;
using Application = UnityEngine.Application;
using Object = UnityEngine.Object;

public class OmiseMainComponent : MonoBehaviour {
	private ApplicationData ad; private UserData ud;
	private SimpleTextureAPlane defaultMessage;
	private TextMesh obachanMessage;
	private SimpleTextureAPlane food1, food2, food3, food4, food5;
	/// <summary>
	/// Slots 0 to 4 in Awake order, so index i matches ClickedOnFood(i+1) and items[i] in
	/// SetCurrentItems.
	/// </summary>
	private SimpleTextureAPlane[] foods;
	private SimpleTextureAPlane foodTargetIcon, foodTargetExp, foodTargetName;
	private AppUIFontPlane foodHome, foodRich, foodSlim, foodSpicy, foodStamina, foodSweet, foodTeku;
	private AppUIStarPlane foodManzoku;
	private AppUIPlane kacchau;
	private SsSprite theObachan;
	private SsAnimation obaAnime1, obaAnime2;
	private AppAudioMasterComponent am;
	/// <summary>
	/// Slot index of the last food clicked; onKacchauClicked buys from this slot.
	/// </summary>
	private int currentFoodPos;
	private bool isObachanSpeaking;
	/// <summary>
	/// Special item for the opening talk; 0 means none.
	/// </summary>
	private int specialItemForInit;
	
	public void ClearFoodItems() {
		foreach (var f in foods) {
			f.SetRenderVisible(false);
		}
	}
	
	/// <summary>
	/// Reads items[0] to items[4], so a shorter array throws; every slot is made visible, and id 0
	/// is left for onFoodClicked to treat as empty.
	/// </summary>
	public void SetCurrentItems(int[] items) {
		for (var i = 0; i < foods.Length; i++) {
			foods[i].SetRenderVisible();
			foods[i].SetTexture2DFromResources(ProgramData.CreateFoodResourcePath(items[i]));
		}
	}
	
	private void ClickedOnKacchau(object[] arg) {
		onKacchauClicked();
	}
	
	private void onKacchauClicked() {
		var food = ad.GetGameFood(ud.GetOmiseFoodId(currentFoodPos));
		// Too little teku ends the click with no sound; an equal amount is enough, e.g. price 30
		// with 30 teku buys.
		if (food.Price > ud.GetTeku()) return;
		am.PlaySeisan();
		ud.BuyOmiseFood(currentFoodPos, ad);
		SetCurrentItems(ud.GetOmiseFoodIds());
		
		// The sold-out line and asset unloading wait until this talk ends; the nested speakObachan
		// replaces the idle loop that the first handler has just started.
		speakObachan(ad.GetString("sceneMode02a.talk05"), () => {
			if (ud.IsOmiseAllSoldOut()) {
				speakObachan(ad.GetString("sceneMode02a.talk06").ReplaceSpecialChar(), () => { IsObachanSpeaking = false; });
			}
			Resources.UnloadUnusedAssets();
		});
		
		MonoBehaviourHelper.Wait(this, 0.2f, () => { initFoodDetailWindow(); });
	}
	
	/// <summary>
	/// Returns the detail area to its idle look: default message shown, target textures dropped,
	/// stats blank, no stars and kacchau set to no part.
	/// </summary>
	private void initFoodDetailWindow() {
		defaultMessage.SetRenderVisible();
		foodTargetIcon.CurrentTexture = null;
		foodTargetExp.CurrentTexture = null;
		foodTargetName.CurrentTexture = null;
		foodTargetIcon.ForceCancel();
		foodTargetExp.ForceCancel();
		foodTargetName.ForceCancel();
		foodHome.Text = string.Empty;
		foodRich.Text = string.Empty;
		foodSlim.Text = string.Empty;
		foodSpicy.Text = string.Empty;
		foodStamina.Text = string.Empty;
		foodSweet.Text = string.Empty;
		foodTeku.Text = string.Empty;
		foodManzoku.StarAmount = 0;
		kacchau.Parts = AppUIPlane.AppUIName.None;
	}
	
	private void ClickedOnFood1(object[] arg) { onFoodClicked(0); }
	private void ClickedOnFood2(object[] arg) { onFoodClicked(1); }
	private void ClickedOnFood3(object[] arg) { onFoodClicked(2); }
	private void ClickedOnFood4(object[] arg) { onFoodClicked(3); }
	private void ClickedOnFood5(object[] arg) { onFoodClicked(4); }
	
	private void onFoodClicked(int i) {
		// Id 0 marks an empty slot: nothing plays and the selection stays as it was.
		if (ud.GetOmiseFoodId(i) == 0) return;
		am.PlayButtonClick();
		currentFoodPos = i;
		defaultMessage.SetRenderVisible(false);
		var foodid = ud.GetOmiseFoodId(i); var food = ad.GetGameFood(foodid);
		var icon_path = ProgramData.CreateFoodResourcePath(foodid);
		// All three planes load the same food texture; SourceImageTop below picks which part of it
		// each one shows, with other offsets for a non-Japanese system language.
		foodTargetIcon.SetTexture2DFromResources(icon_path);
		foodTargetExp.SetTexture2DFromResources(icon_path);
		foodTargetName.SetTexture2DFromResources(icon_path);
		foodTargetIcon.ForceReload();
		foodTargetExp.ForceReload();
		foodTargetName.ForceReload();
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			foodTargetName.SourceImageTop = 56;
			foodTargetExp.SourceImageTop = 72;
		} else {
			foodTargetName.SourceImageTop = 96;
			foodTargetExp.SourceImageTop = 112;
		}
		foodHome.Text = food.Home.ToString();
		foodRich.Text = food.Rich.ToString();
		foodSlim.Text = food.Slim.ToString();
		foodSpicy.Text = food.Spicy.ToString();
		foodStamina.Text = food.Stamina.ToString();
		foodSweet.Text = food.Sweet.ToString();
		foodTeku.Text = food.Price.ToString();
		foodManzoku.StarAmount = food.Manzoku;
		var price = food.Price;
		var actionInstruction = string.Empty;
		kacchau.SetRenderVisible();
		// Same test that onKacchauClicked uses: price 50 with 40 teku gives KacchauT and talk04,
		// and with 50 teku it gives KacchauH and a stock line.
		if (ud.GetTeku() < price) {
			kacchau.Parts = AppUIPlane.AppUIName.KacchauT;
			actionInstruction = ad.GetString("sceneMode02a.talk04").ReplaceSpecialChar();
		} else {
			kacchau.Parts = AppUIPlane.AppUIName.KacchauH;
			// Food ids start at 1 while reizouko slots start at 0, so food 3 reads slot 2; a
			// nonzero count is passed as the talkStock format argument.
			var amount = ud.GetReizoukoItemAmount(foodid - 1);
			if (amount == 0) {
				actionInstruction = ad.GetString("sceneMode02a.talk03").ReplaceSpecialChar();
			} else {
				actionInstruction = string.Format(ad.GetString("sceneMode02a.talkStock").ReplaceSpecialChar(), amount);
			}
		}
		speakObachan(actionInstruction);
		// The flag is cleared at once, so IsObachanSpeaking reads false while this line's talk
		// animation still plays.
		IsObachanSpeaking = false;
	}
	
	/// <summary>
	/// Shows obaAnime2 held on its first frame, with no text and kacchau hidden.
	/// </summary>
	public void SetInitialMessage() {
		theObachan.Animation = obaAnime2;
		obachanMessage.text = string.Empty;
		kacchau.SetRenderVisible(false);
		theObachan.PauseAtFirstFrame();
	}
	
	private void speakObachan(string text) {
		speakObachan(text, () => { });
	}
	
	private void speakObachan(string text, Action speakFinished) {
		IsObachanSpeaking = true;
		obachanMessage.text = text;
		// The old handler is removed before the animation is swapped, and the new one is attached
		// only after PlayOnce starts.
		theObachan.AnimationFinished = null;
		theObachan._uvChanged = true;
		theObachan.Animation = obaAnime2;
		theObachan.PlayOnce();
		theObachan.AnimationFinished = (sprite) => {
			IsObachanSpeaking = false;
			theObachan.AnimationFinished = null;
			theObachan._uvChanged = true;
			theObachan.Animation = obaAnime1;
			theObachan.Enable();
			theObachan.PlayCount = 0;
			theObachan.Play();
			// The callback runs last, after the idle loop starts, so a callback that calls
			// speakObachan again replaces the idle loop with its own talk.
			speakFinished();
		};
	}
	
	public bool IsObachanSpeaking { get { return isObachanSpeaking; } set { isObachanSpeaking = value; } }
	
	/// <summary>
	/// Must be called before the opening talk00 finishes, since the value is read only in that
	/// handler.
	/// </summary>
	public void SetSpecialItemEffectForInitMessage(int specialItem) {
		specialItemForInit = specialItem;
	}
	
	public void BeginOpeningAnimetion() {
		IsObachanSpeaking = true;
		theObachan._uvChanged = true;
		theObachan.Animation = obaAnime2;
		obachanMessage.text = ad.GetString("sceneMode02a.talk00").ReplaceSpecialChar();
		theObachan.AnimationFinished = (sprite) => {
			// The follow-up line is chosen by priority: a special item wins, e.g. 3 gives key
			// sceneMode02a.talk23; then CheckOmiseRare gives talk02; otherwise talk01.
			if (specialItemForInit != 0) {
				obachanMessage.text = ad.GetString(string.Format("sceneMode02a.talk{0}", 20 + specialItemForInit)).ReplaceSpecialChar();
			} else if (ud.CheckOmiseRare(ad)) {
				obachanMessage.text = ad.GetString("sceneMode02a.talk02").ReplaceSpecialChar();
			} else {
				obachanMessage.text = ad.GetString("sceneMode02a.talk01").ReplaceSpecialChar();
			}
			// After the follow-up line plays once, the sprite goes to the looping obaAnime1 and
			// the speaking flag clears; no callback is run.
			theObachan.AnimationFinished = (sprite2) => {
				IsObachanSpeaking = false;
				theObachan.AnimationFinished = null;
				theObachan.PlayCount = 0;
				theObachan._uvChanged = true;
				theObachan.Animation = obaAnime1;
				theObachan.Enable();
				theObachan.PlayCount = 0;
				theObachan.Play();
			};
			theObachan.PlayOnce();
		};
		theObachan.PlayOnce();
	}
	
	/// <summary>
	/// speakingFinished runs after the exit line ends and the idle loop has begun.
	/// </summary>
	public void BeginOnExitAnimation(Action speakingFinished) {
		speakObachan(ad.GetString("sceneMode02a.talk07"), speakingFinished);
	}
	
	#region event handler
	private void ClickedOnObachan(object[] arg) {
		onObachanClicked();
	}
	
	private void onObachanClicked() {
		// The random int is appended to talk1, e.g. 3 gives sceneMode02a.talk13.
		speakObachan(ad.GetString(string.Format("sceneMode02a.talk1{0}", RandomUtil.GetMTRandomInt(8))));
		IsObachanSpeaking = false;
	}
	#endregion
	
	void Awake() {
		ad = AppHelper.GetApplicationData();
		ud = AppHelper.GetUserData();
		am = AppAudioMasterComponent.TryLoad();
		defaultMessage = MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane>(this, "DefaultMessage");
		obachanMessage = MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "ObachanMessage");
		food1 = MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane>(this, "Food1");
		food2 = MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane>(this, "Food2");
		food3 = MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane>(this, "Food3");
		food4 = MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane>(this, "Food4");
		food5 = MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane>(this, "Food5");
		foods = new SimpleTextureAPlane[] { food1, food2, food3, food4, food5 };
		foodTargetIcon = MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane>(this, "FoodTargetIcon");
		foodTargetExp = MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane>(this, "FoodTargetExp");
		foodTargetName = MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane>(this, "FoodTargetName");
		foodHome = MonoBehaviourHelper.FindChildComponentRecursively<AppUIFontPlane>(this, "FoodHome");
		foodRich = MonoBehaviourHelper.FindChildComponentRecursively<AppUIFontPlane>(this, "FoodRich");
		foodSlim = MonoBehaviourHelper.FindChildComponentRecursively<AppUIFontPlane>(this, "FoodSlim");
		foodSpicy = MonoBehaviourHelper.FindChildComponentRecursively<AppUIFontPlane>(this, "FoodSpicy");
		foodStamina = MonoBehaviourHelper.FindChildComponentRecursively<AppUIFontPlane>(this, "FoodStamina");
		foodSweet = MonoBehaviourHelper.FindChildComponentRecursively<AppUIFontPlane>(this, "FoodSweet");
		foodTeku = MonoBehaviourHelper.FindChildComponentRecursively<AppUIFontPlane>(this, "FoodTeku");
		foodManzoku = MonoBehaviourHelper.FindChildComponentRecursively<AppUIStarPlane>(this, "FoodManzoku");
		kacchau = MonoBehaviourHelper.FindChildComponentRecursively<AppUIPlane>(this, "Kacchau");
		theObachan = MonoBehaviourHelper.FindChildComponentRecursively<SsSprite>(this, "Obachan");
		// おばちゃんのアニメーション: 1 待機 (ループ), 2 おしゃべり
		obaAnime1 = Resources.Load("SpriteStudio/Omise/obachan1", typeof(SsAnimation)) as SsAnimation;
		obaAnime2 = Resources.Load("SpriteStudio/Omise/obachan2", typeof(SsAnimation)) as SsAnimation;
	}
	
	void Start() {
		Texture2D tex;
		if (Application.systemLanguage != SystemLanguage.Japanese) {
			tex = LocalResourceManager.Load("Drawable/Omise/omisebg_us") as Texture2D;
		} else {
			tex = LocalResourceManager.Load("Drawable/Omise/omisebg") as Texture2D;
		}
		// The same texture goes on this component's own plane and on defaultMessage; non-Japanese
		// languages get the _us file.
		GetComponent<SimpleTexturePlane>().CurrentTexture = tex;
		defaultMessage.CurrentTexture = tex;
	}
}
