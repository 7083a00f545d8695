/*
 * Exercises the dictionary, guide and opening-replay dialogs end to end: each test seeds user
 * data, instantiates a prefab, taps named children and checks the texts, textures and renderers
 * that result. Open places a dialog at x 320 and runs its Slider for twelve frames, Child finds a
 * descendant by name, and Tap clicks at that descendant's world position and then waits twelve
 * frames for the reaction. Objects closed by a tap are checked with Unity's overloaded equality,
 * under which a destroyed object compares equal to null.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DictionaryTests : EngineTest {
	public DictionaryTests() {
		// Moved from the base class's z -100 to z -1000 so the camera sits farther back than the
		// dialogs Open places at z -500.
		CreateMainCamera().transform.position = new Vector3(0, 0, -1000);
	}

	/// <summary>Instantiates a dialog where the scenes put it and lets it slide in.</summary>
	static GameObject Open(string path) {
		// Starts at x 320; the opening-replay test later expects the dialog at x 0 once a slide
		// has finished.
		GameObject go = Local.MonoBehaviourHelper.InstantiateFromResource(path, new Vector3(320, 0, -500));
		go.GetComponent<Slider>().StartSliding();
		// Twelve frames is the fixed wait these tests allow for a slide or a page change; nothing
		// polls for completion.
		Engine.RunFrames(12);
		return go;
	}

	static GameObject Child(GameObject root, string name) {
		// Passing true includes inactive descendants; if several share the name the first in
		// hierarchy order wins, and if none matches First throws InvalidOperationException.
		return root.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
	}

	static void Tap(GameObject root, string name) {
		// ClickAt spends two frames, press then release; the twelve extra frames let the dialog
		// react, open a page or destroy itself before the caller asserts.
		ClickAt(Child(root, name).transform.position);
		Engine.RunFrames(12);
	}

	static string Text(GameObject root, string name) {
		return Child(root, name).GetComponent<TextMesh>().text;
	}

	[Fact]
	public void MogumonListShowsTheDiscoveredAndOpensTheirDetail() {
		UserData ud = AppHelper.GetUserData();
		ApplicationData ad = AppHelper.GetApplicationData();
		// Index 0 is flagged with the plain setter and index 12 with the Fukenkou setter; the
		// "mogu12_2" icon and the bad-state image below are what the test expects for that second
		// kind.
		ud.SetDiscoveredMogumonFlag(0, true);
		ud.SetFukenkouDiscoveredMogumonFlag(12, true);
		GameObject dic = Open("Prefabs/Dialogs/DictionaryRoot");
		Tap(dic, "MogumonZukanButton");

		GameObject list = GameObject.Find("DicMogumonListRoot(Clone)");
		var cells = list.GetComponentsInChildren<DicMogumonListCellComponent>();
		// Ten cells exist although only two entries are discovered; the discovered ones take the
		// first cells in index order, and later cells are expected blank, as cell 2's empty name
		// and cell 9's hidden icon show.
		Assert.Equal(10, cells.Length);
		// The label is the index plus one, zero-padded to two digits, then a dot: index 0 gives
		// "01." and index 12 gives "13.".
		Assert.Equal("01." + ad.GetMogumonData(0).Name, Text(cells[0].gameObject, "DicMogumonListName"));
		Assert.Equal("13." + ad.GetMogumonData(12).Name, Text(cells[1].gameObject, "DicMogumonListName"));
		Assert.Equal("mogu12_2", Child(cells[1].gameObject, "MogumonIcon").GetComponent<SimpleTextureAPlane>().CurrentTexture.name);
		Assert.Equal("", Text(cells[2].gameObject, "DicMogumonListName"));
		Assert.False(Child(cells[9].gameObject, "MogumonIcon").renderer.enabled);

		// The click targets the cell's DicMogumonListCellBody child rather than the cell root,
		// then waits the same twelve frames as Tap.
		ClickAt(Child(cells[1].gameObject, "DicMogumonListCellBody").transform.position);
		Engine.RunFrames(12);
		GameObject detail = GameObject.Find("MogumonDetailRoot(Clone)");
		Assert.Equal(ad.GetMogumonData(12).Name, Text(detail, "MogumonName"));
		// Master text goes through ReplaceSpecialChar before display, so the raw Text field is not
		// compared directly.
		Assert.Equal(Local.StringHelper.ReplaceSpecialChar(ad.GetMogumonData(12).Text), Text(detail, "MogumonDescription"));
		// For the Fukenkou-flagged entry the good-state image is hidden and the bad-state image
		// shown with texture "mogu12b", while BlackLeft stays hidden.
		Assert.False(Child(detail, "MogumonGoodStateImage").renderer.enabled);
		Assert.True(Child(detail, "MogumonBadStateImage").renderer.enabled);
		Assert.Equal("mogu12b", Child(detail, "MogumonBadStateImage").GetComponent<SimpleTextureAPlane>().CurrentTexture.name);
		Assert.False(Child(detail, "BlackLeft").renderer.enabled);

		Tap(detail, "ModoruButton");
		// A destroyed object compares equal to null under Unity's == overload, so this checks that
		// ModoruButton closed the detail page.
		Assert.True(detail == null);
		Tap(list, "DicMogumonListModoru");
		Assert.True(list == null);
	}

	[Fact]
	public void FoodListShowsTheDiscoveredAndOpensTheirDetail() {
		UserData ud = AppHelper.GetUserData();
		// Fridge indices are zero-based and food ids one-based: fridge slots 2 and 71 correspond
		// to GetGameFood(3) and GetGameFood(72) below.
		ud.AddReizoukoItemAmount(2, 1);
		ud.AddReizoukoItemAmount(71, 1);
		GameObject dic = Open("Prefabs/Dialogs/DictionaryRoot");
		Tap(dic, "TabemonoZukanButton");

		GameObject list = GameObject.Find("TabemonoZukanListRoot(Clone)");
		// Unlike the mogumon list, one cell exists per food, 78 in all with inactive ones
		// included, and a cell's position follows its fridge index, so cells[2] and cells[71] hold
		// the two stocked foods.
		var cells = list.GetComponentsInChildren<FoodListCell>(true);
		Assert.Equal(78, cells.Length);
		GameFood food = AppHelper.GetApplicationData().GetGameFood(3);
		Assert.Equal(food.Name, Text(cells[2].gameObject, "TabemonoFoodName"));
		Assert.Equal(AppHelper.GetApplicationData().GetGameFood(72).Name, Text(cells[71].gameObject, "TabemonoFoodName"));
		var icon = Child(cells[71].gameObject, "TabemonoIcon").GetComponent<SimpleTextureAPlane>();
		Assert.Equal(new[] { 448, 320 }, new[] { icon.SourceImageLeft, icon.SourceImageTop });
		// Only the two stocked foods show a name and an icon texture; every other cell is blank.
		Assert.Equal(2, cells.Count(c => Text(c.gameObject, "TabemonoFoodName") != ""));
		Assert.Equal(2, cells.Count(c => Child(c.gameObject, "TabemonoIcon").GetComponent<SimpleTextureAPlane>().CurrentTexture != null));

		ClickAt(cells[1].transform.position);	// まだ みつけていない
		Engine.RunFrames(12);
		Assert.Null(GameObject.Find("FoodDetailPage"));
		ClickAt(cells[2].transform.position);
		Engine.RunFrames(12);
		GameObject page = GameObject.Find("FoodDetailPage");
		Assert.Equal(food.Name, Text(page, "FoodName"));
		// Sweet appears as text on an AppUIFontPlane, while Rare and Manzoku appear as star counts
		// on AppUIStarPlane.
		Assert.Equal(food.Sweet.ToString(), Child(page, "ParamLabelSweet").GetComponent<AppUIFontPlane>().Text);
		Assert.Equal(food.Rare, Child(page, "ParamStarsRare").GetComponent<AppUIStarPlane>().StarAmount);
		Assert.Equal(food.Manzoku, Child(page, "ParamStarsManzoku").GetComponent<AppUIStarPlane>().StarAmount);
		Assert.Equal(Local.StringHelper.ReplaceSpecialChar(food.Text), Text(page, "FoodDescription"));
		// The graphic's texture name is the food id padded to three digits: id 3 gives "food003".
		Assert.Equal("food003", Child(page, "FoodGraphic").GetComponent<SimpleTextureAPlane>().CurrentTexture.name);
	}

	[Fact]
	public void OpeningReplayPlaysAndTheDictionaryAnswersAgain() {
		GameObject dic = Open("Prefabs/Dialogs/DictionaryRoot");
		bool closed = false;
		// Replacing OnModoruButton lets the test see that the final ModoruButton tap reaches the
		// dictionary's close path.
		dic.GetComponent<DictionaryRootComponent>().OnModoruButton = () => closed = true;
		Tap(dic, "OpeningButton");

		GameObject scene = GameObject.Find("OpeningSceneRoot(Clone)");
		// While the opening scene runs, the dictionary has slid to x -320.
		Assert.Equal(-320, dic.transform.position.x);
		// RunUntil returns false if the condition is still unmet after 60 frames, which fails the
		// assertion instead of hanging.
		Assert.True(Engine.RunUntil(() => Child(scene, "MainImage").GetComponent<SimpleTextureAPlane>().CurrentTexture != null, 60));
		Assert.Equal("opedbg01", Child(scene, "MainImage").GetComponent<SimpleTextureAPlane>().CurrentTexture.name);
		Vector3 blank = Camera.main.WorldToScreenPoint(new Vector3(140, 200, 0));
		// Pressing on even frames and releasing on odd ones gives a tap every two frames; the loop
		// stops once the scene is destroyed and the dictionary's slide back has ended, or after
		// 3000 frames.
		for (int i = 0; i < 3000 && (scene != null || dic.GetComponent<Slider>().IsSliding); i++) {
			Input.SetMouse(blank, i % 2 == 0);
			Engine.Frame();
		}
		// Releasing and running one frame keeps the last press from carrying into the following
		// ModoruButton tap.
		Input.SetMouse(blank, false);
		Engine.Frame();
		Assert.True(scene == null);
		Assert.Equal(0, dic.transform.position.x);

		Tap(dic, "ModoruButton");
		Assert.True(closed);
	}

	[Fact]
	public void GuidePageOpensScrollsWithinItsLimitsAndReturns() {
		GameObject menu = Open("Prefabs/Dialogs/GuideMenuObjects");
		bool closed = false;
		menu.GetComponent<GuideMenuComponent>().OnModoruClicked = () => closed = true;
		Tap(menu, "GuideButton02");

		GameObject contents = GameObject.Find("GuideContentsObjects(Clone)");
		var plane = Child(contents, "GuideContents").GetComponent<GuideContentsPlane>();
		Assert.Equal("guide_02", plane.CurrentTexture.name);
		Assert.Equal(-310, plane.VerticesOffsetY);
		// Twenty steps from y -200 to 180 at 20 units each, the button held on all but the last,
		// so the drag ends with a release at y 180.
		for (int y = -200; y <= 180; y += 20) {
			Input.SetMouse(Camera.main.WorldToScreenPoint(new Vector3(0, y, 0)), y < 180);
			Engine.Frame();
		}
		// Two hundred frames let any motion after the release finish before the resting offset is
		// compared.
		Engine.RunFrames(200);
		Assert.Equal(260, plane.VerticesOffsetY);

		Tap(contents, "GuideContentsModoru");
		Assert.True(contents == null);
		// Closing the contents page brings the guide menu back to x 0.
		Assert.Equal(0, menu.transform.position.x);
		Tap(menu, "GuideMenuModoru");
		Assert.True(closed);
	}

	[Fact]
	public void KingMoguShowsItsNewTextOnceTheFirstUnlockIsDone() {
		ApplicationData ad = AppHelper.GetApplicationData();
		var detail = Local.MonoBehaviourHelper.InstantiateFromResource("Prefabs/MogumonZukan/MogumonDetailRoot").GetComponent<MogumonDetailRootComponent>();
		// Assigning TargetMogumonIndex refreshes the text at once: the assertion follows with no
		// frame run.
		detail.TargetMogumonIndex = 29;
		Assert.Equal(Local.StringHelper.ReplaceSpecialChar(ad.GetMogumonData(29).Text), Text(detail.gameObject, "MogumonDescription"));

		AppHelper.GetUserData().SetNewEggFlag();
		// The same index is assigned again after SetNewEggFlag so the description is read anew;
		// the expected text then comes from the "sceneMode03a.moguo" string instead of the
		// mogumon's own Text.
		detail.TargetMogumonIndex = 29;
		Assert.Equal(Local.StringHelper.ReplaceSpecialChar(ad.GetString("sceneMode03a.moguo")), Text(detail.gameObject, "MogumonDescription"));
	}
}
