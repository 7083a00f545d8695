/*
 * Tests the map's dialogs and the hunting state kept in UserData: the place-info dialog and the
 * send-out after Iku, the countdown and return, the collect dialog, and which places show. Open
 * adds a camera and, for dialogs that report clicks through the scene, a SceneClicks object that
 * passes each frame's mouse events with the dialog's message. Where the scene's own handler is
 * absent, the test makes the same UserData calls itself after the dialog closes.
 */
using System;
using Local;
using UnityEngine;
using Xunit;

/// <summary>Map: the place's info dialog and sending a mogumon out, its return, collecting the finds, the reachable places.</summary>
public class MapTests : EngineTest {
	/// <summary>What the Map scene does while a dialog waits: sends the frame's clicks with the dialog's message.</summary>
	class SceneClicks : MonoBehaviour {
		public string Message;
		void Update() { SceneHelper.MouseProcess(this, Message); }
	}

	static T Open<T>(string prefab, string message) where T : Component {
		CreateMainCamera();
		// A null message adds no SceneClicks; the collect dialog is opened that way.
		if (message != null) {
			new GameObject("Scene").AddComponent<SceneClicks>().Message = message;
		}
		return MonoBehaviourHelper.InstantiateFromResource(prefab).GetComponent<T>();
	}

	static string Text(MonoBehaviour parent, string name) {
		return parent.FindChildComponentRecursively<TextMesh>(name).text;
	}

	static void Click(MonoBehaviour parent, string name) {
		ClickAt(MonoBehaviourHelper.FindRecursively(parent, name).transform.position);
	}

	[Fact]
	public void InfoDialogShowsThePlaceAndIkuSendsTheMogumonOut() {
		UserData ud = AppHelper.GetUserData();
		ApplicationData ad = AppHelper.GetApplicationData();
		ud.MogumonEatsFood(0, ad.GetGameFood(75));	// 時間 2/3
		ud.MogumonEatsFood(0, ad.GetGameFood(77));	// 二つ見つける
		int manpuku = ud.GetMogumonManpuku(0);
		var dialog = Open<MapInfoDialogComponent>("Prefabs/Dialogs/MapInfoDialog", "MapInfoDialogClicked");
		// Destination 1, with the item effect the mogumon has after eating.
		dialog.SetTargetDestination(1, ud.GetMogumonItemEffect(0));
		bool closed = false;
		dialog.OnDialogClosed = () => closed = true;
		Engine.RunFrames(8);

		// The trip time reads 00:40:00, the same 2400 seconds the remaining time shows after
		// sending out: 2400 / 60 = 40 minutes.
		Assert.Equal("00:40:00", Text(dialog, "MapInfoTime"));
		// This fullness cost of 25 is subtracted from the mogumon's manpuku once it is sent out.
		Assert.Equal("25", Text(dialog, "MapInfoManpuku"));
		Assert.Equal(ad.GetGameItem(8).Name, Text(dialog.FindChildComponentRecursively<MapInfoItemEntryComponent>("MapInfoItem4"), "MapInfoItemName"));
		Click(dialog, "MapInfoIku");
		// Iku closes the dialog within 30 frames and records Iku as its result.
		Assert.True(Engine.RunUntil(() => closed, 30));
		Assert.Equal(MapInfoDialogComponent.MapInfoDialogResult.Iku, dialog.DialogResult);

		// MapScene の "Iku"
		MapPlaceDataEntry entry = ad.MapData.Entries[1];
		ud.SetMogumonHuntingMode(0, 1, entry);
		ud.SetMogumonHuntingItems(0, ad.GetMogumonData(ud.GetMogumonIndex(0)), entry.mapItems);
		Assert.Equal(1, ud.GetMogumonHuntingMode(0));
		Assert.Equal(manpuku - 25, ud.GetMogumonManpuku(0));
		Assert.Equal(2400, ud.GetMogumonHuntinghRemainTime(0));
		int[] finds = ud.GetMogumonCollectItems(0);
		Assert.Equal(2, finds.Length);
		// Two finds, each from the place's mapItems.
		Assert.All(finds, id => Assert.Contains(id, entry.mapItems));
	}

