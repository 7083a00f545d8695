/*
 * Shows one row of the sell list. Awake finds the row's plane, icon and two text meshes.
 * SetCellInfo fills them for an item id and count, ClearContents blanks the row, and AlphaValue
 * fades every part together.
 */
using UnityEngine;
using Local;

public class SellSelectCellComponent : MonoBehaviour
{
	private SimpleAlphaPlane thisPlane;
	private SimpleAlphaTextureAPlane itemIcon;
	private TextMesh itemName;
	private TextMesh itemAmount;

	public float AlphaValue {
		set {
			this.thisPlane.Alpha = value;
			this.itemIcon.AlphaValue = value;
			TextMeshHelper.SetRenderColorAlpha ( this.itemName, value );
			TextMeshHelper.SetRenderColorAlpha ( this.itemAmount, value );
		}
	}
	
	private void Awake ()
	{
		this.thisPlane = this.GetComponent<SimpleAlphaPlane>();
		this.itemIcon = this.FindChildComponentRecursively<SimpleAlphaTextureAPlane>("SellSelectCellIcon");
		this.itemName = this.FindChildComponentRecursively<TextMesh>("SellSelectCellName");
		this.itemAmount = this.FindChildComponentRecursively<TextMesh>("SellSelectCellAmount");
	}

	public void ClearContents ()
	{
		MonoBehaviourHelper.SetRenderVisible(this.itemIcon, false);
		this.itemName.text = string.Empty;
		this.itemAmount.text = string.Empty;
	}
	
	public void SetCellInfo (int id, int amount, ApplicationData ad)
	{
		// Ids 14, 16, 17 and 18 show another id's icon cell, as in SellSelectAmountComponent; the
		// name still comes from the original id.
		int alt_id = id;
		switch (alt_id) {
		case 14:
			alt_id = 18;
			break;
		case 16:
			alt_id = 17;
			break;
		case 17:
			alt_id = 14;
			break;
		case 18:
			alt_id = 16;
			break;
		}
        // Id 17 maps to 14, giving top (13/8)*32 = 32 and left (13%8)*32 = 160 in the 8-column
        // atlas.
        this.itemIcon.SourceImageTop = (alt_id - 1) / 8 * 32;
        this.itemIcon.SourceImageLeft = (alt_id - 1) % 8 * 32;
		GameItem item = ad.GetGameItem(id);
		this.itemName.text = item.Name;
		this.itemAmount.text = string.Format(ad.GetString("mode00ItemShopView.count"), amount);
	}
}
