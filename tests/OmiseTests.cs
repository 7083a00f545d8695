/*
 * Tests the shop: buying through a hand-built OmiseMain, the daily line-up kept in UserData and
 * the food draw. CreateOmiseMain puts under the shop background, by name, the audio sources, food
 * planes, labels and Kacchau button the component looks up, and wires each click to a root handler
 * with the message OmiseItemClicked. Tap passes the press frame's input with that message itself,
 * then releases and waits ten frames.
 */
using System.Linq;
using System.Reflection;
using Local;
using UnityEngine;
using Xunit;

public class OmiseTests : EngineTest {
	readonly ApplicationData ad;
	readonly UserData ud;

	public OmiseTests() {
		// Both fields come from one TryLoad in the fresh data folder.
		GameDataInstance gdi = GameDataInstance.TryLoad();
		ad = gdi.CurrentApplicationData;
		ud = gdi.CurrentData;
	}

	static T Child<T>(GameObject parent, string name, float x = 0, float y = 0) where T : Component {
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go.AddComponent<T>();
	}

	// クリックを OmiseItemClicked で OmiseMain のハンドラへつなぐ (シーンで設定されるもの)
	static void Listen(Component c, GameObject target, string method) {
		var l = c.gameObject.AddComponent<MouseEventListener>();
		l.Message = "OmiseItemClicked";
		l.Target = target;
		l.Method = method;
	}

	// OmiseMainComponent が探すもの: 店の背景の下に, 名前で.
	static OmiseMainComponent CreateOmiseMain() {
		var audio = new GameObject(AppAudioMasterComponent.AppAudioMasterName);
		// Fourteen sources named AudioSE00 to AudioSE13 under the audio master's name.
		for (int i = 0; i < 14; i++) Child<AudioSource>(audio, string.Format("AudioSE{0:D2}", i));
		audio.AddComponent<AppAudioMasterComponent>();

		var root = new GameObject("OmiseMain");
		root.AddComponent<SimpleTexturePlane>();
		Child<SimpleTextureAPlane>(root, "DefaultMessage");
		Child<TextMesh>(root, "ObachanMessage");
		for (int i = 1; i <= 5; i++) {
			// Foods 1 to 5 sit at x -60, 0, 60, 120 and 180, y 100, each scaled to 40; Food2 is
			// the one at x 0.
			var food = Child<SimpleTextureAPlane>(root, "Food" + i, -120 + 60 * i, 100);
			food.VerticesScaleX = food.VerticesScaleY = 40;
			Listen(food, root, "ClickedOnFood" + i);
		}
		foreach (var name in new[] { "FoodTargetIcon", "FoodTargetExp", "FoodTargetName" }) Child<SimpleTextureAPlane>(root, name);
		foreach (var name in new[] { "FoodHome", "FoodRich", "FoodSlim", "FoodSpicy", "FoodStamina", "FoodSweet", "FoodTeku" }) Child<AppUIFontPlane>(root, name);
		Child<AppUIStarPlane>(root, "FoodManzoku");
		// Kacchau sits at (0, -100), below the foods.
		Listen(Child<AppUIPlane>(root, "Kacchau", 0, -100), root, "ClickedOnKacchau");
		Child<MeshRenderer>(root, "Obachan").gameObject.AddComponent<SsSprite>();
		return root.AddComponent<OmiseMainComponent>();
	}

	// シーンの onUpdate のように, 押したフレームの入力を "OmiseItemClicked" で届ける
	static void Tap(OmiseMainComponent main, string name) {
		Vector3 screen = Camera.main.WorldToScreenPoint(MonoBehaviourHelper.FindRecursively(main, name).transform.position);
		Input.SetMouse(screen, true);
		Engine.Frame();
		// MouseProcess is called directly on the press frame, after Engine.Frame, so the click is
		// delivered before the release.
		SceneHelper.MouseProcess(main, "OmiseItemClicked");
		Input.SetMouse(screen, false);
		Engine.RunFrames(10);
	}

