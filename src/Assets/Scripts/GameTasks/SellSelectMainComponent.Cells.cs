using UnityEngine;
using System.Collections;
using Local;

public partial class SellSelectMainComponent
{
	// 表示領域を埋めるセルの数とセルの間隔
	private const int minCells = 4;
	private const float cellHeight = 64.0f;

	protected override void onAwake ()
	{
		base.onAwake ();
		this.ud = AppHelper.GetUserData ();
		this.ad = AppHelper.GetApplicationData ();
		this.teku = this.FindChildComponentRecursively<TekuBGAlphaComponent>("TekuBG");
		this.thisPlane = this.GetComponent<SimpleAlphaTextureAPlane>();
		this.button = this.FindChildComponentRecursively<SimpleAlphaTextureAPlane>("SellSelectShuuryouButton");
		this.bg = this.FindChildComponentRecursively<SimpleAlphaPlane>("SellSelectListBG");
		this.message = this.FindChildComponentRecursively<TextMesh>("SellSelectMessage");
		this.pfCell = LocalResourceManager.Load("Prefabs/Dialogs/SellSelectCell");
		this.pfAmount = LocalResourceManager.Load("Prefabs/Dialogs/SellSelectAmount");
		this.list = new ArrayList();
		this.cellList = new ArrayList();
		// One frame of the slide from InitialPosition to TermPosition: a 100-unit gap over 10
		// steps moves 10 per frame.
		this.diff = (this.TermPosition - this.InitialPosition) / (float)this.steps;
		this.createListItems(false);
	}

	// 持っている特別なアイテムのセルを作る（足りない分は空のセル）
	private void createListItems (bool isReset)
	{
		// Old cells are destroyed first, so new positions start again at 170.
		if (isReset) {
			foreach (GameObject go in this.list) {
				go.DestroySafety();
			}
			this.list.Clear();
			this.cellList.Clear();
		}
		int[] amounts = this.ud.GetSpecialItemData().SpecialItemAmount;
		// Slots below 14 are never listed.
		for (int i = 14; i < amounts.Length; i++) {
			// Items the user holds none of get no cell.
			if (amounts[i] == 0) {
				continue;
			}
			SellSelectCellComponent cell = this.addCell();
			cell.SetCellInfo(i, amounts[i], this.ad);
			// セルへの入力を onCellMouseEvent (id, 動き) へ渡す
			MouseEventListener listener = cell.gameObject.AddComponent<MouseEventListener>();
			listener.Message = "SellSelectClicked";
			listener.Target = this.gameObject;
			listener.Method = "onCellMouseEvent";
			listener.EveryEvent = true;
			// Argument carries the item id into onCellMouseEvent.
			listener.Argument = i;
		}
		// Empty cells pad the list up to minCells, so list is never empty below.
		while (this.list.Count < minCells) {
			this.addCell().ClearContents();
		}
		this.goTopOne = this.list[0] as GameObject;
		this.goBottomOne = this.list[this.list.Count - 1] as GameObject;
	}

	private SellSelectCellComponent addCell ()
	{
		GameObject go = Instantiate(this.pfCell) as GameObject;
		go.transform.parent = this.transform;
		// Cells stack down from y 170 by 64, so the fourth cell sits at -22.
		go.transform.localPosition = new Vector3(0, 170.0f - cellHeight * this.list.Count, -1.0f);
		this.list.Add(go);
		SellSelectCellComponent cell = go.GetComponent<SellSelectCellComponent>();
		this.cellList.Add(cell);
		return cell;
	}
}
