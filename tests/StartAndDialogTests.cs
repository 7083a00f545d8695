/*
 * End-to-end tests for startup, the common dialogs, sound effects, ads and the ending replay, all
 * run through Engine frames and simulated input. Dialog tests open a prefab, set a Closed
 * callback, wait for the opening animation, click a named button and wait for the callback, as
 * PressAndWait does. Sound checks look up the audio master object and its numbered SE sources. Ad
 * tests read the flag that LocalMogumonExtActivity exposes after focus changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Local;
using UnityEngine;
using Xunit;

public class StartAndDialogTests : EngineTest {
	[Fact]
	public void LogoSceneLoadsTheDataAsksForTitleAndSavesOnQuit() {
		CreateMainCamera();
		new GameObject("LogoScene").AddComponent<LogoScene>();

		// The logo scene has up to 300 frames to load the game data and ask for the Title level;
		// after that the loaded data must give mogumon 39 a non-empty name.
		Assert.True(Engine.RunUntil(() => Engine.RequestedLevel == "Title", 300));
		Assert.NotEqual(string.Empty, GameDataInstance.TryLoad().CurrentApplicationData.GetMogumonData(39).Name);
		Engine.Quit();
		// Quitting must write a non-empty savedata file into DataFolder.
		Assert.True(new FileInfo(Path.Combine(DataFolder, "savedata")).Length > 0);
	}

	static T Open<T>(string prefab) where T : Component {
		return MonoBehaviourHelper.InstantiateFromResource(prefab).GetComponent<T>();
	}

	/// <summary>Waits for the dialog to fade in, presses the button, and waits for it to close.</summary>
	static void PressAndWait(MonoBehaviour dialog, string button, Func<bool> closed) {
		// One frame more than the dialog animation so the click lands after the fade-in is done;
		// the dialog then has 60 frames to close.
		Engine.RunFrames(AppConfig.DialogAnimationFrames + 1);
		ClickAt(MonoBehaviourHelper.FindRecursively(dialog, button).transform.position);
		Assert.True(Engine.RunUntil(closed, 60));
	}

	/// <summary>
	/// The SE source names are zero-padded to two digits, so SE(3) looks for "AudioSE03".
	/// </summary>
	static AudioSource SE(int i) {
		return GameObject.Find(AppAudioMasterComponent.AppAudioMasterName).GetComponent<AppAudioMasterComponent>()
			.FindChildComponentRecursively<AudioSource>(string.Format("AudioSE{0:D2}", i));
	}

	[Fact]
	public void DialogAShowsItsMessageAndItsButtonClosesItWithTheClickSound() {
		CreateMainCamera();
		var dialog = Open<CommonDialogAComponent>("Prefabs/Dialogs/CommonDialogA");
		dialog.DialogMessage = "おなかいっぱい";
		int closed = 0;
		dialog.Closed = sender => closed++;

		PressAndWait(dialog, "CommonDialogButton", () => closed == 1);
		Assert.Equal("おなかいっぱい", dialog.FindChildComponentRecursively<TextMesh>("DialogText").text);
		// Pressing the button must both close the dialog once and start SE 0.
		Assert.True(SE(0).isPlaying);
	}

	[Fact]
	public void EscapeClosesDialogAAndMannerModePlaysNothing() {
		// SilentMode is set before the dialog opens, so closing with Escape plays no sound.
		jp.co.talroto.Mogumon.LocalMogumonExtActivity.SilentMode = true;
		CreateMainCamera();
		var dialog = Open<CommonDialogAComponent>("Prefabs/Dialogs/CommonDialogA");
		bool closed = false;
		dialog.Closed = sender => closed = true;

		Engine.RunFrames(AppConfig.DialogAnimationFrames + 1);
		Input.PressKey(KeyCode.Escape);
		Assert.True(Engine.RunUntil(() => closed, 60));
		Assert.False(SE(0).isPlaying);
	}

	[Fact]
	public void AdsShowAndLosingFocusHidesThemUntilItComesBack() {
		GameDataInstance.TryLoad();
		var adBG = new GameObject("AdBG").AddComponent<MeshRenderer>();
		adBG.enabled = false;

		// Showing ads also enables the renderer of the object named AdBG; losing focus hides the
		// ads and getting focus back shows them again.
		AndroidAdMob.SetShowAds(true);
		Assert.True(jp.co.talroto.Mogumon.LocalMogumonExtActivity.AdsShown);
		Assert.True(adBG.enabled);
		Engine.Focus(false);
		Assert.False(jp.co.talroto.Mogumon.LocalMogumonExtActivity.AdsShown);
		Engine.Focus(true);
		Assert.True(jp.co.talroto.Mogumon.LocalMogumonExtActivity.AdsShown);
	}

	[Fact]
	public void DialogsCAndDShowTheMogumonAndGiveTheButtonPressed() {
		CreateMainCamera();
		ApplicationData ad = GameDataInstance.TryLoad().CurrentApplicationData;
		Mogumon m = ad.GetMogumonData(12);
		var results = new List<object>();
		// Dialog C is opened once per button so each DialogResult comes from a fresh dialog; the
		// labels are checked after closing, so they stay readable once the dialog has closed.
		foreach (string button in new[] { "ButtonKamau", "ButtonNigasu" }) {
			var c = Open<CommonDialogCComponent>("Prefabs/Dialogs/CommonDialogC");
			c.SetMogumonInfo(m, 1);
			bool closed = false;
			c.Closed = sender => closed = true;
			PressAndWait(c, button, () => closed);
			results.Add(c.DialogResult);
			Assert.Equal(m.Name, c.FindChildComponentRecursively<TextMesh>("LabelName").text);
			Assert.Equal(ad.GetReachableString(m.GrowLevel).ReplaceSpecialChar(), c.FindChildComponentRecursively<TextMesh>("LabelReachable").text);
			Assert.Equal(ad.GetSkillString(m.ExAttribute).ReplaceSpecialChar(),	// 空白で改行する
				c.FindChildComponentRecursively<TextMesh>("LabelSkill").text.Replace("\n", " "));
		}
		// Dialog D is opened the same way, and results keeps the order of the button presses.
		foreach (string button in new[] { "CDDButtonNigasu", "CDDButtonNigasanai" }) {
			var d = Open<CommonDialogDComponent>("Prefabs/Dialogs/CommonDialogD");
			d.SetMogumonInfo(m, 0);
			bool closed = false;
			d.Closed = sender => closed = true;
			PressAndWait(d, button, () => closed);
			results.Add(d.DialogResult);
		}
		Assert.Equal(new object[] {
			CommonDialogCComponent.DialogCResult.Kamau, CommonDialogCComponent.DialogCResult.Nigasu,
			CommonDialogDComponent.DialogDResult.Nigasu, CommonDialogDComponent.DialogDResult.Nigasanai }, results);
	}

	[Fact]
	public void EndingReplayShowsOnePageAClickThenFinishes() {
		CreateMainCamera();
		AppHelper.GetPlayingData().IsReplayMode = true;
		AppHelper.GetPlayingData().TargetPlayingScene = GamePlayingData.PlayingScene.Ending;
		GameObject root = MonoBehaviourHelper.InstantiateFromResource("Prefabs/OpeningSceneRoot", new Vector3(0, 0, -300));
		var scene = root.GetComponent<OpeningScene>();
		int finished = 0;
		scene.OnSceneFinished = () => finished++;
		// The root gets two frames before StartScene is called.
		Engine.RunFrames(2);
		scene.StartScene();

		var text = GameObject.Find("MainTextImage").GetComponent<SimpleAlphaTextureAPlane>();
		Renderer cursor = GameObject.Find("MainCursor").renderer;
		var pages = new List<string>();
		// A page is ready when the cursor renderer turns on; its texture name is recorded and a
		// click moves on. The cap of 10 ends the loop if the scene never finishes.
		while (finished == 0 && pages.Count < 10) {
			Assert.True(Engine.RunUntil(() => cursor.enabled || finished > 0, 200));
			if (finished > 0) break;
			pages.Add(text.CurrentTexture.name);
			ClickAt(Vector3.zero);
		}
		// In replay with the ending as target, exactly nine pages from oped08 to oped16 are shown.
		Assert.Equal(new[] { "oped08", "oped09", "oped10", "oped11", "oped12", "oped13", "oped14", "oped15", "oped16" }, pages);
		// Extra frames check that the finish callback was raised exactly once.
		Engine.RunFrames(10);
		Assert.Equal(1, finished);
	}
}
