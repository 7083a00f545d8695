/*
 * Runs the map screen as a per-frame state machine: onUpdate acts on `state`, while callbacks from
 * dialogs, the slider and the menu buttons mostly set the next state instead of acting on their
 * own. The selected mogumon's hunting mode decides the branch. Mode 0 lets the player pick a
 * destination, 1 shows it walking, and 2 leads to the return dialog and the collected-items
 * dialog. Setting `state` to None parks the machine while a dialog or transition runs, and the
 * closing callback restores a state. After the switch, every frame refreshes the status window,
 * pager, item icons, reachable places and message from user data, and writes the selection back.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;
using Local;
using Debug = System.Diagnostics.Debug;
using Random = UnityEngine.Random;

public class MapScene: LocalSceneBase
{
    /// <summary>
    /// Current step of the onUpdate state machine; callbacks set it, and onUpdate acts on it on the
    /// next frame.
    /// </summary>
    LocalState state;

    UserData ud;
    ApplicationData ad;

    TekuBGComponent tekuBGComponent;

    StatusWindowComponent statusWindow;
    SimpleTextureAPlane mogumonName, mogumonIcon;
    AppUIPlane mogumonStatus;
	
	GameMapMainBGComponent				mainBG;
    GameMapMogumonInfoComponent         infoBGMenu;
    GameMapMogumonStatusInfoComponent   infoBGMogumon;
	GameMapMogumonPagerComponent		pager;
    LoopSlider                          mogumonSlider;
    AppUIPlane                          itemTime, itemOtoku;
	
	AppAudioMasterComponent						am;
    TextMesh message;
    RendererSwitcher allRenderer;
    GameObject goMapInfoDialog;
    MapInfoDialogComponent mapinfo;
	
    GameObject goHuntingWindow;
    HuntingComponent huntingComponent;
	
	GameObject		goHuntingResult;
	HuntingCollectDialogComponent		huntingCollectDialogComponent;
	
	/// <summary>
	/// Fullness needed for the place whose info dialog is open; set in OnPlaceClicked and checked
	/// every frame while in MapInfoDialog.
	/// </summary>
	int requiredManpuku;	
	
	/// <summary>
	/// True from the start of a slide until OnEndSliding, so a second pager click during the
	/// animation is ignored.
	/// </summary>
	bool isSliding;
	int selectedMogumon;
	
	/// <summary>
	/// Paired with currentMogumonImagePath so onUpdate reloads the texture only when the path
	/// changes between frames.
	/// </summary>
	string prevMogumonImagePath;
	string currentMogumonImagePath;
	
	/// <summary>
	/// Holds whichever CommonDialogA is open (dispatch-cancel or return notice) so later callbacks
	/// can destroy it.
	/// </summary>
	GameObject commonDialog;
	
	/// <summary>
	/// None has no case in onUpdate, so nothing state-specific runs while parked; the shared
	/// refresh after the switch still runs every frame.
	/// </summary>
	private enum LocalState {
		None,
        Initial,
        SelectingDestination, 
        MapInfoDialog,
        MapInfoDialogTimeOver,
        BeginWalkingMogumon,
        WalkingMogumon,
        OnReturnFromHunting,
        OnBeginHuntingResultWindow,
        OnHuntingResultWindow,
        OnSellingDialog,
    }

	/// <summary>
	/// selectedMogumon is a zero-based index; with 3 mogumons the last index is 2, so the click is
	/// ignored there.
	/// </summary>
	void onNextButtonClicked() {
		int mogumons = ud.GetMogumons(); 
		if (selectedMogumon >= mogumons - 1) { return; }
		
		mogumonSlider.Direction = LoopSlider.LoopDirection.RightToLeft;
        slideMogumon(1);
	}
    void onPrevButtonClicked() {
		if (selectedMogumon <= 0) { return; }
		
		mogumonSlider.Direction = LoopSlider.LoopDirection.LeftToRight;
        slideMogumon(-1);
    }
	
	/// <summary>
	/// The index changes only inside OnFadeOut, so the old mogumon stays on screen until it has
	/// faded, and the new state is chosen by the new mogumon's hunting mode.
	/// </summary>
	void slideMogumon(int step) {
		if (isSliding) {
			return;
		}
		
		am.PlayButtonClick();
		
		isSliding = true;
		// Parking the state stops input and walking updates for the old mogumon during the slide.
		state = LocalState.None;
		
		mogumonSlider.OnFadeOut = () => {
			selectedMogumon += step;
			// Clamps the index into 0..count-1 in case the count changed or the step overshoots.
			if (selectedMogumon < 0) {
				selectedMogumon = 0;
			}
			else if (selectedMogumon >= ud.GetMogumons()) {
				selectedMogumon = ud.GetMogumons() - 1;
			}
            switch (ud.GetMogumonHuntingMode(selectedMogumon)) {
            case 0:
                // Switching to an idle mogumon tears down the hunting window left by a walking
                // one, along with its common dialog.
                if (goHuntingWindow != null) {
                    goHuntingWindow.DestroySafety();
                    goHuntingWindow = null;
					commonDialog.DestroySafety();
					commonDialog = null;
                }
                state = LocalState.SelectingDestination;
                break;
            case 1:
            case 2:
                state = LocalState.BeginWalkingMogumon;
                break;
            }
		};
		mogumonSlider.OnEndSliding = () => {
			// Frees the previous mogumon's textures once the slide ends, then accepts new slides.
			Resources.UnloadUnusedAssets();
			isSliding = false;
		};
		mogumonSlider.StartSliding();
	}

    void OnMenuButtonClicked(GameMenuButtonsComponent.MenuButtonState buttonState) {
        switch (buttonState) {
          case GameMenuButtonsComponent.MenuButtonState.Shiiku:
            am.PlayButtonClick();
            // Shiiku and Omise fade out and load another scene; parking the state blocks map input
            // during the fade.
            state = LocalState.None;
            AppHelper.CallFadeOut (this, () => {
                Application.LoadLevel("Osewa");
            });
            break;
          case GameMenuButtonsComponent.MenuButtonState.Omise:
            am.PlayButtonClick();
            state = LocalState.None;
            AppHelper.CallFadeOut (this, () => {
                Application.LoadLevel("Omise");
            });
            break;
          case GameMenuButtonsComponent.MenuButtonState.Asobikata:
            am.PlayButtonClick();
            // The guide overlay saves the current state and restores it when the overlay is
            // closed, so a walking or selecting mogumon resumes where it was.
            var stateBeforeGuide = state;
            state = LocalState.None;
            // Pushes the teku background back in z while the overlay sits at z -500; the matching
            // -400 on close puts it back.
            tekuBGComponent.transform.Translate(0, 0, 400);
            AndroidAdMob.SetShowAds(false);
            Vector3 dlgPos = new Vector3(320, 0, -500);
            GameObject goGuide = MonoBehaviourHelper.InstantiateFromResource("Prefabs/Dialogs/GuideMenuObjects", dlgPos);
            goGuide.GetComponent<GuideMenuComponent>().OnModoruClicked = () => {
                allRenderer.TurnOn();
                goGuide.GetComponent<Slider>().OnSlidingFinished = () => {
                    AndroidAdMob.SetShowAds(true);
                    goGuide.DestroySafety();
                    LocalHelper.FindComponentInObject<GameMenuButtonsComponent>("MenuButtons").SetButtonState(GameMenuButtonsComponent.MenuButtonState.Map, 1);
                    Resources.UnloadUnusedAssets();
                    tekuBGComponent.transform.Translate(0, 0, -400);
                    state = stateBeforeGuide;
                };
                goGuide.GetComponent<Slider>().ReverseSliding();
            };
            // The first finished-slide handler runs once on slide-in: it hides every renderer and
            // replaces itself with a no-op. The back handler later installs the cleanup handler
            // before calling ReverseSliding.
            goGuide.GetComponent<Slider>().OnSlidingFinished = () => {
                goGuide.GetComponent<Slider>().OnSlidingFinished = () => {};
                allRenderer.TurnOff();
            };
            goGuide.GetComponent<Slider>().StartSliding();
            break;
          case GameMenuButtonsComponent.MenuButtonState.Zukan:
            am.PlayButtonClick();
            // Same open/close sequence as the guide, using the dictionary root prefab.
            var stateBeforeZukan = state;
            state = LocalState.None;
            tekuBGComponent.transform.Translate(0, 0, 400);
            AndroidAdMob.SetShowAds(false);
            Vector3 dlgRootPos = new Vector3(320, 0, -500);
            GameObject goDicRoot = MonoBehaviourHelper.InstantiateFromResource("Prefabs/Dialogs/DictionaryRoot", dlgRootPos);
            goDicRoot.GetComponent<DictionaryRootComponent>().OnModoruButton = () => {
                allRenderer.TurnOn();
                goDicRoot.GetComponent<Slider>().OnSlidingFinished = () => {
                    goDicRoot.DestroySafety();
                    AndroidAdMob.SetShowAds(true);
                    LocalHelper.FindComponentInObject<GameMenuButtonsComponent>("MenuButtons").SetButtonState(GameMenuButtonsComponent.MenuButtonState.Map, 1);
                    Resources.UnloadUnusedAssets();
                    tekuBGComponent.transform.Translate(0, 0, -400);
                    state = stateBeforeZukan;
                };
                goDicRoot.GetComponent<Slider>().ReverseSliding();
            };
            goDicRoot.GetComponent<Slider>().OnSlidingFinished = () => {
                goDicRoot.GetComponent<Slider>().OnSlidingFinished = () => {};
                allRenderer.TurnOff();
            };
            goDicRoot.GetComponent<Slider>().StartSliding();
            break;
        }
    }

	/// <summary>
	/// Caches scene objects by name. pager and infoBGMogumon are both taken from "BGInfoMogumon".
	/// Starting in Initial makes the first update route by the saved mogumon's hunting mode.
	/// </summary>
	protected override void onAwake() {
		base.onAwake();
		ud = AppHelper.GetUserData();
		ad = AppHelper.GetApplicationData();
		am = AppAudioMasterComponent.TryLoad();

		tekuBGComponent = LocalHelper.FindComponentInObject<TekuBGComponent>("TekuBG");
		statusWindow = LocalHelper.FindComponentInObject<StatusWindowComponent>("StatusWindow");
		mogumonName = LocalHelper.FindComponentInObject<SimpleTextureAPlane>("MogumonName");
		mogumonIcon = LocalHelper.FindComponentInObject<SimpleTextureAPlane>("MogumonIcon");
		mogumonStatus = LocalHelper.FindComponentInObject<AppUIPlane>("MogumonStatus");
		mainBG = LocalHelper.FindComponentInObject<GameMapMainBGComponent>("MapMainBG");
		infoBGMenu = LocalHelper.FindComponentInObject<GameMapMogumonInfoComponent>("BGInfoMenu");
		infoBGMogumon = LocalHelper.FindComponentInObject<GameMapMogumonStatusInfoComponent>("BGInfoMogumon");
		pager = LocalHelper.FindComponentInObject<GameMapMogumonPagerComponent>("BGInfoMogumon");
		mogumonSlider = LocalHelper.FindComponentInObject<LoopSlider>("TheMogumon");
		itemTime = LocalHelper.FindComponentInObject<AppUIPlane>("ItemTime");
		itemOtoku = LocalHelper.FindComponentInObject<AppUIPlane>("ItemOtoku");
		message = LocalHelper.FindComponentInObject<TextMesh>("Message");
		allRenderer = new RendererSwitcher();

		pager.OnNextButtonClicked = onNextButtonClicked;
		pager.OnPrevButtonClicked = onPrevButtonClicked;

		selectedMogumon = ud.GetSelectedMogumon();
		state = LocalState.Initial;
	}

	/// <summary>
	/// 場所が押された（場所ごとの MouseEventListener が "PlaceClicked" で place を渡す）
	/// </summary>
	void OnPlaceClicked(int place) {
		// Reads the map entry for the clicked index and keeps its required fullness for the
		// per-frame check in MapInfoDialog.
		MapPlaceDataEntry entry = ad.MapData.Entries[place];
		am.PlayButtonClick();
		requiredManpuku = entry.requiredManpuku;

		goMapInfoDialog = MonoBehaviourHelper.InstantiateFromResource("Prefabs/Dialogs/MapInfoDialog");
		mapinfo = goMapInfoDialog.GetComponent<MapInfoDialogComponent>();
		// The dialog is given the place and the mogumon's item-effect bits; the info panels slide
		// down while it is shown.
		mapinfo.SetTargetDestination(place, ud.GetMogumonItemEffect(selectedMogumon));
		infoBGMenu.StartMovingDown();
		infoBGMogumon.StartMovingDown();

		// At the start of closing, the state is parked so no input reaches the dialog while it
		// animates out.
		mapinfo.DialogStartClosing = () => {
			state = LocalState.None;
			infoBGMenu.StartMovingUp();
			infoBGMogumon.StartMovingUp();
		};
		mapinfo.OnDialogClosed = () => {
			// Only the Iku result commits the hunt: the mode and items are stored, and walking
			// begins. Any other result goes back to destination selection.
			if (mapinfo.DialogResult == MapInfoDialogComponent.MapInfoDialogResult.Iku) {
				ud.SetMogumonHuntingMode(selectedMogumon, place, entry);
				ud.SetMogumonHuntingItems(selectedMogumon, ad.GetMogumonData(ud.GetMogumonIndex(selectedMogumon)), entry.mapItems);
				state = LocalState.BeginWalkingMogumon;
			}
			else {
				state = LocalState.SelectingDestination;
			}
			goMapInfoDialog.DestroySafety();
			goMapInfoDialog = null;
			mapinfo = null;
			commonDialog.DestroySafety();
			commonDialog = null;
			Resources.UnloadUnusedAssets();
		};
		// The state is set only after every callback is wired, so the next frame already routes
		// clicks to the dialog.
		state = LocalState.MapInfoDialog;
	}

	/// <summary>
	/// Marks Map as the active menu button and fades the scene in.
	/// </summary>
	protected override void onStart() {
        base.onStart();
        LocalHelper.FindComponentInObject<GameMenuButtonsComponent>("MenuButtons")
                   .SetButtonState(GameMenuButtonsComponent.MenuButtonState.Map, 1);
        AppHelper.CallFadeIn(this);
	}
	
	protected override void onUpdate() {
		base.onUpdate();
		switch (state) {
          case LocalState.Initial:
            // Hunting mode 0 means idle; 1 and 2 both go through the walking view, where mode 2 is
            // then detected. Any other value leaves the state at Initial.
            switch (ud.GetMogumonHuntingMode(selectedMogumon)) {
              case 0:
                state = LocalState.SelectingDestination;
                break;
              case 1:
              case 2:
                state = LocalState.BeginWalkingMogumon;
                break;
            }
            break;
          case LocalState.SelectingDestination:
            // Plain mouse handling first, then clicks that send "PlaceClicked", which reach
            // OnPlaceClicked.
            SceneHelper.MouseProcess (this);
            SceneHelper.MouseProcess (this, "PlaceClicked");
			if (CheckBackKeyDownOnce()) {
				LoadToTitle();	
			}
            break;
          case LocalState.MapInfoDialog:
            // If fullness drops below the place's requirement while the dialog is open (for
            // example 30 required, 25 left), the dispatch is cancelled through the TimeOver step.
            if (requiredManpuku > ud.GetMogumonManpuku(selectedMogumon)) {
                state = LocalState.MapInfoDialogTimeOver;
            }
            else {
                SceneHelper.MouseProcess(this, "MapInfoDialogClicked");
				if (CheckBackKeyDownOnce()) {
					mapinfo.CancelDialog();	
				}
                break;
            }
            break;
          // Opens the cancel notice once and parks the state. Closing the notice closes the map
          // info dialog, whose callbacks then choose the next state.
          case LocalState.MapInfoDialogTimeOver: {
            commonDialog = MonoBehaviourHelper.InstantiateFromResource("Prefabs/Dialogs/CommonDialogA");
            CommonDialogAComponent dlgComp = commonDialog.GetComponent<CommonDialogAComponent>();
            dlgComp.DialogMessage = ad.GetString("sceneMode00a.dispatchCanceled").ReplaceSpecialChar();
            dlgComp.Closed = sender => {
                mapinfo.Close();
            };
            state = LocalState.None;
            break;
            }
          case LocalState.BeginWalkingMogumon: {
            // Reuses an existing hunting window. Its first values are applied through
            // AddOnLateUpdateOnceProc, deferred to the late-update pass, not set here directly.
            if (goHuntingWindow == null) {
                goHuntingWindow = MonoBehaviourHelper.InstantiateFromResource("Prefabs/SpriteStudio/Map/HuntingWindow");
                huntingComponent = goHuntingWindow.GetComponent<HuntingComponent>();
            }
            AddOnLateUpdateOnceProc(() => {
                huntingComponent.HuntingTimeRemain = ud.GetMogumonHuntinghRemainTime(selectedMogumon);
                huntingComponent.SetWalkingMogumon(ad.GetMogumonData(ud.GetMogumonIndex(selectedMogumon)).Image, 
                                                   ud.GetMogumonStatus(selectedMogumon));
            });
            state = LocalState.WalkingMogumon;
            break;
          }
          case LocalState.WalkingMogumon: {
            // Refreshes remaining time and image every frame. Mode 2 switches to the return dialog
            // on the next frame, but input is still handled this frame.
            huntingComponent.HuntingTimeRemain = ud.GetMogumonHuntinghRemainTime(selectedMogumon);
            huntingComponent.SetWalkingMogumon(ad.GetMogumonData(ud.GetMogumonIndex(selectedMogumon)).Image, 
                                               ud.GetMogumonStatus(selectedMogumon));
            var mode = ud.GetMogumonHuntingMode(selectedMogumon);
            if (mode == 2) {
                state = LocalState.OnReturnFromHunting;
            }
            SceneHelper.MouseProcess(this);
			SceneHelper.MouseProcess(this, "WalkingMogumonClicked");
			if (CheckBackKeyDownOnce()) {
				LoadToTitle();	
			}
            break;
            }
          case LocalState.OnReturnFromHunting: {
            // Shows the returned notice once; closing it opens the results dialog.
            commonDialog = MonoBehaviourHelper.InstantiateFromResource("Prefabs/Dialogs/CommonDialogA");
            CommonDialogAComponent dlgComp = commonDialog.GetComponent<CommonDialogAComponent>();
            dlgComp.DialogMessage = ad.GetString("sceneMode01a.returned").ReplaceSpecialChar();
            dlgComp.Closed = sender => {
                state = LocalState.OnBeginHuntingResultWindow;
            };
            state = LocalState.None;
            break;
            }
          case LocalState.OnBeginHuntingResultWindow:
            goHuntingResult = MonoBehaviourHelper.InstantiateFromResource("Prefabs/Dialogs/HuntingCollectDialog");
            huntingCollectDialogComponent = goHuntingResult.GetComponent<HuntingCollectDialogComponent>();
            huntingCollectDialogComponent.SetItemList(ud.GetMogumonCollectItems(selectedMogumon));
			
            AddOnLateUpdateOnceProc(() => {
                // The results dialog starts transparent, set in late update, and fades in.
                huntingCollectDialogComponent.AlphaValue = 0.0f;
			});			
            // Once fully faded in, it covers the map, so the hunting window and notice are
            // destroyed then.
            huntingCollectDialogComponent.OnFadingInFinished = () => {
				goHuntingWindow.DestroySafety();
                goHuntingWindow = null;
				commonDialog.DestroySafety();
				commonDialog = null;
				Resources.UnloadUnusedAssets();
                state = LocalState.OnHuntingResultWindow;
            };
            huntingCollectDialogComponent.OnOKButtonClicked = () => {
                // OK records the finished hunt with the dialog's total teku and chosen items.
                // Close then destroys the dialog in late update and returns to Initial, which
                // re-routes by the new hunting mode.
                ud.SetHuntingFinished(selectedMogumon, 
									  huntingCollectDialogComponent.TotalTeku,
									  huntingCollectDialogComponent.GotItems());
            };
            huntingCollectDialogComponent.OnDialogClosed = () => {
                AddOnLateUpdateOnceProc(() => {
                    goHuntingResult.DestroySafety();
                    goHuntingResult = null;
                    huntingCollectDialogComponent = null;
                    Resources.UnloadUnusedAssets();
                });
                state = LocalState.Initial;
            };
            state = LocalState.None;
            break;
          case LocalState.OnHuntingResultWindow:
            break;
		}
        // Everything from here runs every frame in every state, including None.
        ud.UpdateAllMogumon();

		// Prev shows when index > 0; next hides on the last index (3 mogumons, index 2 → next
		// hidden).
		pager.SetPagerButtonsVisible(selectedMogumon > 0, selectedMogumon + 1 != ud.GetMogumons());		
        tekuBGComponent.Teku = (int)ud.GetTeku();
		
		// Both paths start null, so the first frame always loads; after that, a load happens only
		// on a mogumon or status change.
		prevMogumonImagePath = currentMogumonImagePath;
		currentMogumonImagePath = 
			ProgramData.CreateCharaResourcePath (ad.GetMogumonData(ud.GetMogumonIndex(selectedMogumon)).Image, 
	                                             ud.GetMogumonStatus(selectedMogumon));
		if (prevMogumonImagePath != currentMogumonImagePath) {
			Texture2D tex = LocalResourceManager.Load(currentMogumonImagePath) as Texture2D;
			
		    mogumonName.CurrentTexture = tex;
        	mogumonIcon.CurrentTexture = tex;
		}
		
		// Status 0 selects the MrOGoHide part, any other status the Ms part.
		mogumonStatus.Parts = 
			(ud.GetMogumonStatus(selectedMogumon) == 0 ?
			 AppUIPlane.AppUIName.MrOGoHide :
			 AppUIPlane.AppUIName.MsOGoHide);
		
		//
		// UI components
		//
		
		statusWindow.KenkouCurrent = ud.GetMogumonKenkou(selectedMogumon);
		statusWindow.KenkouMax = 100;
		statusWindow.ManpukuCurrent = ud.GetMogumonManpuku(selectedMogumon);
		statusWindow.ManpukuMax = ud.GetMogumonManpukuMax(selectedMogumon);
		
		// Bits are checked in rising order and a later match overwrites an earlier one. For
		// example, effect 3 shows IconClockx4 and effect 12 shows Iconx4.
		int itemEffect = ud.GetMogumonItemEffect(selectedMogumon);
		itemTime.Parts = AppUIPlane.AppUIName.None;
		itemOtoku.Parts = AppUIPlane.AppUIName.None;
		if ((itemEffect & 1) != 0) {
			itemTime.Parts = AppUIPlane.AppUIName.IconClockx2;
		}
		if ((itemEffect & 2) != 0) {
			itemTime.Parts = AppUIPlane.AppUIName.IconClockx4;
		}
		if ((itemEffect & 4) != 0) {
			itemOtoku.Parts = AppUIPlane.AppUIName.Iconx2;
		}
		if ((itemEffect & 8) != 0) {
			itemOtoku.Parts = AppUIPlane.AppUIName.Iconx4;
		}

        // Reachable places depend on the mogumon's grow level and current fullness.
        mainBG.SetReachableVisible(ad.GetMogumonData(ud.GetMogumonIndex(selectedMogumon)).GrowLevel,
                                   ud.GetMogumonManpuku(selectedMogumon),
                                   ad.MapData);
		
		// Writes the selection back each frame, so the saved index always matches the one shown.
		ud.SetSelectedMogumon(selectedMogumon);

        string messageid = string.Empty;
        if (!ud.AreMogumonsEmpty()) {
            messageid = "sceneMode00a.moguIdle";
        }
        else {
            messageid = "sceneMode00a.moguBusy";
        }
        message.text = ad.GetString(messageid).ReplaceSpecialChar();
	}
	
	/// <summary>
	/// Saves the state and the teku background position, pushes the background 500 units back in z
	/// for the sell dialog, and restores both on close. OnSellingDialog has no case in onUpdate, so
	/// the switch does nothing until then.
	/// </summary>
	void OnSellButtonClecked(object[] arg) {
		am.PlayYobirin();
		var prev = state;
		var org = tekuBGComponent.transform.localPosition;
		var p = org;
		p.z += 500; 
		tekuBGComponent.transform.localPosition = p;
		GameObject goSellDialog = MonoBehaviourHelper.InstantiateFromResource("Prefabs/Dialogs/SellSelectMainBG");
		var sellDialog = goSellDialog.GetComponent<SellSelectMainComponent>();
		sellDialog.DialogClosed = () => {
			goSellDialog.DestroySafety();
			Resources.UnloadUnusedAssets();
			tekuBGComponent.transform.localPosition = org;
			state = prev;
		};
		sellDialog.StartDialog();
		state = LocalState.OnSellingDialog;
	}
}
