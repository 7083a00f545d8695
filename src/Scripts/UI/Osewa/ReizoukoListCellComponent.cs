/*
 * Drives one row of an item list. Awake caches the child name and amount text, the icon plane and
 * the cell background, and the write-only properties then fill them in. EmptyFlag blocks colour,
 * alpha and restore updates, so an empty row stays hidden after HideContents.
 */
using System;
using UnityEngine;
using Local;
using Application = UnityEngine.Application;

public class ReizoukoListCellComponent : MonoBehaviour {
	#region Local data
	private Texture2D iconTex;
	private TextMesh ListName, ListAmount;
	private SimpleAlphaTextureAPlane icon;
	private SimpleAlphaPlane cellBody;
	#endregion
	
	#region Local properties & fields
	public bool IsBlankCell;
	public int ItemIndex;
	public bool EmptyFlag;
	
	public string TabemonoName {
		set {
			// The renderer is enabled while the name is measured, and its previous state is put
			// back at the end.
			var wasVisible = ListName.renderer.enabled;
			if (!wasVisible) ListName.renderer.enabled = true;
			ListName.text = value;
			var drawName = value;
			var parentScale = ListName.transform.parent.parent.parent.localScale.x;
			// Drops one character per pass and appends "..." until the width, divided by the scale
			// three parents up, is at most 200. For example, at scale 0.5 the rendered width must
			// fall to 100.
			while (ListName.renderer.bounds.size.x / parentScale > 200f) {
				drawName = drawName.Substring(0, drawName.Length - 1);
				ListName.text = drawName + "...";
			}
			if (!wasVisible) ListName.renderer.enabled = false;
		}
	}
	
	public int TabemonoAmount {
		set {
			// The amount is inserted into a format string looked up by key.
			var format = GameDataInstance.TryLoad().CurrentApplicationData.GetString("mode01ItemBoxView.count");
			ListAmount.text = string.Format(format, value);
		}
	}
	
	public int TabemonoIndex {
		set {
			icon.CurrentTexture = iconTex;
			icon.SourceImageWidth = 64;
			icon.SourceImageHeight = 40;
			// Icons sit in an 8-column grid of 64x40 cells, indexed from 1. Index 10 gives row 1
			// and column 1, so top is 40 and left is 64.
			icon.SourceImageTop = ((value - 1) / 8) * 40;
			icon.SourceImageLeft = ((value - 1) % 8) * 64;
		}
	}
	
	public Color CellColor {
		set {
			if (EmptyFlag) return;
			cellBody.CurrentColor = value;
		}
	}
	
	public float AllAlphaValue {
		set {
			if (EmptyFlag) return;
			ListName.SetRenderColorAlpha(value);
			ListAmount.SetRenderColorAlpha(value);
			icon.BaseColorAlpha = value;
			cellBody.Alpha = value;
		}
	}
	#endregion
	
	#region Monobehavior messages
	void Awake() {
		iconTex = LocalResourceManager.Load("Drawable/FoodThumbnails/food_thumbnails") as Texture2D;
		ListName = MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "ReizoukoListName");
		ListAmount = MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "ReizoukoListAmount");
		icon = MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "ReizoukoIcon");
		cellBody = MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaPlane>(this, "ReizoukoListCell");
		IsBlankCell = false;
	}
	
	void Update() {
	}
	#endregion
	
	#region Public methods
	public void HideContents() {
		ListName.renderer.enabled = false;
		ListAmount.renderer.enabled = false;
		icon.renderer.enabled = false;
		cellBody.renderer.enabled = false;
	}
	
	/// <summary>
	/// Empties the text and the icon texture without changing visibility.
	/// </summary>
	public void ClearContents() {
		ListName.text = string.Empty;
		ListAmount.text = string.Empty;
		icon.CurrentTexture = null;
	}
	
	public void RestoreContents() {
		if (EmptyFlag) return;
		ListName.renderer.enabled = true;
		ListAmount.renderer.enabled = true;
		icon.renderer.enabled = true;
		cellBody.renderer.enabled = true;
	}
	#endregion
}
