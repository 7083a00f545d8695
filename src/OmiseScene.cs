/*
 * Runs the shop screen as a small state machine. onAwake collects the user and application data
 * and the scene components, and passes the special item effect to the main component before the
 * shop item list is reset. onStart highlights the menu button, sets the virtue display and queues
 * a one-time late-update setup of items and greeting. It then fades in, and only then accepts
 * input. The shared state field gates input: None blocks it while exits, overlays or the initial
 * unload are running, and the overlays put back the value they saved.
 */
using System.Xml.Serialization;
using Local;
using UnityEngine;


/// <summary>
/// おみせ画面（レシピ本)
/// </summary>
public class OmiseScene : LocalSceneBase
{
	/// <summary>
	/// None does nothing per frame except refresh the virtue display, Initialize unloads unused
	/// assets once and then drops to None, and WaitForUserSelect handles clicks and the back key.
	/// </summary>
	private enum LocalState
	{
		None,
		Initialize,
		WaitForUserSelect
	}

	private LocalState state;

	private UserData ud;

	private ApplicationData ad;

	private OmiseMainComponent omiseMain;

	private TekuBGComponent tekuBGComponent;

	private AppAudioMasterComponent am;

	private RendererSwitcher allRenderer;

    // メニューボタン関連
    private GameMenuButtonsComponent menuButtons;

	protected override void onAwake()
	{
		this.ud = AppHelper.GetUserData();
		this.ad = AppHelper.GetApplicationData();
		this.am = AppAudioMasterComponent.TryLoad();
		this.omiseMain = GameObject.Find("OmiseMain").GetComponent<OmiseMainComponent>();
		this.tekuBGComponent = GameObject.Find("TekuBG").GetComponent<TekuBGComponent>();
		this.menuButtons = GameObject.Find("MenuButtons").GetComponent<GameMenuButtonsComponent>();
		this.allRenderer = new RendererSwitcher();

		// 修行場の品物を売って決まった品揃えのあいさつ (引き直しで消える前に読む)
		this.omiseMain.SetSpecialItemEffectForInitMessage(ud.GetSpecialItemEffect());
		// Runs after GetSpecialItemEffect has already been read above; the one-time procedure in
		// onStart later reads the ids stored here through GetOmiseFoodIds.
		this.ud.SetOmiseFoodItems(ad);

		// Input stays off after this first unload pass until the fade-in callback in onStart sets
		// WaitForUserSelect.
		this.state = LocalState.Initialize;
	}

	protected override void onStart()
	{
		menuButtons.SetButtonState(GameMenuButtonsComponent.MenuButtonState.Omise, 1);

		// 徳の表示は所持徳から (TekuBG の Awake の後で)
		this.tekuBGComponent.SetInitialTeku(ud.GetTeku());

		// ゲーム開始時に１回だけ実行されるプロシージャの保存
		this.AddOnLateUpdateOnceProc(delegate
		{
			// Items are set before SetInitialMessage within the same one-time procedure, which
			// runs in a late update after every Start has finished.
			omiseMain.SetCurrentItems(ud.GetOmiseFoodIds());

			omiseMain.SetInitialMessage();
		});

		AppHelper.CallFadeIn(this, delegate {

			// Input is enabled only once the fade-in completes, so clicks during the fade are
			// ignored.
			this.state = LocalState.WaitForUserSelect;

			this.omiseMain.BeginOpeningAnimetion();
		});
	}

