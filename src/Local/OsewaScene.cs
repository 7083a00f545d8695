/*
 * Runs the care screen for the selected mogumon as a per-frame state machine. UI events, sprite
 * AnimationFinished handlers, dialog Closed handlers and timers mostly just set `state`, and
 * `onUpdate` acts on it. The screen covers gauge animation, hatching an egg, the first-time tree
 * map and detail, the too-many-mogumons check, taking food from the fridge, evolution, laying
 * eggs, and the kamau/nigasu dialogs. `onAwake` caches scene components and sets `Initialize`;
 * `onStart` picks the board texture and fades in. After the switch, every frame pushes the
 * selected mogumon's gauges, item icons, textures and paging buttons to the UI and saves
 * `selectedMogumon` back to the user data.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
using Local;

// おせわシーン

public class OsewaScene : LocalSceneBase  
{
    /// <summary>
    /// Most flows use a Begin/middle/End triple: `onUpdate` handles the Begin state once and moves
    /// to the middle state, a callback later sets the End state, and `onUpdate` cleans up. States
    /// with no case in `onUpdate` (None, IdleForWait and the middle states) let frames pass
    /// untouched until a callback or timer changes `state`.
    /// </summary>
    private enum OsewaSceneState {
        None,
        /// <summary>
        /// Used while a timer, slide or overlay is running so that `Gaming` stops processing input
        /// and a Begin case is not entered a second time.
        /// </summary>
        IdleForWait,

        Initialize,
        GaugeAnime,
        
        BeginEggBreaking,
        BreakingEgg,
        EndEggBreaking,
        BirthMogumon,
        
        BeginEffect,
        Effect,
        EndEffect,
        
        WaitForTreeMap,
        DisplayTreeMap,
        
        WaitForMogumonDetail,
        CallMogumonDetail,
        WaitForMogumonDetailEnd,
        
        CheckMogumonOverload,
        
        BeginToridasu,
        Toridasu,
        EndToridasu,
        
        WaitForToridasuDialog,
        
        BeginShimau,
        Shimau,
        EndShimau,
        
        BeginEating,
        Eating,
        EndEating,
        
        Gaming,
        
        BeginModalDialog,
        InModalDialog,
        EndModalDialog,
        
        BeginDetailDialog,
        DetailDialog,
        EndDetailDialog,
        
        BeginKamauDialog,
        KamauDialog,
        EndKamauDialog,
        
        BeginNigasuDialog,
        NigasuDialog,
        EndNigasuDialog,
        
        BeginNigasuEvent,
        EndNigasuEvent,
        
        BeginNigashitaMessageDialog,
        NigashitaMessageDialog,
        EndNigashitaMessageDialog,
        
        BeginEvolution,
        Evolution,
        EndEvolution,

        EndReizouko,

        BeginLayingEggs,
        LayingEggs,
        EndLayingEggs,
        
        BeginMogumonOverload,
        MogumonOverload,
        EndMogumonOverload,

        BeginItemResultDialog,

        OnReturnFromHunting,
        OnBeginHuntingResultWindow
    }

    /// <summary>
    /// Written both by event callbacks and by `onUpdate`. A callback's assignment takes effect on
    /// the next `onUpdate` pass.
    /// </summary>
    private OsewaSceneState state;
    private ApplicationData ad;
    private UserData ud;
    /// <summary>
    /// Index into the user's owned mogumons, kept within 0..GetMogumons()-1 by the paging clamp and
    /// the post-release clamp. It is written back with `SetSelectedMogumon` at the end of every
    /// update.
    /// </summary>
    private int selectedMogumon;
    private GameObject DialogButtons;
    private SsSprite mogumonSprite;
    private SsSprite mogumonEating;
    private SsSprite mogumonLayingEggs;
    private SsSprite mogumonRelease;
    private SimpleTextureAPlane GaishutsuBoard;
    private StatusWindowComponent statusWindowComponent;
    private MogumonParameterWindowComponent mogumonParameterWindowComponent;
    private TekuBGComponent tekuBGComponent;
    private PagingMogumonButtonComponent pagingComponent;
    private AppUIPlane itemTime;
    private AppUIPlane itemOtoku;
    private SsSprite evolutionEffect;
    /// <summary>
    /// Set in `EndEating` when evolution is judged, and read in `EndEvolution` to apply the change
    /// and mark it discovered.
    /// </summary>
    private Mogumon toEvolve;
    /// <summary>
    /// Filled by `reizoukoClosed` when the chosen food cannot be given. `BeginModalDialog` shows
    /// it.
    /// </summary>
    private string invalidDialogMessage;
    private AppAudioMasterComponent am;
    /// <summary>
    /// Turned off once a full-screen overlay has finished sliding in, and back on when the overlay
    /// starts to leave.
    /// </summary>
    private RendererSwitcher allRenderer;
    /// <summary>
    /// Fridge root instance. Destroyed and nulled when the fridge flow ends, either in
    /// `EndReizouko` or on a non-Toridasu close.
    /// </summary>
    private UnityEngine.Object objInsReizouko;
    private GameObject goFood;
    private GameObject goFoodReturn;
    private GameObject goFoodErase;
    private GameObject goEgg;
    private GameObject goBorn;
    private SsSprite foodSprite;
    private SsSprite foodReturnSprite;
    private SsSprite foodEraseSprite;
    private SsSprite eggSprite;
    private BornEffectComponent becEffect;
    /// <summary>
    /// Compared with `prevMogumonImagePath` each frame so the four mogumon sprites reload their
    /// texture only when species or status changes.
    /// </summary>
    private string currentMogumonImagePath;
    private string prevMogumonImagePath;
    /// <summary>
    /// Zero-based fridge slot. `GameFood` lookup and the food resource path both use index + 1.
    /// </summary>
    private int selectedFoodIndex;
    private GameObject treemap;
    private GameObject mogumonDetail;
    private GameObject commonDialog;
    private UnityEngine.Object pf;
    private GameObject goh;
    private GameObject effect;
    private GameObject goChengeEffect;
    /// <summary>
    /// Set by the evolution judgement in `EndEating` and consumed by `EndReizouko`. Evolution is
    /// checked first, so the two flows never start together.
    /// </summary>
    private bool layingEggsFlag;
    private bool evolutionFlag;
    /// <summary>
    /// Either `shinka` or `toku`, chosen with `toEvolve`. `BeginEvolution` invokes it to play the
    /// matching sound.
    /// </summary>
    private Action evolutionSoundPlayer;

    /// <summary>
    /// Map and Omise set `state` to None so nothing else runs during the fade, then load the other
    /// level. Asobikata and Zukan open a sliding overlay over this scene and restore the previous
    /// state when it is closed.
    /// </summary>
    private void OnMenuButtonClicked(GameMenuButtonsComponent.MenuButtonState buttonState)
    {
        Vector3 v;
        switch (buttonState) {
        case GameMenuButtonsComponent.MenuButtonState.Map:
            am.PlayButtonClick();
            state = OsewaSceneState.None;
            AppHelper.CallFadeOut(this, () => {
                Application.LoadLevel("Map");
            });
            break;
        case GameMenuButtonsComponent.MenuButtonState.Omise:
            am.PlayButtonClick();
            state = OsewaSceneState.None;
            AppHelper.CallFadeOut(this, () => {
                Application.LoadLevel("Omise");
            });
            break;
        case GameMenuButtonsComponent.MenuButtonState.Asobikata:
            am.PlayButtonClick();
            // The current state is captured so that closing the guide resumes exactly where the
            // scene was, even mid-flow.
            var stateBeforeGuide = state;
            state = OsewaSceneState.IdleForWait;
            AndroidAdMob.SetShowAds(false);
            
            v = new Vector3(320f, 0f, -500f);
            var goGuide = MonoBehaviourHelper.InstantiateFromResource("Prefabs/Dialogs/GuideMenuObjects", v);
            // The back button first turns the renderers back on, then swaps the slide-finished
            // handler to the cleanup before reversing. The reverse slide therefore ends by
            // destroying the overlay, reshowing ads, reselecting the Shiiku menu button and
            // restoring the state.
            goGuide.GetComponent<GuideMenuComponent>().OnModoruClicked = () => {
                this.allRenderer.TurnOn();
                goGuide.GetComponent<Slider>().OnSlidingFinished = () => {
                    AndroidAdMob.SetShowAds(true);
                    MonoBehaviourHelper.DestroySafety(goGuide);
                    LocalHelper.FindComponentInObject <GameMenuButtonsComponent>(
                        "MenuButtons").SetButtonState(GameMenuButtonsComponent.MenuButtonState.Shiiku, 1);
                    Resources.UnloadUnusedAssets();
                    this.state = stateBeforeGuide;
                };
                goGuide.GetComponent<Slider>().ReverseSliding();
            };
            // The first slide-finished handler replaces itself with a no-op before hiding the
            // scene's renderers, so this runs once: when the slide-in ends.
            goGuide.GetComponent<Slider>().OnSlidingFinished = () => {
                goGuide.GetComponent<Slider>().OnSlidingFinished = () => {
                };
                this.allRenderer.TurnOff();
            };
            goGuide.GetComponent<Slider>().StartSliding();
            break;
        // Same open and close sequence as the guide, using the dictionary prefab and its
        // `OnModoruButton` hook.
        case GameMenuButtonsComponent.MenuButtonState.Zukan:
            am.PlayButtonClick();
            var stateBeforeZukan = state;
            state = OsewaSceneState.IdleForWait;
            AndroidAdMob.SetShowAds(false);
            v = new Vector3(320f, 0f, -500f);
            var goDicRoot = MonoBehaviourHelper
                .InstantiateFromResource("Prefabs/Dialogs/DictionaryRoot", v);
            goDicRoot.GetComponent<DictionaryRootComponent>().OnModoruButton = () => {
                this.allRenderer.TurnOn();
                goDicRoot.GetComponent<Slider>().OnSlidingFinished = () => {
                    MonoBehaviourHelper.DestroySafety(goDicRoot);
                    AndroidAdMob.SetShowAds(true);
                    LocalHelper.FindComponentInObject<GameMenuButtonsComponent>(
                        "MenuButtons")
                        .SetButtonState(GameMenuButtonsComponent.MenuButtonState.Shiiku, 1);
                    Resources.UnloadUnusedAssets();
                    this.state = stateBeforeZukan;
                };
                goDicRoot.GetComponent<Slider>().ReverseSliding();
            };
            goDicRoot.GetComponent<Slider>().OnSlidingFinished = () => {
                goDicRoot.GetComponent<Slider>().OnSlidingFinished = () => {
                };
                this.allRenderer.TurnOff();
            };
            goDicRoot.GetComponent<Slider>().StartSliding();
            break;
        default:
            break;
        }
    }
    
    /// <summary>
    /// Next moves the index by +1 with a right-to-left slide. Previous mirrors it with -1 and
    /// left-to-right.
    /// </summary>
    private void OnNextPageClicked(object[] args)
    {
        var go = GameObject.Find("TheMogumon");
        var ls = go.GetComponent<LoopSlider>();
        ls.Direction = LoopSlider.LoopDirection.RightToLeft;
        this.StartSliding(ls, 1);
    }
    
    private void OnPrevPageClicked(object[] args)
    {
        var go = GameObject.Find("TheMogumon");
        var ls = go.GetComponent<LoopSlider>();
        ls.Direction = LoopSlider.LoopDirection.LeftToRight;
        this.StartSliding(ls, -1);
    }
    
    /// <summary>
    /// Input stays off (state None) for the whole slide, and the saved state is restored in
    /// `OnEndSliding`. The index changes in `OnFadeOut`, while the mogumon is faded, so the new one
    /// appears as the slide comes back. Example: with 3 mogumons at index 2, a +1 step gives 3,
    /// which is clamped to 2.
    /// </summary>
    private void StartSliding(LoopSlider ls, int step)
    {
        am.PlayButtonClick();
        var storeState = state;
        state = OsewaSceneState.None;
        ls.OnFadeOut = () => {
            this.selectedMogumon += step;
            if (selectedMogumon < 0) {
                selectedMogumon = 0;
            }
            else if (selectedMogumon >= ud.GetMogumons()) {
                selectedMogumon = ud.GetMogumons() - 1;
            }
            
            // Hunting mode 1 or 2 shows the away board in place of the sprite, matching the
            // per-frame check in the `Gaming` case.
            var huntingMode = ud.GetMogumonHuntingMode(selectedMogumon);
            if ( huntingMode == 1 || huntingMode == 2 ) {
                SpriteStudioHelper.Disable(mogumonSprite);
                GaishutsuBoard.SetRenderVisible(true);
            }
            else {
                GaishutsuBoard.SetRenderVisible(false);
                SpriteStudioHelper.Enable(mogumonSprite);
            }
        };
        ls.OnEndSliding = () => {
            Resources.UnloadUnusedAssets();
            state = storeState;
        };
        ls.StartSliding();
    }
    
    /// <summary>
    /// A tap on the mogumon opens the detail dialog only from `Gaming`. During the overload state
    /// the tap opens the release dialog directly, so the player must pick one to let go. Taps in
    /// every other state are ignored.
    /// </summary>
    private void mogumonClicked(OsewaMogumonListener sender)
    {
        switch(state)
        {
        case OsewaSceneState.Gaming:
            state = OsewaSceneState.BeginDetailDialog;
            break;
        case OsewaSceneState.BeginMogumonOverload:
            state = OsewaSceneState.BeginNigasuDialog;
            break;
        }
    }
    
    /// <summary>
    /// The wrapper set in `onAwake` has already switched to IdleForWait. After a 0.2 s pause this
    /// starts the eating sequence; `dialogAgenai` starts the put-back sequence the same way.
    /// </summary>
    private void dialogAgechau(ReizoukoDialogButton sender)
    {
        am.PlayButtonClick();
        this.Wait(.2f, () => {
            state = OsewaSceneState.BeginEating;
        });
    }
    
    private void dialogAgenai(ReizoukoDialogButton sender)
    {
        am.PlayButtonClick();
        this.Wait(.2f, () => {
            state = OsewaSceneState.BeginShimau;
        });
    }
    
    /// <summary>
    /// Opens the fridge only from `Gaming`. The instance is renamed so `FindComponentInObject` can
    /// locate "ReizoukoRoot" later. Each fade handler clears itself before acting so it fires only
    /// once. The fridge is read-only whenever the mogumon's hunting mode is non-zero. State None
    /// blocks scene input until `reizoukoClosed` runs.
    /// </summary>
    private void reizoukoClicked(object sender)
    {
        if (state != OsewaSceneState.Gaming) {
            return;
        }
        objInsReizouko = UnityEngine.Object.Instantiate(LocalResourceManager.Load("Prefabs/ReizoukoRoot"));
        objInsReizouko.name = "ReizoukoRoot";
        
        var rrc = LocalHelper.FindComponentInObject<ReizoukoRootComponent>("ReizoukoRoot");
        rrc.FadeInFinished = () => {
            rrc.FadeInFinished = () => {};
            
            this.allRenderer.TurnOff();
          };
        rrc.FadeOutBegin = () => {
            rrc.FadeOutBegin = () => {};
            
            this.allRenderer.TurnOn();
          };
        rrc.IsReadOnly           = (ud.GetMogumonHuntingMode(selectedMogumon) != 0);
        rrc.ReizoukoClosed       = reizoukoClosed;
        state                    = OsewaSceneState.None;
    }

    /// <summary>
    /// Runs when the fridge closes, and again after an invalid-choice dialog reopens it. On
    /// Toridasu it validates the food against the mogumon's status. A failed check sets a message
    /// and goes to `BeginModalDialog` with the fridge still open. Otherwise it prepares the food
    /// effects. Any other result tears the fridge down and returns to `Gaming`.
    /// </summary>
    private void reizoukoClosed(ReizoukoRootComponent sender)
    {
        this.invalidDialogMessage = String.Empty;
        var rrc = LocalHelper.FindComponentInObject<ReizoukoRootComponent>("ReizoukoRoot");
        
        rrc.ResetButtons();
        rrc.IsParameterEmpty = true;
        
        if (rrc.DialogResult == ReizoukoRootComponent.ReizoukoResult.Toridasu) {
            // Indices below 70 are blocked when the mogumon is full. Indices 70–77 skip the
            // fullness check but each has its own status test below. Example: 75 is rejected only
            // at the 4x time effect, while 74 is rejected at either 2x or 4x.
            selectedFoodIndex = sender.SelectedFoodIndex;
            
            /*** 満腹チェック ***/
            if (ud.IsMogumonManpuku(selectedMogumon) && selectedFoodIndex < 70) {
                this.invalidDialogMessage = this.ad.GetString("sceneMode01a.moguFeelFull").ReplaceSpecialChar();
                this.state = OsewaSceneState.BeginModalDialog;
                return;
            }

            switch (selectedFoodIndex) {
            case 70: case 71: /*** 健康ジュースチェック ***/
                if (ud.IsMogumonKenkokuEmpty(selectedMogumon)) {
                    this.invalidDialogMessage = this.ad.GetString("sceneMode01a.drinkInvalid").ReplaceSpecialChar();
                    this.state = OsewaSceneState.BeginModalDialog;
                    return;
                }
                break;
            case 72: case 73: /*** 健康エナジーチェック ***/
                if (ud.IsMogumonKenkokuFull(selectedMogumon)) {
                    this.invalidDialogMessage = this.ad.GetString("sceneMode01a.drinkInvalid").ReplaceSpecialChar();
                    this.state = OsewaSceneState.BeginModalDialog;
                    return;
                }
                break;
            case 74: /*** テクエナジーチェック ***/
                if (ud.IsMogumonEffectTime2x(selectedMogumon) ||
                    ud.IsMogumonEffectTime4x(selectedMogumon))
                {
                    this.invalidDialogMessage = this.ad.GetString("sceneMode01a.drinkInvalid").ReplaceSpecialChar();
                    this.state = OsewaSceneState.BeginModalDialog;
                    return;
                }
                break;
            case 75: /*** テクエナジーチェック ***/
                if (ud.IsMogumonEffectTime4x(selectedMogumon)) {
                    this.invalidDialogMessage = this.ad.GetString("sceneMode01a.drinkInvalid").ReplaceSpecialChar();
                    this.state = OsewaSceneState.BeginModalDialog;
                    return;
                }
                break;
            case 76: /*** お得エナジーチェック ***/
                if (ud.IsMogumonEffectItem2x(selectedMogumon) ||
                    ud.IsMogumonEffectItem4x(selectedMogumon))
                {
                    this.invalidDialogMessage = this.ad.GetString("sceneMode01a.drinkInvalid").ReplaceSpecialChar();
                    this.state = OsewaSceneState.BeginModalDialog;
                    return;
                }
                break;
            case 77: /*** お得エナジーチェック ***/
                if (ud.IsMogumonEffectItem4x(selectedMogumon)) {
                    this.invalidDialogMessage = this.ad.GetString("sceneMode01a.drinkInvalid").ReplaceSpecialChar();
                    this.state = OsewaSceneState.BeginModalDialog;
                    return;
                }
                break;
            }

            // Three effect objects are made up front: taking out, putting back, and the food
            // vanishing while eaten. Each gets the food texture once its instance is ready and
            // stays disabled until its step runs.
            goFood = MonoBehaviourHelper.InstantiateFromResource("Prefabs/SpriteStudio/EffectFood");
            goFoodReturn = MonoBehaviourHelper.InstantiateFromResource("Prefabs/SpriteStudio/EffectFoodReturn");
            goFoodErase = MonoBehaviourHelper.InstantiateFromResource("Prefabs/SpriteStudio/EffectFoodErase");
            foodSprite = goFood.GetComponent<SsSprite>();
            foodReturnSprite = goFoodReturn.GetComponent<SsSprite>();
            foodEraseSprite = goFoodErase.GetComponent<SsSprite>();
            SpriteStudioHelper.ReserveInst(foodSprite, this, () => {
                SpriteStudioHelper.ApplyTextureFromResource(foodSprite, ProgramData.CreateFoodResourcePath(sender.SelectedFoodIndex + 1));
                SpriteStudioHelper.Disable(foodSprite);
            });
            SpriteStudioHelper.ReserveInst(foodReturnSprite, this, () => {
                SpriteStudioHelper.ApplyTextureFromResource(foodReturnSprite, ProgramData.CreateFoodResourcePath(sender.SelectedFoodIndex + 1));
                SpriteStudioHelper.Disable(foodReturnSprite);
            });
            SpriteStudioHelper.ReserveInst(foodEraseSprite, this, () => {
                SpriteStudioHelper.ApplyTextureFromResource(foodEraseSprite, ProgramData.CreateFoodResourcePath(sender.SelectedFoodIndex + 1));
                SpriteStudioHelper.Disable(foodEraseSprite);
            });
            
            // `BeginToridasu` waits for the take-out sprite to be ready before playing it.
            state = OsewaSceneState.BeginToridasu;
        }
        else {
            
            // Closes the fridge listener, flags the root as destroyed, then destroys the instance.
            // This matches the teardown in `EndReizouko`.
            LocalHelper.FindComponentInObject<OsewaReizoukoListener>("Reizouko").CloseReizouko();
            LocalHelper.FindComponentInObject<ReizoukoRootComponent>("ReizoukoRoot").IsDestroyed = true;
            MonoBehaviourHelper.DestroySafety(objInsReizouko);
            objInsReizouko = null;
            state = OsewaSceneState.Gaming;
        }
    }
    
    /// <summary>
    /// The away board uses the Japanese texture only when the system language is Japanese. It
    /// starts hidden; `Gaming` and paging decide its visibility from hunting mode.
    /// </summary>
    protected override void onStart()
    {
        base.onStart();
        
        if( Application.systemLanguage == SystemLanguage.Japanese ){
            GaishutsuBoard.SetTexture2DFromResources("Drawable/Osewa/osewabg");
        }else{
            GaishutsuBoard.SetTexture2DFromResources("Drawable/Osewa/osewabg_us");
        }

        LocalHelper.FindComponentInObject<GameMenuButtonsComponent>("MenuButtons").SetButtonState(GameMenuButtonsComponent.MenuButtonState.Shiiku, 1);
        GaishutsuBoard.SetRenderVisible(false);
        AppHelper.CallFadeIn(this);
    }
    
    /// <summary>
    /// `GaugeAnime` waits until all three animated UI parts have settled before deciding what
    /// happens next.
    /// </summary>
    private bool isGaugesMoving()
    {
        return this.statusWindowComponent.IsAnimating || this.tekuBGComponent.IsAnimating || this.mogumonParameterWindowComponent.IsAnimating;
    }
    
    /// <summary>
    /// Plays an opening-scene cutscene in replay mode for the given scene. Once it ends and the
    /// fade-in completes, the cutscene is destroyed, `onFinishEvent` runs and the saved state comes
    /// back. From `onUpdate` the saved state is `GaugeAnime`, so the event checks run again
    /// afterwards.
    /// </summary>
    private void startEvent(GamePlayingData.PlayingScene scene, Action onFinishEvent)
    {
        var prev = state;
        state = OsewaSceneState.IdleForWait;
        AndroidAdMob.SetShowAdsWithoutBG(true);
        
        AppHelper.CallFadeOutAndDestroy(this, () => {
            AppHelper.GetPlayingData().IsReplayMode = true;
            AppHelper.GetPlayingData().TargetPlayingScene = scene;
            var v = new Vector3(0f, 0f, -300f);
            var goScene = MonoBehaviourHelper.InstantiateFromResource("Prefabs/OpeningSceneRoot", v);
            goScene.GetComponent<OpeningScene>().StartScene();
            goScene.GetComponent<OpeningScene>().OnSceneFinished = () => {
                AppHelper.CallFadeIn(this, () => {
                    AndroidAdMob.SetShowAds(true);
                    MonoBehaviourHelper.DestroySafety(goScene);
                    Resources.UnloadUnusedAssets();
                    onFinishEvent();
                    state = prev;
                });
            };
        });
    }
    
    /// <summary>
    /// Called when the egg instance is ready. It shows the egg paused at its start so
    /// `BeginEggBreaking` can later play it once.
    /// </summary>
    private void EggActive()
    {
        SpriteStudioHelper.Enable(eggSprite);
        eggSprite.PlayCount = 1;
        eggSprite.Pause();
    }
    
    private void waitForTreeMap()
    {
        this.state = OsewaSceneState.WaitForTreeMap;
    }
    
    /// <summary>
    /// The tree map slides back out. `WaitForMogumonDetail` polls until that slide stops before
    /// opening the detail view.
    /// </summary>
    private void endTreeMap(UnityEngine.MonoBehaviour sender)
    {
        treemap.GetComponent<Slider>().ReverseSliding();
        state = OsewaSceneState.WaitForMogumonDetail;
    }
    
    /// <summary>
    /// Run once the tree map has slid in. It points the auto-focus and cursor at the selected
    /// mogumon's species index and turns on overlap mode.
    /// </summary>
    private void focusMogumon()
    {
        treemap.GetComponent<MogumonZukanScene>().SetAutoFocusMode(true, ud.GetMogumonIndex(selectedMogumon));
        
        treemap.GetComponent<MogumonZukanScene>().CursorTarget = ud.GetMogumonIndex(selectedMogumon);
        treemap.GetComponent<MogumonZukanScene>().SetOverlapMode(true);
    }
    
    /// <summary>
    /// Closing the detail view marks the opening event done. `GaugeAnime` then stops routing to the
    /// egg-breaking intro.
    /// </summary>
    private void endDetailDialog(UnityEngine.MonoBehaviour sender)
    {
        mogumonDetail.GetComponent<Slider>().ReverseSliding();
        ud.SetEventOpeningDone(true);
        state = OsewaSceneState.WaitForMogumonDetailEnd;
    }
    
    /// <summary>
    /// After the overload message, the scene enters the overload state, where only
    /// "MogumonOverload" mouse events are processed.
    /// </summary>
    private void closeOverloadDialog(CommonDialogAComponent sender)
    {
        MonoBehaviourHelper.DestroySafety(commonDialog);
        Resources.UnloadUnusedAssets();
        state = OsewaSceneState.BeginMogumonOverload;
    }
    
    private void endToridasu(SsSprite sprite)
    {
        state = OsewaSceneState.EndToridasu;
    }
    
    private void endShimau(SsSprite sprite)
    {
        state = OsewaSceneState.EndShimau;
    }
    
    /// <summary>
    /// The fridge stock is reduced by one and the food effect is applied before `EndEating`. The
    /// evolution judgement there therefore sees the fed values.
    /// </summary>
    private void endEating(SsSprite sprite)
    {
        ud.AddReizoukoItemAmount(selectedFoodIndex, -1);
        GameFood gf = ad.GetGameFood(selectedFoodIndex + 1);
        ud.MogumonEatsFood(selectedMogumon, gf);
        state = OsewaSceneState.EndEating;
    }
    
    private static void nullAction() {}
    
    /// <summary>
    /// `shinka` and `toku` are the two candidates for `evolutionSoundPlayer`, for normal and
    /// special evolution.
    /// </summary>
    private void shinka()
    {
        am.PlayEvolution();
    }
    
    private void toku()
    {
        am.PlaySpecialEvolution();
    }
    
    private void closeReizoukodaystringDialog(CommonDialogAComponent sender)
    {
        MonoBehaviourHelper.DestroySafety(commonDialog);
        commonDialog = null;
        Resources.UnloadUnusedAssets();
        state = OsewaSceneState.EndReizouko;
    }
    
    private void closeModalDialog(CommonDialogAComponent sender)
    {
        state = OsewaSceneState.EndModalDialog;
    }
    
    private void closeDetailDialog(CommonDialogCComponent sender)
    {
        state = OsewaSceneState.EndDetailDialog;
    }
    
    private void kamauStart(SsSprite sprite)
    {
        state = OsewaSceneState.BeginKamauDialog;
    }
    
    private void dialogAkirameru(CommonDialogDComponent sender)
    {
        state = OsewaSceneState.EndNigasuDialog;
    }
    
    /// <summary>
    /// Fired when the release animation ends. It plays the release sound and moves on to the
    /// "released" message.
    /// </summary>
    private void nigasuStart(SsSprite sprite)
    {
        am.PlayNigasu();
        state = OsewaSceneState.BeginNigashitaMessageDialog;
    }
    
    private void nigasiStart()
    {
        state = OsewaSceneState.BeginNigashitaMessageDialog;
    }
    
    private void EndNigashitaMessage(CommonDialogAComponent sender)
    {
        state = OsewaSceneState.EndNigashitaMessageDialog;
    }
    
    private void EndKamauMessage(CommonDialogAComponent sender)
    {
        state = OsewaSceneState.EndKamauDialog;
    }
    
    private void EndEvolution(SsSprite sprite)
    {
        state = OsewaSceneState.EndEvolution;
    }
    
    private void OnReturnFromHunting()
    {
        state = OsewaSceneState.WaitForTreeMap;
    }
    
    /// <summary>
    /// Runs when the laying animation ends. At the screen blackout it resets the parent's manzoku
    /// and looks up the next egg species from the parent's data. It then adds the new mogumon and
    /// selects it. Example: species index 23 gives prefab MogumonEgg3 (23/10+1). When the effect
    /// ends, `EndLayingEggs` leads to `BeginEggBreaking`, which reuses this `goEgg` because it is
    /// not null.
    /// </summary>
    private void layingEggs()
    {
        am.PlayTamago();
        goBorn = MonoBehaviourHelper.InstantiateFromResource("Prefabs/BornEffect");
        becEffect = goBorn.GetComponent<BornEffectComponent>();
        becEffect.OnScreenBlackOuted = () => {
            mogumonParameterWindowComponent.SetNameAndStateVisible(false);
            ud.SetMogumonManzoku(selectedMogumon, 0);
            
            Mogumon md = ad.GetMogumonData(
                ud.GetMogumonIndex(selectedMogumon));
            md = ad.GetMogumonData(
                md.GetNextEggIndex(ud.IsEventFirstUnlocked()));
            selectedMogumon = ud.AddNewMogumon(md);
            goEgg = MonoBehaviourHelper.InstantiateFromResource(
                string.Format("Prefabs/SpriteStudio/Eggs/MogumonEgg{0}", md.Index/10+1));
            SpriteStudioHelper.Disable(mogumonSprite);
            SpriteStudioHelper.Disable(mogumonLayingEggs);
            eggSprite = goEgg.GetComponent<SsSprite>();
            SpriteStudioHelper.ReserveInst(eggSprite, this, () => {
                eggSprite.PlayCount = 1;
                eggSprite.Pause();
            });
        };
        becEffect.OnScreenEnded = () => {
            state = OsewaSceneState.EndLayingEggs;
        };
    }
    
    private void closeOverloadResultDialog(CommonDialogAComponent sender)
    {
        state = OsewaSceneState.OnBeginHuntingResultWindow;
    }
    
    /// <summary>
    /// The three `disable*` methods are the `onFinishEvent` callbacks that `startEvent` runs after
    /// the ending, new-egg and complete cutscenes.
    /// </summary>
    private void disableEndingFlag()
    {
        ud.SetEndingFlag();
    }
    
    private void disableNewEggFlag()
    {
        ud.SetNewEggFlag();
    }
    
    private void disableCompleteFlag()
    {
        ud.SetCompleteFlag();
    }
    
    /// <summary>
    /// Caches data, audio and scene components before the first update and wires the listeners to
    /// this scene. The name lookups require those objects to exist in the scene.
    /// </summary>
    protected override void onAwake()
    {
        base.onAwake();
        
        ad = AppHelper.GetApplicationData();
        ud = AppHelper.GetUserData();
        am = AppAudioMasterComponent.TryLoad();
        selectedMogumon = ud.GetSelectedMogumon();
        
        var goMogumon = GameObject.Find("TheMogumon");
        mogumonSprite = goMogumon.GetComponent<SsSprite>();
        goMogumon.GetComponent<OsewaMogumonListener>().MogumonClicked = mogumonClicked;
        mogumonEating = LocalHelper.FindComponentInObject<SsSprite>("MogumonEating");
        mogumonLayingEggs = LocalHelper.FindComponentInObject<SsSprite>("MogumonLayingEggs");
        mogumonRelease = LocalHelper.FindComponentInObject<SsSprite>("MogumonRelease");
        evolutionEffect = LocalHelper.FindComponentInObject<SsSprite>("EvolutionEffect");
        GaishutsuBoard = LocalHelper.FindComponentInObject<SimpleTextureAPlane>("GaishutsuBoard");
        statusWindowComponent = LocalHelper.FindComponentInObject<StatusWindowComponent>("StatusWindow");
        mogumonParameterWindowComponent = LocalHelper.FindComponentInObject<MogumonParameterWindowComponent>("MogumonParameterWindow");
        tekuBGComponent = LocalHelper.FindComponentInObject<TekuBGComponent>("TekuBG");
        pagingComponent = LocalHelper.FindComponentInObject<PagingMogumonButtonComponent>("PagingButtons");
        itemTime = LocalHelper.FindComponentInObject<AppUIPlane>("ItemTime");
        itemOtoku = LocalHelper.FindComponentInObject<AppUIPlane>("ItemOtoku");
        LocalHelper.FindComponentInObject<OsewaReizoukoListener>("Reizouko").ButtonClicked = reizoukoClicked;
        
        // ページ送りボタンの MouseEventListener ("Clicked", おおすぎるときは "MogumonOverload") をこのシーンへ
        foreach (var l in GameObject.Find("SelectMogumonPrev").GetComponents<MouseEventListener>()) {
            // Retargets every `MouseEventListener` on the paging buttons, which are invoked by
            // method name, to this object's page handlers.
            l.Target = gameObject;
            l.Method = "OnPrevPageClicked";
        }
        foreach (var l in GameObject.Find("SelectMogumonNext").GetComponents<MouseEventListener>()) {
            l.Target = gameObject;
            l.Method = "OnNextPageClicked";
        }
        
        // あげちゃう・あげない: どちらかが押されたら, もう一方へはタップを渡さない
        DialogButtons = GameObject.Find("DialogButtons");
        // Both buttons switch to IdleForWait immediately. `WaitForToridasuDialog` stops processing
        // "DialogButtonClicked", so a second tap on either button during the 0.2 s delay is not
        // handled.
        TransformHelper.FindChildComponent<ReizoukoDialogButton>(DialogButtons.transform, "ButtonAgechau").ButtonClicked = sender => {
            state = OsewaSceneState.IdleForWait;
            dialogAgechau(sender);
        };
        TransformHelper.FindChildComponent<ReizoukoDialogButton>(DialogButtons.transform, "ButtonAgenai").ButtonClicked = sender => {
            state = OsewaSceneState.IdleForWait;
            dialogAgenai(sender);
        };
        DialogButtons.SetActiveRecursively(false);
        
        // All overlay animations start disabled. Each is enabled only for its own step and
        // disabled again when that step ends.
        SpriteStudioHelper.Disable(mogumonEating);
        SpriteStudioHelper.Disable(mogumonLayingEggs);
        SpriteStudioHelper.Disable(mogumonRelease);
        SpriteStudioHelper.Disable(evolutionEffect);
        
        allRenderer = new RendererSwitcher();
        state = OsewaSceneState.Initialize;
    }
    
    /// <summary>
    /// `UpdateAllMogumon` runs before the switch on every frame, so the state logic and the UI
    /// refresh below always see current values.
    /// </summary>
    protected override void onUpdate()
    {
        base.onUpdate();
        ud.UpdateAllMogumon();
        
        switch (state) {
        // `Initialize` lasts a single frame and goes straight to waiting on the gauges.
        case OsewaSceneState.Initialize:
            state = OsewaSceneState.GaugeAnime;
            break;
            
        // Once the gauges settle, the checks run in a fixed priority. An unfinished opening comes
        // first and hatches the egg. Then the ending, new-egg and complete cutscenes are checked
        // in that order. Otherwise the overload check follows.
        case OsewaSceneState.GaugeAnime:
            if (isGaugesMoving()) {
                break;
            }
            if (!ud.IsEventOpeningDone()) {
                state = OsewaSceneState.BeginEggBreaking;
            }
            else if (ud.CheckEnding()) {
                startEvent(GamePlayingData.PlayingScene.Ending, disableEndingFlag);
            }
            else if (ud.CheckNewEgg()) {
                startEvent(GamePlayingData.PlayingScene.NewEgg, disableNewEggFlag);
            }
            else if (ud.CheckComplete()) {
                startEvent(GamePlayingData.PlayingScene.Complete, disableCompleteFlag);
            }
            else {
                state = OsewaSceneState.CheckMogumonOverload;
            }
            break;
            
        /*** タマゴがかえる ***/
        case OsewaSceneState.BeginEggBreaking:
            // On the opening path `goEgg` is null, so an egg is built from the current species,
            // group = index/10+1. After laying eggs it already exists and is reused. IdleForWait
            // during the 1 s wait keeps this case from being re-entered and starting another
            // timer.
            if (goEgg == null) {
                goEgg = MonoBehaviourHelper.InstantiateFromResource(
                    string.Format("Prefabs/SpriteStudio/Eggs/MogumonEgg{0}", ud.GetMogumonIndex(selectedMogumon) / 10 + 1));
                eggSprite = goEgg.GetComponent<SsSprite>();
                SpriteStudioHelper.Disable(mogumonSprite);
                mogumonParameterWindowComponent.SetNameAndStateVisible(false);
                SpriteStudioHelper.ReserveInst(eggSprite, this, EggActive);
            }
            state = OsewaSceneState.IdleForWait;
            this.Wait(1f, () => {
                eggSprite.AnimationFinished = sprite => {
                    state = OsewaSceneState.EndEggBreaking;
                };
                am.PlayEggBreaking();
                eggSprite.Play();
                state = OsewaSceneState.BreakingEgg;
            });
            break;
            
        // The egg object is destroyed and the mogumon sprite and name shown again before the birth
        // fanfare.
        case OsewaSceneState.EndEggBreaking:
            MonoBehaviourHelper.DestroySafety(goEgg);
            goEgg = null;
            SpriteStudioHelper.Enable(mogumonSprite);
            mogumonParameterWindowComponent.SetNameAndStateVisible(true);
            state = OsewaSceneState.BirthMogumon;
            break;
            
        // A hatch after the opening (from laying eggs) goes to the overload check after 1 s. The
        // very first hatch shows the tree map instead.
        case OsewaSceneState.BirthMogumon:
            am.PlayCracker();
            state = OsewaSceneState.IdleForWait;
            if (ud.IsEventOpeningDone()) {
                this.Wait(1f, () => {
                    state = OsewaSceneState.CheckMogumonOverload;
                });
            }
            else {
                this.Wait(1f, waitForTreeMap);
            }
            break;
            
        /*** はじめて: ずかん（しんかのき）と詳細 ***/
        case OsewaSceneState.WaitForTreeMap:
            // The first-time tree map slides in. When the slide ends, its handler clears itself
            // and focuses the map on the selected species. The map's back button leads to
            // `endTreeMap`.
            treemap = MonoBehaviourHelper.InstantiateFromResource(
                "Prefabs/MogumonZukan/MogumonZukanScene", new Vector3(320f, 0f, -500f));
            treemap.GetComponent<MogumonZukanScene>().ModoruButtonClicked = endTreeMap;
            treemap.GetComponent<Slider>().OnSlidingFinished = () => {
                treemap.GetComponent<Slider>().OnSlidingFinished = () => {};
                focusMogumon();
            };
            treemap.GetComponent<Slider>().StartSliding();
            state = OsewaSceneState.DisplayTreeMap;
            break;
            
        // Polls every frame until the tree map's reverse slide stops. It then destroys the map and
        // slides in the detail view for the same species.
        case OsewaSceneState.WaitForMogumonDetail:
            if (treemap.GetComponent<Slider>().IsSliding) {
                break;
            }
            MonoBehaviourHelper.DestroySafety(treemap);
            treemap = null;
            mogumonDetail = MonoBehaviourHelper.InstantiateFromResource(
                "Prefabs/MogumonZukan/MogumonDetailRoot", new Vector3(0f, 0f, -900f));
            var mdrc = mogumonDetail.GetComponent<MogumonDetailRootComponent>();
            mdrc.SetLeftBlackMarginVisible(false);
            mdrc.TargetMogumonIndex = ud.GetMogumonIndex(selectedMogumon);
            mdrc.ModoruButtonClicked = endDetailDialog;
            mogumonDetail.GetComponent<Slider>().StartSliding();
            state = OsewaSceneState.CallMogumonDetail;
            break;
            
        // After the detail view has slid out and been destroyed, control returns to `GaugeAnime`.
        // Because the opening is now done, the event and overload checks follow.
        case OsewaSceneState.WaitForMogumonDetailEnd:
            if (mogumonDetail.GetComponent<Slider>().IsSliding) {
                break;
            }
            MonoBehaviourHelper.DestroySafety(mogumonDetail);
            mogumonDetail = null;
            Resources.UnloadUnusedAssets();
            state = OsewaSceneState.GaugeAnime;
            break;
            
        /*** もぐもんがおおすぎる ***/
        case OsewaSceneState.CheckMogumonOverload:
            // When there are too many mogumons, a message dialog opens and state None holds until
            // `closeOverloadDialog` moves to the overload state.
            if (ud.IsMogumonOverload()) {
                commonDialog = MonoBehaviourHelper.InstantiateFromResource("Prefabs/Dialogs/CommonDialogA");
                var dlgOverload = commonDialog.GetComponent<CommonDialogAComponent>();
                dlgOverload.DialogMessage = ad.GetString("sceneMode01a.overload").ReplaceSpecialChar();
                dlgOverload.Closed = closeOverloadDialog;
                state = OsewaSceneState.None;
            }
            else {
                state = OsewaSceneState.Gaming;
            }
            break;
            
        case OsewaSceneState.BeginMogumonOverload:
            // Only the "MogumonOverload" event group is processed here. Tapping a mogumon is the
            // only way forward, via `mogumonClicked` to the release dialog.
            SceneHelper.MouseProcess(this, "MogumonOverload");
            break;
            
        case OsewaSceneState.Gaming: {
            // Each frame re-checks hunting mode so the away board and the sprite follow the user
            // data. Mouse input is processed, and the back key returns to the title.
            var huntingMode = ud.GetMogumonHuntingMode(selectedMogumon);
            if (huntingMode == 1 || huntingMode == 2) {
                SpriteStudioHelper.Disable(mogumonSprite);
                GaishutsuBoard.SetRenderVisible(true);
            }
            else {
                GaishutsuBoard.SetRenderVisible(false);
                SpriteStudioHelper.Enable(mogumonSprite);
            }
            SceneHelper.MouseProcess(this);
            if (CheckBackKeyDownOnce()) {
                LoadToTitle();
            }
            break;
        }
            
        /*** れいぞうこから: とりだす → あげちゃう / あげない ***/
        case OsewaSceneState.BeginToridasu:
            // The take-out effect starts only once its sprite instance is ready, and IdleForWait
            // prevents a second reservation meanwhile. `endToridasu` fires when the animation
            // ends.
            state = OsewaSceneState.IdleForWait;
            SpriteStudioHelper.ReserveInst(foodSprite, this, () => {
                SpriteStudioHelper.Enable(foodSprite);
                foodSprite.AnimationFinished = endToridasu;
                foodSprite.PlayOnce();
                state = OsewaSceneState.Toridasu;
            });
            break;
            
        case OsewaSceneState.EndToridasu:
            // The give/keep buttons are shown and reset so a previous press does not carry over.
            DialogButtons.SetActiveRecursively(true);
            foreach (var b in DialogButtons.GetComponentsInChildren<ReizoukoDialogButton>()) {
                b.ResetButton();
            }
            state = OsewaSceneState.WaitForToridasuDialog;
            break;
            
        case OsewaSceneState.WaitForToridasuDialog:
            SceneHelper.MouseProcess(this, "DialogButtonClicked");
            break;
            
        // "Agenai" hides the buttons and swaps the held food for the put-back animation.
        // `endShimau` then leads to `EndShimau`.
        case OsewaSceneState.BeginShimau:
            DialogButtons.SetActiveRecursively(false);
            SpriteStudioHelper.Disable(foodSprite);
            SpriteStudioHelper.Enable(foodReturnSprite);
            foodReturnSprite.AnimationFinished = endShimau;
            foodReturnSprite.PlayOnce();
            am.PlayFoodCancel();
            state = OsewaSceneState.Shimau;
            break;
            
        // Nothing was eaten, so no evolution flag is set and `EndReizouko` returns to `Gaming`.
        case OsewaSceneState.EndShimau:
            destroyFoodSprites();
            state = OsewaSceneState.EndReizouko;
            break;
            
        // The food-vanish effect plays without a finish handler. Only the mogumon's eating
        // animation advances the flow, through `endEating`.
        case OsewaSceneState.BeginEating:
            DialogButtons.SetActiveRecursively(false);
            SpriteStudioHelper.Disable(foodSprite);
            SpriteStudioHelper.Enable(foodEraseSprite);
            foodEraseSprite.PlayOnce();
            SpriteStudioHelper.Disable(mogumonSprite);
            SpriteStudioHelper.Enable(mogumonEating);
            mogumonEating.AnimationFinished = endEating;
            mogumonEating.PlayOnce();
            am.PlayEating();
            state = OsewaSceneState.Eating;
            break;
            
        // The eating sprite is swapped back and the food effects destroyed. The judgement then
        // chooses normal evolution, special evolution or laying eggs through the flags. Any other
        // result sets neither flag and ends in `Gaming`.
        case OsewaSceneState.EndEating: {
            SpriteStudioHelper.Disable(mogumonEating);
            SpriteStudioHelper.Enable(mogumonSprite);
            destroyFoodSprites();
            var md = ad.GetMogumonData(ud.GetMogumonIndex(selectedMogumon));
            switch (ud.JudgeEvolution(selectedMogumon, md)) {
            case CurrentMogumonsStatus.EvolutionResult.Evolution:
                toEvolve = ad.GetEvolveMogumonData(md.Index);
                evolutionSoundPlayer = shinka;
                evolutionFlag = true;
                break;
            case CurrentMogumonsStatus.EvolutionResult.SpecialEvolution:
                toEvolve = ad.GetSpecialEvolveMogumonData(md.Index);
                evolutionSoundPlayer = toku;
                evolutionFlag = true;
                break;
            case CurrentMogumonsStatus.EvolutionResult.LayingEggs:
                layingEggsFlag = true;
                break;
            }
            state = OsewaSceneState.EndReizouko;
            break;
        }
            
        // Teardown is shared by eating and putting back. If both flags are set, evolution wins;
        // laying eggs then waits for a later meal.
        case OsewaSceneState.EndReizouko:
            LocalHelper.FindComponentInObject<OsewaReizoukoListener>("Reizouko").CloseReizouko();
            LocalHelper.FindComponentInObject<ReizoukoRootComponent>("ReizoukoRoot").IsDestroyed = true;
            MonoBehaviourHelper.DestroySafety(objInsReizouko);
            objInsReizouko = null;
            if (evolutionFlag) {
                evolutionFlag = false;
                state = OsewaSceneState.BeginEvolution;
            }
            else if (layingEggsFlag) {
                layingEggsFlag = false;
                state = OsewaSceneState.BeginLayingEggs;
            }
            else {
                state = OsewaSceneState.Gaming;
            }
            break;
            
        /*** しんか ***/
        case OsewaSceneState.BeginEvolution:
            // The sound player chosen in `EndEating` runs alongside the effect. `EndEvolution`
            // fires when the effect ends.
            SpriteStudioHelper.Enable(evolutionEffect);
            evolutionEffect.AnimationFinished = EndEvolution;
            evolutionEffect.PlayOnce();
            evolutionSoundPlayer();
            state = OsewaSceneState.Evolution;
            break;
            
        // The species change is applied after the effect and the new form is marked discovered.
        // Returning to `GaugeAnime` re-runs the event and overload checks.
        case OsewaSceneState.EndEvolution:
            SpriteStudioHelper.Disable(evolutionEffect);
            ud.Evolve(selectedMogumon, toEvolve);
            ud.SetDiscoveredMogumonFlag(toEvolve.Index, ud.GetMogumonStatus(selectedMogumon), true);
            state = OsewaSceneState.GaugeAnime;
            break;
            
        /*** タマゴをうむ ***/
        case OsewaSceneState.BeginLayingEggs:
            // The laying animation replaces the mogumon sprite. Its end calls `layingEggs`, which
            // runs the birth effect.
            SpriteStudioHelper.Disable(mogumonSprite);
            SpriteStudioHelper.Enable(mogumonLayingEggs);
            mogumonLayingEggs.AnimationFinished = sprite => layingEggs();
            mogumonLayingEggs.PlayOnce();
            state = OsewaSceneState.LayingEggs;
            break;
            
        case OsewaSceneState.EndLayingEggs:
            // The birth effect is removed, and the egg made during the blackout goes on to hatch.
            MonoBehaviourHelper.DestroySafety(goBorn);
            goBorn = null;
            state = OsewaSceneState.BeginEggBreaking;
            break;
            
        /*** れいぞうこ: あげられないとき ***/
        case OsewaSceneState.BeginModalDialog: {
            // Shows the invalid-food message. `closeModalDialog` sets `EndModalDialog`.
            commonDialog = MonoBehaviourHelper.InstantiateFromResource("Prefabs/Dialogs/CommonDialogA");
            var dlgA = commonDialog.GetComponent<CommonDialogAComponent>();
            dlgA.DialogMessage = invalidDialogMessage;
            dlgA.Closed = closeModalDialog;
            state = OsewaSceneState.InModalDialog;
            break;
        }
            
        case OsewaSceneState.EndModalDialog:
            // The fridge stays alive and its animation is turned back on so the player can choose
            // again. State None holds until `reizoukoClosed` fires once more.
            MonoBehaviourHelper.DestroySafety(commonDialog);
            commonDialog = null;
            // れいぞうこをもう一度ひらく
            LocalHelper.FindComponentInObject<ReizoukoRootComponent>("ReizoukoRoot").IsAnimationActive = true;
            state = OsewaSceneState.None;
            break;
            
        /*** もぐもんの詳細: かまう / にがす ***/
        case OsewaSceneState.BeginDetailDialog: {
            // The release option appears only when more than one mogumon is in care. Example: 1 in
            // care gives `mogumonsInOsewa` = 1, so Nigasu is hidden and the last one cannot be
            // released.
            commonDialog = MonoBehaviourHelper.InstantiateFromResource("Prefabs/Dialogs/CommonDialogC");
            var dlgC = commonDialog.GetComponent<CommonDialogCComponent>();
            dlgC.SetMogumonInfo(ad.GetMogumonData(ud.GetMogumonIndex(selectedMogumon)), ud.GetMogumonStatus(selectedMogumon));
            int mogumonsInOsewa = 0;
            for (int i = 0; i < ud.GetMogumons(); i++) {
                if (ud.IsMogumonInOsewa(i)) {
                    mogumonsInOsewa++;
                }
            }
            dlgC.NigasuVisible = mogumonsInOsewa > 1;
            dlgC.Closed = closeDetailDialog;
            state = OsewaSceneState.DetailDialog;
            break;
        }
            
        case OsewaSceneState.EndDetailDialog: {
            // The result is read before the dialog is destroyed. Any result other than Nigasu
            // plays the heart animation once, and its end triggers the kamau message.
            var result = commonDialog.GetComponent<CommonDialogCComponent>().DialogResult;
            MonoBehaviourHelper.DestroySafety(commonDialog);
            commonDialog = null;
            if (result == CommonDialogCComponent.DialogCResult.Nigasu) {
                state = OsewaSceneState.BeginNigasuDialog;
                break;
            }
            am.PlayHeart();
            mogumonSprite.AnimationFinished = kamauStart;
            mogumonSprite.PlayOnce();
            state = OsewaSceneState.IdleForWait;
            break;
        }
            
        case OsewaSceneState.BeginKamauDialog: {
            // Clears the finish handler so `kamauStart` cannot fire again, then restarts the
            // sprite with PlayCount 0.
            mogumonSprite.AnimationFinished = null;
            mogumonSprite.PlayCount = 0;
            mogumonSprite.Play();
            commonDialog = MonoBehaviourHelper.InstantiateFromResource("Prefabs/Dialogs/CommonDialogA");
            var dlgKamau = commonDialog.GetComponent<CommonDialogAComponent>();
            dlgKamau.DialogMessage = ad.GetString("sceneMode01a.kamau").ReplaceSpecialChar();
            dlgKamau.Closed = EndKamauMessage;
            state = OsewaSceneState.KamauDialog;
            break;
        }
            
        case OsewaSceneState.EndKamauDialog:
            MonoBehaviourHelper.DestroySafety(commonDialog);
            commonDialog = null;
            // The tap listener is reset so the mogumon responds to taps again in `Gaming`.
            mogumonSprite.GetComponent<OsewaMogumonListener>().ResetState();
            state = OsewaSceneState.Gaming;
            break;
            
        case OsewaSceneState.BeginNigasuDialog: {
            commonDialog = MonoBehaviourHelper.InstantiateFromResource("Prefabs/Dialogs/CommonDialogD");
            var dlgD = commonDialog.GetComponent<CommonDialogDComponent>();
            dlgD.SetMogumonInfo(ad.GetMogumonData(ud.GetMogumonIndex(selectedMogumon)), ud.GetMogumonStatus(selectedMogumon));
            dlgD.Closed = dialogAkirameru;
            state = OsewaSceneState.NigasuDialog;
            break;
        }
            
        case OsewaSceneState.EndNigasuDialog: {
            // Declining the release returns to the overload state if the count is still too high,
            // otherwise to `Gaming`.
            var resultD = commonDialog.GetComponent<CommonDialogDComponent>().DialogResult;
            MonoBehaviourHelper.DestroySafety(commonDialog);
            commonDialog = null;
            if (resultD == CommonDialogDComponent.DialogDResult.Nigasu) {
                state = OsewaSceneState.BeginNigasuEvent;
                break;
            }
            mogumonSprite.GetComponent<OsewaMogumonListener>().ResetState();
            state = ud.IsMogumonOverload() ? OsewaSceneState.BeginMogumonOverload : OsewaSceneState.Gaming;
            break;
        }
            
        case OsewaSceneState.BeginNigasuEvent:
            // The release animation replaces the sprite. `EndNigasuEvent` has no case, so frames
            // pass until `nigasuStart` opens the message.
            SpriteStudioHelper.Disable(mogumonSprite);
            SpriteStudioHelper.Enable(mogumonRelease);
            mogumonRelease.AnimationFinished = nigasuStart;
            mogumonRelease.PlayOnce();
            state = OsewaSceneState.EndNigasuEvent;
            break;
            
        case OsewaSceneState.BeginNigashitaMessageDialog: {
            SpriteStudioHelper.Disable(mogumonRelease);
            commonDialog = MonoBehaviourHelper.InstantiateFromResource("Prefabs/Dialogs/CommonDialogA");
            var dlgNigashita = commonDialog.GetComponent<CommonDialogAComponent>();
            dlgNigashita.DialogMessage = ad.GetString("sceneMode01a.nigashita").ReplaceSpecialChar();
            dlgNigashita.Closed = EndNigashitaMessage;
            state = OsewaSceneState.NigashitaMessageDialog;
            break;
        }
            
        case OsewaSceneState.EndNigashitaMessageDialog:
            // The mogumon is removed only after the message closes, then the index is clamped.
            // Example: with 3 mogumons and index 2 released, the count becomes 2 and the index 1.
            // `Gaming` re-enables the sprite on its next frame.
            MonoBehaviourHelper.DestroySafety(commonDialog);
            commonDialog = null;
            ud.ReleaseMogumon(selectedMogumon);
            if (selectedMogumon >= ud.GetMogumons()) {
                selectedMogumon = ud.GetMogumons() - 1;
            }
            mogumonSprite.GetComponent<OsewaMogumonListener>().ResetState();
            state = OsewaSceneState.Gaming;
            break;
        }
        
        /*** ゲージ, アイテム, もぐもんの絵 ***/
        statusWindowComponent.KenkouCurrent = ud.GetMogumonKenkou(selectedMogumon);
        // Runs after the switch in every state. The health gauge always has a maximum of 100,
        // while the fullness maximum comes from the mogumon.
        statusWindowComponent.KenkouMax = 100;
        statusWindowComponent.ManpukuCurrent = ud.GetMogumonManpuku(selectedMogumon);
        statusWindowComponent.ManpukuMax = ud.GetMogumonManpukuMax(selectedMogumon);
        mogumonParameterWindowComponent.SetStatusValue(selectedMogumon, ud.GetMogumonStatus());
        tekuBGComponent.Teku = (int)ud.GetTeku();
        
        // Bit 1 shows the 2x clock and bit 2 the 4x clock; bit 4 shows 2x otoku and bit 8 4x
        // otoku. A later check wins within each icon. Example: 3 shows IconClockx4; 5 shows
        // IconClockx2 and Iconx2.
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
        
        // On the first frame the previous path is null, so the textures always load once. After
        // that they reload only when species image or status changes, such as after evolution,
        // paging or a new egg.
        prevMogumonImagePath = currentMogumonImagePath;
        currentMogumonImagePath = ProgramData.CreateCharaResourcePath(
            ad.GetMogumonData(ud.GetMogumonIndex(selectedMogumon)).Image, ud.GetMogumonStatus(selectedMogumon));
        if (prevMogumonImagePath != currentMogumonImagePath) {
            SpriteStudioHelper.ApplyTextureFromResource(mogumonSprite, currentMogumonImagePath);
            SpriteStudioHelper.ApplyTextureFromResource(mogumonEating, currentMogumonImagePath);
            SpriteStudioHelper.ApplyTextureFromResource(mogumonLayingEggs, currentMogumonImagePath);
            SpriteStudioHelper.ApplyTextureFromResource(mogumonRelease, currentMogumonImagePath);
        }
        
        // Previous hides at index 0 and Next at the last index, so paging never steps out of range
        // through the buttons.
        pagingComponent.PrevButtonVisible = selectedMogumon > 0;
        pagingComponent.NextButtonVisible = selectedMogumon < ud.GetMogumons() - 1;
        ud.SetSelectedMogumon(selectedMogumon);
    }
    
    /// <summary>
    /// The fields are nulled so the next fridge selection builds fresh effect objects and nothing
    /// later refers to destroyed ones.
    /// </summary>
    private void destroyFoodSprites()
    {
        MonoBehaviourHelper.DestroySafety(goFood);
        MonoBehaviourHelper.DestroySafety(goFoodReturn);
        MonoBehaviourHelper.DestroySafety(goFoodErase);
        goFood = goFoodReturn = goFoodErase = null;
    }
}
