/*
 * Drives the dictionary menu. It skins its background and buttons with one language-specific
 * texture, and handles clicks and the back key only while its state is OnDialog and its Slider is
 * idle. Each content button opens another screen and sets state to None, so this menu ignores
 * input in the meantime. The food and monster list buttons create a list prefab that slides in
 * with its own Slider, while the replay buttons load the opening-scene prefab and slide this
 * object's Slider. Each opened screen, once closed, slides back, is destroyed, has unused assets
 * unloaded and sets state back to OnDialog.
 */
using System;
using UnityEngine;

public class DictionaryRootComponent : MonoBehaviour
{

		/// <summary>
		/// OnDialog is the only state in which Update handles input; None means another screen
		/// currently owns the input.
		/// </summary>
		private enum LocalState
		{
				None,
				OnDialog,
		}
		;

		private LocalState state;

		private SimpleTextureAPlane complete;
		private SimpleTextureAPlane ending;
		private SimpleTextureAPlane modoru;
		private SimpleTextureAPlane mogumonZukan;
		private SimpleTextureAPlane newEgg;
		private SimpleTextureAPlane opening;
		private SimpleTextureAPlane tabemonoZukan;

		private Slider thisSlider;

		private AppAudioMasterComponent am;

		private UserData ud;

		/// <summary>
		/// Called when leaving the dictionary; it defaults to a no-op, so invoking it with no
		/// subscriber is harmless.
		/// </summary>
		public Action OnModoruButton = () => {};

		/// <summary>
		/// Replays a story scene. It sets replay mode and the target scene in the shared playing
		/// data before creating the scene root, then slides this menu's Slider; the scene starts
		/// only once that slide finishes.
		/// </summary>
		private void replayScene (GamePlayingData.PlayingScene scene)
		{
				state = LocalState.None;
				AppHelper.GetPlayingData ().IsReplayMode = true;
				AppHelper.GetPlayingData ().TargetPlayingScene = scene;
				Vector3 pos = new Vector3 (0, 0, -300);
				GameObject goScene = Local.MonoBehaviourHelper.InstantiateFromResource ("Prefabs/OpeningSceneRoot", pos);
				
				// The first slide end shows ads and starts the scene, then swaps itself for a
				// no-op so a later slide end cannot start the scene a second time.
				GetComponent<Slider> ().OnSlidingFinished = () => {

						AndroidAdMob.SetShowAdsWithoutBG (true);
						goScene.GetComponent<OpeningScene> ().StartScene ();
						GetComponent<Slider> ().OnSlidingFinished = () => {
						};
				};
				GetComponent<Slider> ().StartSliding ();

				// When the scene ends, the finish callback is replaced before the reverse slide,
				// so that slide's end destroys the scene, frees its assets and returns input to
				// the menu.
				goScene.GetComponent<OpeningScene> ().OnSceneFinished = () => {
						GetComponent<Slider> ().OnSlidingFinished = () => {
								Local.MonoBehaviourHelper.DestroySafety (goScene);
								Resources.UnloadUnusedAssets ();
								state = LocalState.OnDialog;
						};

						AndroidAdMob.SetShowAds (false);
						GetComponent<Slider> ().ReverseSliding ();
				};
		}

		private void Awake ()
		{
				complete = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane> (this, "CompleteButton");
				ending = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane> (this, "EndingButton");
				modoru = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane> (this, "ModoruButton");
				mogumonZukan = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane> (this, "MogumonZukanButton");
				newEgg = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane> (this, "NewEggButton");
				opening = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane> (this, "OpeningButton");
				tabemonoZukan = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane> (this, "TabemonoZukanButton");
				thisSlider = GetComponent<Slider> ();
				am = AppAudioMasterComponent.TryLoad ();
				ud = AppHelper.GetUserData ();
				// The menu accepts input as soon as it exists, before any sub-screen is opened.
				state = LocalState.OnDialog;
		}

