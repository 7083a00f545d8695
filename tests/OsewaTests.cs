/*
 * Tests the care side of UserData and the scenes around it: the fridge dialog and feeding,
 * evolution and egg judgement, adding and releasing mogumons, hunger and health over time, story
 * flags, the birth effect, the tree and a full OsewaScene built by hand. Several tests write
 * CurrentMogumonsStatus arrays directly through GetMogumonStatus and then check what UserData
 * computes from them. The hand-built scene relies on names: Obj makes a GameObject, parents any
 * GameObject arguments under it and adds any Type arguments as components, so each object the
 * scene looks up by name exists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class OsewaTests : EngineTest {
	readonly UserData ud;
	readonly ApplicationData ad;

	public OsewaTests() {
		ud = AppHelper.GetUserData();
		ad = AppHelper.GetApplicationData();
	}

	/// <summary>
	/// Looks only at a direct child through transform.Find, not at deeper descendants.
	/// </summary>
	static string Text(Component c, string child) { return c.transform.Find(child).GetComponent<TextMesh>().text; }

	[Fact]
	public void FridgeListsTheStockAndHandsOverTheChosenFoodToEat() {
		CreateMainCamera();
		ud.AddReizoukoItemAmount(11, 3);
		ud.AddReizoukoItemAmount(40, 1);
		ud.AddReizoukoItemAmount(70, 2);
		// Renamed without the "(Clone)" suffix Instantiate adds.
		var go = (GameObject)Object.Instantiate(Resources.Load("Prefabs/ReizoukoRoot"));
		go.name = "ReizoukoRoot";
		var rrc = go.GetComponent<ReizoukoRootComponent>();
		ReizoukoRootComponent closed = null;
		rrc.ReizoukoClosed = sender => closed = sender;
		Engine.Frame();
		rrc.ResetButtons();
		// ResetButtons then IsAnimationActive start the opening; the dialog counts as open once
		// its x scale reaches 1.
		rrc.IsAnimationActive = true;
		Assert.True(Engine.RunUntil(() => go.transform.localScale.x == 1f, 30));

		var rows = GameObject.Find("ReizoukoCellRoot").GetComponentsInChildren<ReizoukoListCellComponent>();
		// The first three rows hold fridge indices 70, 11 and 40, not in ascending order; row 0
		// shows food 71's name and "2こ".
		Assert.Equal(new[] { 70, 11, 40 }, rows.Take(3).Select(r => r.ItemIndex));
		Assert.Equal(new[] { ad.GetGameFood(71).Name, "2こ" }, new[] { Text(rows[0], "ReizoukoListName"), Text(rows[0], "ReizoukoListAmount") });
		Assert.Equal("3こ", Text(rows[1], "ReizoukoListAmount"));
		// Of five rows, the last two are blank.
		Assert.Equal(new[] { false, false, false, true, true }, rows.Select(r => r.IsBlankCell));

		var toridasu = GameObject.Find("ButtonToridasu").transform.position;
		ClickAt(toridasu);
		Engine.RunFrames(10);
		// Toridasu with nothing chosen leaves the dialog open.
		Assert.Null(closed);
		ClickAt(rows[1].transform.position);
		// Choosing the row for index 11 fills the target name and its Slim value of 1.
		Assert.Equal("サンドイッチ", Text(go.transform, "TargetFoodName"));
		Assert.Equal("1", Text(go.transform, "ParamSlim"));
		ClickAt(toridasu);
		// With a food chosen, Toridasu closes within 60 frames and reports index 11.
		Assert.True(Engine.RunUntil(() => closed != null, 60));
		Assert.Equal(ReizoukoRootComponent.ReizoukoResult.Toridasu, closed.DialogResult);
		Assert.Equal(11, closed.SelectedFoodIndex);

		// endEating と同じく
		var s = ud.GetMogumonStatus();
		// Emptying manpuku and manzoku first makes the gains of one meal exact.
		s.Manpuku[0] = 0;
		s.Manzoku[0] = 0;
		ud.AddReizoukoItemAmount(closed.SelectedFoodIndex, -1);
		ud.MogumonEatsFood(0, ad.GetGameFood(closed.SelectedFoodIndex + 1));
		Assert.Equal(2, ud.GetReizoukoItemAmount(11));
		// One unit of fridge index 11 is used, leaving 2, and eating food 12 from empty leaves
		// manpuku 100, manzoku 2, home 1 and slim 1, the other parameters 0.
		Assert.Equal(new[] { 100, 2, 1, 1, 0, 0, 0, 0 }, new[] { s.Manpuku[0], s.Manzoku[0], s.Home[0], s.Slim[0], s.Stamina[0], s.Sweet[0], s.Spicy[0], s.Rich[0] });
	}

	[Fact]
	public void SatisfiedMogumonEvolvesSpeciallyOrLaysEggs() {
		var s = ud.GetMogumonStatus();
		Mogumon koromaru = ad.GetMogumonData(0);
		// Manzoku 9 gives None and 10 gives Evolution, so 10 is where evolution starts.
		s.Manzoku[0] = 9;
		Assert.Equal(CurrentMogumonsStatus.EvolutionResult.None, ud.JudgeEvolution(0, koromaru));
		s.Manzoku[0] = 10;
		Assert.Equal(CurrentMogumonsStatus.EvolutionResult.Evolution, ud.JudgeEvolution(0, koromaru));
		// Matching EvoHome turns it into SpecialEvolution, and Status 1 turns it back into
		// Evolution.
		s.Home[0] = koromaru.EvoHome;
		Assert.Equal(CurrentMogumonsStatus.EvolutionResult.SpecialEvolution, ud.JudgeEvolution(0, koromaru));
		s.Status[0] = 1;
		Assert.Equal(CurrentMogumonsStatus.EvolutionResult.Evolution, ud.JudgeEvolution(0, koromaru));
		// Mogumon 6 with the same status is judged LayingEggs.
		Assert.Equal(CurrentMogumonsStatus.EvolutionResult.LayingEggs, ud.JudgeEvolution(0, ad.GetMogumonData(6)));

		Assert.Equal(2, ad.GetSpecialEvolveMogumonData(0).Index);
		ud.Evolve(0, ad.GetEvolveMogumonData(0));
		// Evolving moves slot 0 to index 1, clears manzoku and sets the manpuku maximum to 150;
		// the special path would lead to index 2.
		Assert.Equal(new[] { 1, 0, 150 }, new[] { ud.GetMogumonIndex(0), ud.GetMogumonManzoku(0), ud.GetMogumonManpukuMax(0) });
	}

	[Fact]
	public void EggsAddMogumonsUntilTooManyAndReleaseRemovesExactlyOne() {
		// The fresh data holds one mogumon; three more make four, not yet too many.
		foreach (int i in new[] { 10, 20, 30 }) ud.AddNewMogumon(ad.GetMogumonData(i));
		Assert.False(ud.IsMogumonOverload());
		int egg = ud.AddNewMogumon(ad.GetMogumonData(ad.GetMogumonData(29).GetNextEggIndex(true)));
		// The egg from mogumon 29 hatches to an index divisible by 10, and this fifth mogumon
		// passes the limit.
		Assert.Equal(0, ud.GetMogumonIndex(egg) % 10);
		Assert.True(ud.IsMogumonOverload());

		var s = ud.GetMogumonStatus();
		s.Kenkou = new[] { 100, 90, 80, 70, 60 };
		// Releasing slot 2 removes index 20 and its health 80; every public array field in the
		// status shrinks to four entries in step.
		ud.ReleaseMogumon(2);
		Assert.Equal(4, ud.GetMogumons());
		Assert.False(ud.IsMogumonOverload());
		Assert.Equal(new[] { 0, 10, 30 }, s.MogumonIndex.Take(3));
		Assert.Equal(new[] { 100, 90, 70, 60 }, s.Kenkou);
		foreach (var f in typeof(CurrentMogumonsStatus).GetFields().Where(f => f.FieldType.IsArray)) {
			Assert.Equal(4, ((System.Array)f.GetValue(s)).Length);
		}
	}

	[Fact]
	public void HungerAndHealthFollowTheTime() {
		var s = ud.GetMogumonStatus();
		long unit = AppConfig.HarapekoUnitSec;
		s.Kenkou[0] = 60;
		s.Manpuku[0] = 50;
		// Three units and one second back: manpuku drops one a unit, 50 to 47, health rises one a
		// unit, 60 to 63, and status stays 0.
		s.LastCheck[0] = DateTimeUtil.CurrentTimeLong() - 3 * unit - 1;
		ud.UpdateAllMogumon();
		Assert.Equal(new[] { 47, 63, 0 }, new[] { s.Manpuku[0], s.Kenkou[0], s.Status[0] });

		s.Manpuku[0] = 0;
		// With manpuku at 0 for thirteen units, health falls one a unit, 63 to 50, and status
		// becomes 1.
		s.LastCheck[0] = DateTimeUtil.CurrentTimeLong() - 13 * unit - 1;
		ud.UpdateAllMogumon();
		Assert.Equal(new[] { 0, 50, 1 }, new[] { s.Manpuku[0], s.Kenkou[0], s.Status[0] });
	}

	[Fact]
	public void DiscoveriesRaiseEachStoryEventOnce() {
		var raised = new List<string>();
		for (int i = 0; i < 40; i++) {
			// The second argument alternates 0 and 1 across the forty flags.
			ud.SetDiscoveredMogumonFlag(i, i % 2, true);
			// Each event's flag is set as soon as it is raised, so each check reports once: ending
			// at the 15th discovery, newegg at the 30th, complete at the 40th.
			if (ud.CheckEnding()) { raised.Add("ending" + (i + 1)); ud.SetEndingFlag(); }
			if (ud.CheckNewEgg()) { raised.Add("newegg" + (i + 1)); ud.SetNewEggFlag(); }
			if (ud.CheckComplete()) { raised.Add("complete" + (i + 1)); ud.SetCompleteFlag(); }
		}
		Assert.Equal(new[] { "ending15", "newegg30", "complete40" }, raised);
	}

	[Fact]
	public void EggEffectBlacksOutThenEnds() {
		var calls = new List<string>();
		var bec = Local.MonoBehaviourHelper.InstantiateFromResource("Prefabs/BornEffect").GetComponent<BornEffectComponent>();
		bec.OnScreenBlackOuted = () => calls.Add("blackouted");
		bec.OnScreenEnded = () => calls.Add("ended");
		// Black-out and end arrive in that order within 300 frames.
		Assert.True(Engine.RunUntil(() => calls.Count == 2, 300));
		Assert.Equal(new[] { "blackouted", "ended" }, calls);
	}

	[Fact]
	public void TreeShowsDiscoveredMogumonsAndGoesBack() {
		CreateMainCamera();
		ud.SetDiscoveredMogumonFlag(0, true);
		ud.SetFukenkouDiscoveredMogumonFlag(1, true);
		ud.SetDiscoveredMogumonFlag(12, true);
		var tree = Local.MonoBehaviourHelper.InstantiateFromResource("Prefabs/MogumonZukan/MogumonZukanScene").GetComponent<MogumonZukanScene>();
		MonoBehaviour back = null;
		tree.ModoruButtonClicked = sender => back = sender;
		Engine.RunFrames(2);

		var icons = GameObject.Find("TreeMap").GetComponentsInChildren<GameTreeIcon>();
		// The three discovered entries appear as these name, left offset and page triples, in this
		// order.
		Assert.Equal(new[] { "Koromaru:0:0", "Nyoromaru:40:0", "Ribbon:0:1" },
			icons.Select(i => i.IconMogumonName + ":" + i.SourceImageLeft + ":" + i.IconPage));
		ClickAt(GameObject.Find("ModoruButton").transform.position);
		Assert.True(Engine.RunUntil(() => back != null, 10));
	}

	static GameObject Obj(string name, params object[] parts) {
		var go = new GameObject(name);
		// Only GameObject and Type arguments are used; anything else is ignored.
		foreach (var c in parts.OfType<GameObject>()) c.transform.parent = go.transform;
		foreach (var t in parts.OfType<System.Type>()) go.AddComponent(t);
		return go;
	}

	static GameObject Button(string name, AppUIPlane.AppUIName parts, float x, float y, System.Type listener) {
		var go = Obj(name, typeof(AppUIPlane));
		go.GetComponent<AppUIPlane>().Parts = parts;
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent(listener);
		return go;
	}

	/// <summary>おせわシーンの OsewaScene が名前で探すものを手で置いて, れいぞうこから たべさせる.</summary>
	[Fact]
	public void OsewaSceneFeedsFromTheFridgeAndEvolves() {
		CreateMainCamera();
		ud.SetEventOpeningDone(true);
		// Manpuku 0 and a single unit of fridge index 11, the only food the two servings can take.
		ud.GetMogumonStatus().Manpuku[0] = 0;
		ud.AddReizoukoItemAmount(11, 1);
		System.Type ui = typeof(AppUIPlane), font = typeof(AppUIFontPlane), tex = typeof(SimpleTextureAPlane);
		foreach (var n in new[] { "TheMogumon", "MogumonEating", "MogumonLayingEggs", "MogumonRelease", "EvolutionEffect" }) {
			Obj(n, typeof(MeshRenderer), typeof(MeshFilter), typeof(MeshCollider), typeof(SsSprite)).GetComponent<SsSprite>().Animation = new SsAnimation();
		}
		GameObject.Find("TheMogumon").AddComponent<OsewaMogumonListener>();
		Obj("GaishutsuBoard", tex);
		Obj("StatusWindow", Obj("KenkouGauge", ui), Obj("ManpukuGauge", ui), Obj("KenkouNumMax", font), Obj("KenkouNumCurrent", font),
			Obj("ManpukuNumMax", font), Obj("ManpukuNumCurrent", font), typeof(StatusWindowComponent));
		Obj("MogumonParameterWindow", Obj("KenkouJoutai", ui), Obj("MogumonName", tex), Obj("ManzokuGauge", ui), Obj("ParamHome", font), Obj("ParamStamina", font),
			Obj("ParamSpicy", font), Obj("ParamSlim", font), Obj("ParamSweet", font), Obj("ParamRich", font), typeof(SimpleTexturePlane), typeof(MogumonParameterWindowComponent));
		Obj("TekuBG", Obj("Teku", font), typeof(TekuBGComponent));
		Obj("PagingButtons", Obj("SelectMogumonPrev", ui, typeof(Local.MouseEventListener)), Obj("SelectMogumonNext", ui, typeof(Local.MouseEventListener)), typeof(PagingMogumonButtonComponent));
		Obj("ItemTime", ui);
		Obj("ItemOtoku", ui);
		var reizouko = Button("Reizouko", AppUIPlane.AppUIName.ReizouClose, 120, -200, typeof(OsewaReizoukoListener));
		var agechau = Button("ButtonAgechau", AppUIPlane.AppUIName.AgechauH, -60, -100, typeof(ReizoukoDialogButton));
		var agenai = Button("ButtonAgenai", AppUIPlane.AppUIName.AgechauH, 60, -100, typeof(ReizoukoDialogButton));
		Obj("DialogButtons", agechau, agenai);
		Obj("MenuButtons", Obj("ButtonMap", typeof(GameMenuButtonComponent)), Obj("ButtonShiiku", typeof(GameMenuButtonComponent)), Obj("ButtonOmise", typeof(GameMenuButtonComponent)),
			Obj("ButtonZukan", typeof(GameMenuButtonComponent)), Obj("ButtonGuide", typeof(GameMenuButtonComponent)), typeof(GameMenuButtonsComponent));
		Obj("OsewaScene", typeof(OsewaScene));
		// Thirty frames let OsewaScene find its objects and settle before the first serving.
		Engine.RunFrames(30);

		// Opens the fridge, picks the first row, takes it out, waits for the Agechau button,
		// clicks the given buttons in order, then waits for the fridge to close and 60 more
		// frames.
		System.Action<GameObject[]> serve = buttons => {
			ClickAt(reizouko.transform.position);
			Assert.True(Engine.RunUntil(() => GameObject.Find("ReizoukoRoot") != null && GameObject.Find("ReizoukoRoot").transform.localScale.x == 1f, 60));
			ClickAt(GameObject.Find("ReizoukoCellRoot").GetComponentInChildren<ReizoukoListCellComponent>().transform.position);
			ClickAt(GameObject.Find("ButtonToridasu").transform.position);
			Assert.True(Engine.RunUntil(() => agechau.activeInHierarchy, 120));
			Engine.RunFrames(2);
			foreach (var b in buttons) ClickAt(b.transform.position);
			Assert.True(Engine.RunUntil(() => GameObject.Find("ReizoukoRoot") == null, 300));
			Engine.RunFrames(60);
		};
		serve(new[] { agenai, agechau });	// あげない の すぐ あとの あげちゃう は とどかない
		// After the refused serving the food is still in the fridge and the mogumon unchanged.
		Assert.Equal(1, ud.GetReizoukoItemAmount(11));
		Assert.Equal(0, ud.GetMogumonIndex(0));
		serve(new[] { agechau });
		// Accepting feeds the one unit and the mogumon becomes index 1 within 300 frames; the
		// fridge button returns to ReizouClose.
		Assert.True(Engine.RunUntil(() => ud.GetMogumonIndex(0) == 1, 300));
		Assert.Equal(0, ud.GetReizoukoItemAmount(11));
		Assert.Equal(AppUIPlane.AppUIName.ReizouClose, reizouko.GetComponent<AppUIPlane>().Parts);
	}
}