	[Fact]
	public void TheTripCountsDownAndTheMogumonComesBackHealthier() {
		UserData ud = AppHelper.GetUserData();
		CurrentMogumonsStatus st = ud.GetMogumonStatus();
		ud.SetMogumonHuntingMode(0, 0, AppHelper.GetApplicationData().MapData.Entries[0]);
		st.Kenkou[0] = 60;
		// Moving LastCheck 500 seconds back makes the next update count 500 seconds of trip.
		st.LastCheck[0] -= 500;
		ud.UpdateAllMogumon();
		Assert.Equal(1, ud.GetMogumonHuntingMode(0));
		Assert.InRange(ud.GetMogumonHuntinghRemainTime(0), 390, 400);	// 秒の境をまたいでも
		// Health rises by one, from 60 to 61, over those 500 seconds.
		Assert.Equal(61, ud.GetMogumonKenkou(0));

		CreateMainCamera();
		var window = MonoBehaviourHelper.InstantiateFromResource("Prefabs/SpriteStudio/Map/HuntingWindow").GetComponent<HuntingComponent>();
		Engine.Frame();
		window.HuntingTimeRemain = ud.GetMogumonHuntinghRemainTime(0);
		// About 396 seconds remain: 396 / 3600 gives 0 hours and 396 / 60 gives 6 whole minutes,
		// shown as "0" and "06".
		Assert.Equal("0", window.FindChildComponentRecursively<AppUIFontPlane>("HuntingTimeHour").Text);
		Assert.Equal("06", window.FindChildComponentRecursively<AppUIFontPlane>("HuntingTimeMinute").Text);

		st.LastCheck[0] -= 500;
		ud.UpdateAllMogumon();
		// Another 500 seconds passes the end: mode 2 and no time left.
		Assert.Equal(2, ud.GetMogumonHuntingMode(0));
		Assert.Equal(0, ud.GetMogumonHuntinghRemainTime(0));
	}

	[Fact]
	public void CollectDialogSellsTheTickedFindsAndKeepsTheOthers() {
		UserData ud = AppHelper.GetUserData();
		// Mode 2, which the trip test reaches once time runs out, is set directly.
		ud.GetMogumonStatus().Mode[0] = 2;
		var dialog = Open<HuntingCollectDialogComponent>("Prefabs/Dialogs/HuntingCollectDialog", null);
		dialog.SetItemList(new int[] { 5, 13, 20 });
		bool shown = false, closed = false;
		dialog.OnFadingInFinished = () => shown = true;
		dialog.OnOKButtonClicked = () => ud.SetHuntingFinished(0, dialog.TotalTeku, dialog.GotItems());
		dialog.OnDialogClosed = () => closed = true;
		Assert.True(Engine.RunUntil(() => shown, 30));

		var row3 = dialog.FindChildComponentRecursively<HuntingCollectItemEntryComponent>("HuntingCollectItem3");
		Assert.Equal("", Text(dialog.FindChildComponentRecursively<HuntingCollectItemEntryComponent>("HuntingCollectItem4"), "HuntingCollectItemName"));
		// All three finds start ticked and their prices add to 910, row 3 being worth 50.
		Assert.Equal(60 + 800 + 50, dialog.TotalTeku);
		Click(row3, "HuntingCollectItemIcon");
		Assert.Equal(60 + 800, dialog.TotalTeku);
		Assert.Equal("", Text(row3, "HuntingCollectCheckBox"));
		// Each click on the icon toggles the tick: 860, then 910, then 860 again, so row 3 ends
		// unticked.
		Click(row3, "HuntingCollectItemIcon");
		Assert.Equal(60 + 800 + 50, dialog.TotalTeku);
		Click(row3, "HuntingCollectItemIcon");

		Click(dialog, "HuntingCollectDialogButton");
		Assert.True(Engine.RunUntil(() => closed, 30));
		// OK sells the ticked finds for 860 on top of the starting 1000; unticked item 20 is kept,
		// item 13 is sold, food 71 is marked discovered and the trip is cleared.
		Assert.Equal(1000 + 860, ud.GetTeku());
		Assert.Equal(1, ud.GetSpecialItemAmount(20));
		Assert.Equal(0, ud.GetSpecialItemAmount(13));
		Assert.True(ud.IsFoodDiscovered(71));
		Assert.Equal(0, ud.GetMogumonHuntingMode(0));
		Assert.Empty(ud.GetMogumonCollectItems(0));
	}

	[Fact]
	public void OnlyThePlacesTheGrowLevelAndFullnessAllowAreShown() {
		string[] names = { "PlaceBokurano", "PlaceHigashino", "PlaceKinokono", "PlaceOoana", "PlaceSaihate", "PlaceDangai" };
		var bg = new GameObject("MapMainBG");
		bg.AddComponent<SimpleTexturePlane>();
		foreach (string n in names) {
			new GameObject(n).AddComponent<SimpleTextureAPlane>().transform.parent = bg.transform;
		}
		// Called with 2 and 50, the places are expected shown or hidden by their position in
		// names: Ooana and Dangai hidden, the rest shown.
		bg.AddComponent<GameMapMainBGComponent>().SetReachableVisible(2, 50, AppHelper.GetApplicationData().MapData);

		bool[] shown = Array.ConvertAll(names, n => GameObject.Find(n).renderer.enabled);
		Assert.Equal(new[] { true, true, true, false, true, false }, shown);
	}
}