		// Use this for initialization
		private void Start ()
		{
				Texture2D dicSwipeTexture;

				// Japanese systems get the Japanese texture; every other language falls back to
				// the _us texture.
				if (Application.systemLanguage == SystemLanguage.Japanese) {
						dicSwipeTexture = (LocalResourceManager.Load ("Drawable/Dictionary/dic_select") as Texture2D);
				} else {
						dicSwipeTexture = (LocalResourceManager.Load ("Drawable/Dictionary/dic_select_us") as Texture2D);
				}		

				Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleTexturePlane> (this, "DicMainBG").CurrentTexture = dicSwipeTexture;
				modoru.CurrentTexture = dicSwipeTexture;
				mogumonZukan.CurrentTexture = dicSwipeTexture;
				tabemonoZukan.CurrentTexture = dicSwipeTexture;
				opening.CurrentTexture = dicSwipeTexture;
				newEgg.CurrentTexture = dicSwipeTexture;
				complete.CurrentTexture = dicSwipeTexture;
				ending.CurrentTexture = dicSwipeTexture;
		}

		/// <summary>
		/// Shared by the back button and the back key. State goes to None before the callback, so
		/// no further input is processed here.
		/// </summary>
		private void procModoru ()
		{
				am.PlayButtonClick ();
				state = LocalState.None;
				OnModoruButton ();
		}

		// Update is called once per frame
		private void Update ()
		{
				// Input is skipped while any slide is running, so clicks made during a transition
				// are ignored.
				if (thisSlider.IsSliding) {
						return;
				}

				switch (state) {
				case LocalState.OnDialog:
						Local.SceneHelper.MouseProcess (this, "DicMainClicked");
			
						// check the back key (ESC) status
						if (LocalSceneBase.CheckBackKeyDownOnce ()) {
								procModoru ();
						}
						break;
				}
		}

		/// ----     Event handling ------///

		private void eventHandlerEndingButton (params object[] arg)
		{
				am.PlayButtonClick ();
				replayScene (GamePlayingData.PlayingScene.Ending);
	
		}

		private void eventHandlerNewEggButton (params object[] arg)
		{
				am.PlayButtonClick ();
				replayScene (GamePlayingData.PlayingScene.NewEgg);
		}

		private void eventHandlerCompleteButton (params object[] arg)
		{
				am.PlayButtonClick ();
				replayScene (GamePlayingData.PlayingScene.Complete);
		}

		private void eventHandlerOpeningButton (params object[] arg)
		{
				am.PlayButtonClick ();
				replayScene (GamePlayingData.PlayingScene.Opening);
		}

		private void eventHandlerTabemonoZukanButton (params object[] arg)
		{
				am.PlayButtonClick ();
				Vector3 pos = new Vector3 (320, 0, -700);
				GameObject goTabemonoListRoot = Local.MonoBehaviourHelper.InstantiateFromResource ("Prefabs/TabemonoZukan/TabemonoZukanListRoot", pos);
				goTabemonoListRoot.GetComponentInChildren<FoodDictionaryListPlane> ().OnModoruClicked = () => {
						goTabemonoListRoot.GetComponent<Slider> ().OnSlidingFinished = () => {
								Local.MonoBehaviourHelper.DestroySafety (goTabemonoListRoot);
								Resources.UnloadUnusedAssets ();
								state = LocalState.OnDialog;
						};

						goTabemonoListRoot.GetComponent<Slider> ().ReverseSliding ();
				};
				goTabemonoListRoot.GetComponent<Slider> ().StartSliding ();
				// The list's back callback restores OnDialog only after its reverse slide has
				// finished, so the menu stays inert until the list is gone.
				state = LocalState.None;
		}

		private void eventHandlerMogumonZukanButton (params object[] arg)
		{
				am.PlayButtonClick ();
				Vector3 pos = new Vector3 (320, 0, -700);
				GameObject goMoguListRoot = Local.MonoBehaviourHelper.InstantiateFromResource ("Prefabs/MogumonZukan/DicMogumonListRoot", pos);
				goMoguListRoot.GetComponent<DicMogumonListRootComponent> ().OnModoruClicked = () => {
						goMoguListRoot.GetComponent<Slider> ().OnSlidingFinished = () => {
								Local.MonoBehaviourHelper.DestroySafety (goMoguListRoot);
								Resources.UnloadUnusedAssets ();
								state = LocalState.OnDialog;
						};
						
						goMoguListRoot.GetComponent<Slider> ().ReverseSliding ();
				};
				goMoguListRoot.GetComponent<Slider> ().StartSliding ();
				state = LocalState.None;
		}

		private void eventHandlerModoruButton (params object[] arg)
		{
				procModoru ();
		}
}
