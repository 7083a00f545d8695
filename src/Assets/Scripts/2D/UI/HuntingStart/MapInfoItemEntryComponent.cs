/*
 * Fills and fades one item row of a map info list: Awake finds the icon and two text meshes among
 * the children by name, SetItemData writes an item's icon cell, name and formatted teku into them,
 * and SetAlpha fades all three together.
 */
using UnityEngine;

public class MapInfoItemEntryComponent : MonoBehaviour
{
	private SimpleAlphaTextureAPlane icon;
	private TextMesh itemName;
	private TextMesh itemTeku;
	
	public MapInfoItemEntryComponent ()
	{
	}


	public void SetAlpha(float alpha)
	{
		this.icon.AlphaValue = alpha;
		Local.TextMeshHelper.SetRenderColorAlpha(this.itemName, alpha);
		Local.TextMeshHelper.SetRenderColorAlpha(this.itemTeku, alpha);
	}
	
	public void SetItemData(GameItem item)
	{
		// The icon atlas is read as rows of 8 cells, each 32 units, counted from ImageId 1;
		// ImageId 10 gives top (9/8)*32 = 32 and left (9%8)*32 = 32.
		this.icon.SourceImageTop = (item.ImageId - 1) / 8 * 32;
		this.icon.SourceImageLeft = (item.ImageId - 1) % 8 * 32;
		this.itemName.text = item.Name;
		ApplicationData app = AppHelper.GetApplicationData();
		this.itemTeku.text = string.Format(app.GetString("mode00DispatchView.teku"), item.ItemTeku);
	}

	private void Awake ()
	{
		this.icon = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "MapInfoItemIcon");
		this.itemName = Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "MapInfoItemName");
		this.itemTeku = Local.MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "MapInfoItemTeku");
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