	[Fact]
	public void KacchauBuysTheTappedFoodOnlyWhenTheTekuCoversItsPrice() {
		CreateMainCamera();
		ud.SetOmiseFoodItems(ad);
		OmiseMainComponent main = CreateOmiseMain();
		main.SetCurrentItems(ud.GetOmiseFoodIds());
		Engine.Frame();
		int id = ud.GetOmiseFoodId(1);
		int price = ad.GetGameFood(id).Price;
		// Sets teku to exactly one below the second food's price.
		ud.AddTeku(price - 1 - ud.GetTeku());

		Tap(main, "Food2");
		// Selecting an unaffordable food shows Kacchau with its T parts, and Kacchau then buys
		// nothing: teku, fridge slot id - 1 and line-up slot 1 stay as they were.
		Assert.Equal(AppUIPlane.AppUIName.KacchauT, main.FindChildComponentRecursively<AppUIPlane>("Kacchau").Parts);
		Tap(main, "Kacchau");
		Assert.Equal(price - 1, ud.GetTeku());
		Assert.Equal(0, ud.GetReizoukoItemAmount(id - 1));
		Assert.Equal(id, ud.GetOmiseFoodId(1));

		ud.AddTeku(1);
		Tap(main, "Food2");
		// With teku equal to the price the button shows H parts, and the purchase spends it all,
		// stocks fridge slot id - 1, marks the food discovered, empties line-up slot 1 to 0 and
		// shows the talk05 message.
		Assert.Equal(AppUIPlane.AppUIName.KacchauH, main.FindChildComponentRecursively<AppUIPlane>("Kacchau").Parts);
		Tap(main, "Kacchau");
		Assert.Equal(0, ud.GetTeku());
		Assert.Equal(1, ud.GetReizoukoItemAmount(id - 1));
		Assert.True(ud.IsFoodDiscovered(id));
		Assert.Equal(0, ud.GetOmiseFoodId(1));
		Assert.Equal(ad.GetString("sceneMode02a.talk05"), main.FindChildComponentRecursively<TextMesh>("ObachanMessage").text);
	}

	GameOmiseItems Shop() {
		// OmiseItems is private, so reflection reaches it; GetField returns null if the field is
		// missing, making GetValue throw.
		return (GameOmiseItems)typeof(UserData).GetField("OmiseItems", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ud);
	}

	[Fact]
	public void LineUpIsKeptForTheDayAndDrawnAnewTheNextDayOrForASoldSkillItem() {
		ud.SetOmiseFoodItems(ad);
		int[] lineUp = ud.GetOmiseFoodIds().ToArray();
		Assert.Equal(5, lineUp.Distinct().Count());
		// Five distinct ids between 1 and 70, and a second call the same day keeps them.
		Assert.All(lineUp, id => Assert.InRange(id, 1, 70));
		ud.SetOmiseFoodItems(ad);
		Assert.Equal(lineUp, ud.GetOmiseFoodIds());

		// 次の日: 引き直し
		Shop().LastCheck -= 24 * 60 * 60;
		ud.SetOmiseFoodItems(ad);
		Assert.NotEqual(lineUp, ud.GetOmiseFoodIds());
		Assert.Equal(5, ud.GetOmiseFoodIds().Distinct().Count());

		ud.AddTeku(100000);
		for (int i = 0; i < 5; i++) ud.BuyOmiseFood(i, ad);
		Assert.True(ud.IsOmiseAllSoldOut());

		// 修行場の品物 (15) を売ると, その日のうちでも, その種類の食事だけで引き直す
		ud.SellSpecialItem(15, 0, ad);
		// Selling special item 15 sets effect 2; the next draw keeps to ids 11 to 20 and clears
		// the effect to 0.
		Assert.Equal(2, ud.GetSpecialItemEffect());
		ud.SetOmiseFoodItems(ad);
		Assert.All(ud.GetOmiseFoodIds(), id => Assert.InRange(id, 11, 20));
		Assert.Equal(0, ud.GetSpecialItemEffect());
	}

	[Fact]
	public void DrawSkipsFoodsInTheShopAndRaritiesTheShopsWeightShutsOut() {
		// レア度 4 が二つ: 重み 10 の行ではレア度 3 以上は 0%
		int[] shop = { 9, 19, 0, 0, 0 };
		// Three hundred draws; since the shop array also holds 0, a drawn index 0 would fail as
		// well as 9 or 19.
		for (int n = 0; n < 300; n++) {
			GameFood food = OmiseItemData.DrawFood(ad, shop, 0);
			Assert.DoesNotContain(food.Index, shop);
			Assert.InRange(food.Rare, 1, 2);
		}
	}
}
