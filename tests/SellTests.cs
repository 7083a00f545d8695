/*
 * Tests for the sell dialog, driven through clicks and mouse drags the way a player would use it.
 * OpenDialog fills the held item amounts from id and amount pairs and then opens the dialog, so
 * the list is built from those amounts. Cells reads the list back as text from top to bottom, and
 * ChooseItem opens the amount dialog for one row. The first two tests check how the dialog uses
 * UserData and ApplicationData when selling, when backing out with Uranai and when nothing is
 * held; the last one calls UserData directly.
 */
using System.Linq;
using Local;
using UnityEngine;
using Xunit;

public class SellTests : EngineTest {
	UserData ud;
	ApplicationData ad;

	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own main camera for the
	/// clicks and raycasts.
	/// </summary>
	public SellTests() {
		CreateMainCamera();
	}

	// The sell dialog as MapScene opens it, with the items held.
	GameObject OpenDialog(params int[] idAndAmount) {
		ud = AppHelper.GetUserData();
		ad = AppHelper.GetApplicationData();
		// Arguments are read as pairs, so OpenDialog(21, 3, 15, 2) holds three of item 21 and two
		// of item 15; an amount of 0 is written as given.
		for (int i = 0; i < idAndAmount.Length; i += 2) {
			ud.GetSpecialItemData().SpecialItemAmount[idAndAmount[i]] = idAndAmount[i + 1];
		}
		GameObject go = MonoBehaviourHelper.InstantiateFromResource("Prefabs/Dialogs/SellSelectMainBG");
		go.GetComponent<SellSelectMainComponent>().StartDialog();
		// The dialog is given 12 frames to build its cells and finish opening before anything is
		// read or clicked.
		Engine.RunFrames(12);
		return go;
	}

	static Transform Find(Component c, string name) {
		return c.GetComponentsInChildren<Transform>().Single(t => t.name == name);
	}

	static string Text(Component c, string name) {
		return Find(c, name).GetComponent<TextMesh>().text;
	}

	// The listed cells, top down, as "name amount" (empty cells left out).
	static string[] Cells(GameObject dialog) {
		// Cells are sorted by world y, highest first, so index 0 is the top row; a cell with empty
		// name and amount joins to " " and is dropped.
		return dialog.GetComponentsInChildren<SellSelectCellComponent>()
			.OrderByDescending(c => c.transform.position.y)
			.Select(c => Text(c, "SellSelectCellName") + " " + Text(c, "SellSelectCellAmount"))
			.Where(s => s != " ").ToArray();
	}

	GameObject ChooseItem(GameObject dialog, int row) {
		var cell = dialog.GetComponentsInChildren<SellSelectCellComponent>().OrderByDescending(c => c.transform.position.y).ElementAt(row);
		ClickAt(cell.transform.position + new Vector3(40, 0, 0));
		// Single expects exactly one amount dialog, so this fails if the click opened none or
		// opened a second one. The dialog is looked up first and then given 10 frames to open.
		var amount = Object.FindObjectsOfType(typeof(SellSelectAmountComponent)).Cast<SellSelectAmountComponent>().Single();
		Engine.RunFrames(10);
		return amount.gameObject;
	}

	static void Click(GameObject dialog, string name) {
		ClickAt(Find(dialog.transform, name).position);
	}

	/// <summary>
	/// Unity's overloaded == reports a destroyed object as null, so this turns true once the amount
	/// dialog has been destroyed.
	/// </summary>
	static bool Gone(GameObject go) {
		return go == null;
	}