	void OnMenuButtonClicked(GameMenuButtonsComponent.MenuButtonState buttonState)
	{
		switch (buttonState)
		{
		case GameMenuButtonsComponent.MenuButtonState.Map:
			am.PlayButtonClick();

			// Setting None stops onUpdate from reading clicks or the back key while the exit
			// animation and fade-out play.
			this.state = LocalState.None;

			this.omiseMain.BeginOnExitAnimation(delegate
			{
				AppHelper.CallFadeOut(this, delegate
				{
					Resources.UnloadUnusedAssets();
					Application.LoadLevel("Map");
				});
			});
			break;

		case GameMenuButtonsComponent.MenuButtonState.Shiiku:
			am.PlayButtonClick();

			this.state = LocalState.None;

			this.omiseMain.BeginOnExitAnimation(delegate
			{
				AppHelper.CallFadeOut(this, delegate
				{
					Resources.UnloadUnusedAssets();
					Application.LoadLevel("Osewa");
				});
			});
			break;

		case GameMenuButtonsComponent.MenuButtonState.Asobikata:
			am.PlayButtonClick();

			// The saved state is put back when the guide closes, so closing it during the fade-in
			// returns to None rather than enabling input early.
			var stateBeforeGuide = this.state;

			this.state = LocalState.None;

			AndroidAdMob.SetShowAds(false);

			var guidePositionOffset = new Vector3(320f, 0f, -500f);

			var goGuide = MonoBehaviourHelper.InstantiateFromResource(
				"Prefabs/Dialogs/GuideMenuObjects",
				guidePositionOffset);

			// Renderers are turned back on before the reverse slide so the shop is visible behind
			// the closing overlay. The finish handler is swapped here so that the end of the
			// reverse slide destroys the overlay and restores the state.
			goGuide.GetComponent<GuideMenuComponent>().OnModoruClicked = delegate
			{
				this.allRenderer.TurnOn();

				goGuide.GetComponent<Slider>().OnSlidingFinished = delegate
				{
					AndroidAdMob.SetShowAds(true);

					MonoBehaviourHelper.DestroySafety (goGuide);

					this.menuButtons.SetButtonState(GameMenuButtonsComponent.MenuButtonState.Omise, 1);
					
					Resources.UnloadUnusedAssets();

					this.state = stateBeforeGuide;

				};
				goGuide.GetComponent<Slider>().ReverseSliding();
			};

			// After the slide-in finishes, this handler replaces itself with an empty one, so any
			// later finish event does not turn the renderers off again.
			goGuide.GetComponent<Slider>().OnSlidingFinished = delegate
			{
				goGuide.GetComponent<Slider>().OnSlidingFinished = delegate
				{
				};
				this.allRenderer.TurnOff();
			};
			goGuide.GetComponent<Slider>().StartSliding();
			break;

		// Same overlay pattern as the guide, using the dictionary prefab at the same offset.
		case GameMenuButtonsComponent.MenuButtonState.Zukan:
			am.PlayButtonClick();

			var stateBeforeZukan = this.state;

			this.state = LocalState.None;

			AndroidAdMob.SetShowAds(false);

			var zukanPositionOffset = new Vector3(320f, 0f, -500f);

			var goDicRoot = MonoBehaviourHelper.InstantiateFromResource(
				"Prefabs/Dialogs/DictionaryRoot",
				zukanPositionOffset);

			goDicRoot.GetComponent<DictionaryRootComponent>().OnModoruButton = delegate
			{
				this.allRenderer.TurnOn();

				goDicRoot.GetComponent<Slider>().OnSlidingFinished = delegate
				{
					MonoBehaviourHelper.DestroySafety(goDicRoot);

					AndroidAdMob.SetShowAds(true);

					this.menuButtons.SetButtonState(GameMenuButtonsComponent.MenuButtonState.Omise, 1);

					Resources.UnloadUnusedAssets();

					this.state = stateBeforeZukan;
				};

				goDicRoot.GetComponent<Slider>().ReverseSliding();
			};

			goDicRoot.GetComponent<Slider>().OnSlidingFinished = delegate
			{
				goDicRoot.GetComponent<Slider>().OnSlidingFinished = delegate
				{
				};
				this.allRenderer.TurnOff();
			};
			goDicRoot.GetComponent<Slider>().StartSliding();
			break;
		}
	}

	protected override void onUpdate()
	{
		base.onUpdate();

		switch (state)
		{
		case LocalState.Initialize:
		{
			Resources.UnloadUnusedAssets();

			state = LocalState.None;
		}
		break;

		case LocalState.WaitForUserSelect:
			// 料理おばちゃんが喋ってない間だけ走る
			if (this.omiseMain.IsObachanSpeaking == false)
			{
                SceneHelper.MouseProcess(this);
				// Two mouse passes: the default one, then one that dispatches the OmiseItemClicked
				// message.
				SceneHelper.MouseProcess(this, "OmiseItemClicked");

                if (LocalSceneBase.CheckBackKeyDownOnce())
                {
                    this.LoadToTitle();
                }
			}
			break;
		}

		// Refreshed every frame whatever the state, so the display follows any change to the
		// stored virtue.
		this.tekuBGComponent.Teku = (int)ud.GetTeku();
	}
}