	[Fact]
	public void SellingChosenAmountPaysAndRebuildsTheList() {
		GameObject dialog = OpenDialog(21, 3, 15, 2);
		string n15 = ad.GetGameItem(15).Name, n21 = ad.GetGameItem(21).Name;
		// Item 15 is listed above item 21 even though 21 was set first.
		Assert.Equal(new[] { n15 + " 2こ", n21 + " 3こ" }, Cells(dialog));
		Assert.Equal(StringHelper.ReplaceSpecialChar(ad.GetString("sceneMode00a.shopInit00")), Text(dialog.transform, "SellSelectMessage"));

		GameObject amount = ChooseItem(dialog, 1);
		Assert.Equal(n21, Text(amount.transform, "SellAmountItemName"));
		Assert.Equal("1", Text(amount.transform, "SellAmount"));

		// the slider's cursor dragged past its right end
		Vector3 cursor = Find(amount.transform, "Cursor").position + new Vector3(5, 0, 0);
		// Pressing 5 units right of the cursor, moving 300 to the right while held and then
		// releasing drags the cursor past the end; the amount stops at the 3 held.
		Input.SetMouse(Camera.main.WorldToScreenPoint(cursor), true);
		Engine.Frame();
		Input.SetMouse(Camera.main.WorldToScreenPoint(cursor + new Vector3(300, 0, 0)), true);
		Engine.Frame();
		Input.SetMouse(Camera.main.WorldToScreenPoint(cursor + new Vector3(300, 0, 0)), false);
		Engine.Frame();
		int tanka = ad.GetGameItem(21).ItemTeku;
		Assert.Equal("3", Text(amount.transform, "SellAmount"));
		// The total is the amount times the item's ItemTeku, here 3 * tanka.
		Assert.Equal((3 * tanka).ToString(), Text(amount.transform, "SellAmountTotalTeku"));

		long teku = ud.GetTeku();
		Click(amount, "SellAmountButtonUcchau");
		// Selling must remove the held stock, pay 3 * tanka and rebuild the list without the sold
		// item, with the message changing to shopInit01.
		Assert.True(Engine.RunUntil(() => Gone(amount), 100));
		Assert.Equal(0, ud.GetSpecialItemAmount(21));
		Assert.Equal(teku + 3 * tanka, ud.GetTeku());
		Assert.Equal(new[] { n15 + " 2こ" }, Cells(dialog));
		Assert.Equal(StringHelper.ReplaceSpecialChar(ad.GetString("sceneMode00a.shopInit01")), Text(dialog.transform, "SellSelectMessage"));
	}

	[Fact]
	public void UranaiChangesNothingAndAnEmptyDialogSaysSo() {
		GameObject dialog = OpenDialog(21, 3);
		long teku = ud.GetTeku();
		GameObject amount = ChooseItem(dialog, 0);
		Click(amount, "SellAmountButtonUranai");
		Assert.True(Engine.RunUntil(() => Gone(amount), 100));
		Assert.Equal(3, ud.GetSpecialItemAmount(21));
		Assert.Equal(teku, ud.GetTeku());
		// Uranai closes the amount dialog without selling, so stock, teku and the list stay as
		// before.
		Assert.Single(Cells(dialog));

		// the way out: Shuuryou closes the dialog
		bool closed = false;
		dialog.GetComponent<SellSelectMainComponent>().DialogClosed = () => closed = true;
		Click(dialog, "SellSelectShuuryouButton");
		Assert.True(Engine.RunUntil(() => closed, 100));

		Object.Destroy(dialog);
		// An amount of 0 counts as not held: no cell is listed and the message is shopInit02.
		dialog = OpenDialog(21, 0);
		Assert.Empty(Cells(dialog));
		Assert.Equal(StringHelper.ReplaceSpecialChar(ad.GetString("sceneMode00a.shopInit02")), Text(dialog.transform, "SellSelectMessage"));
	}

	[Fact]
	public void SellingASkillItemSetsTheNextShopLineUp() {
		ud = AppHelper.GetUserData();
		ad = AppHelper.GetApplicationData();
		ud.GetSpecialItemData().SpecialItemAmount[15] = 1;
		// Selling item 15 sets the special item effect to 2; the next food line-up then uses only
		// ids 11 to 20 and sets the effect back to 0.
		ud.SellSpecialItem(15, 1, ad);
		Assert.Equal(2, ud.GetSpecialItemEffect());
		ud.SetOmiseFoodItems(ad);
		Assert.All(ud.GetOmiseFoodIds(), id => Assert.InRange(id, 11, 20));
		Assert.Equal(0, ud.GetSpecialItemEffect());
	}
}
