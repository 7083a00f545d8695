using System;
using UnityEngine;
using Local;
using Application = UnityEngine.Application;

public class ReizoukoListCellComponent : MonoBehaviour {
	#region Local data
	private Texture2D iconTex;
	private TextMesh ListName, ListAmount;
	private SimpleAlphaTextureAPlane RIcon;
	private SimpleAlphaPlane cellBody;
	#endregion
	
	#region Local properties & fields
	public bool IsBlankCell;
	public int ItemIndex;
	public bool EmptyFlag;
	
	public string TabemonoName {
		set {
			var o = this.ListName;
			var flag = o.renderer.enabled;
			if (!flag) o.renderer.enabled = true;
			o.text = value;
			var drawName = value;
			var parentScale = o.transform.parent.parent.parent.localScale.x;
			while (o.renderer.bounds.size.x / parentScale > 200f) {
				drawName = drawName.Substring(0, drawName.Length - 1);
				o.text = drawName + "...";
			}
			if (!flag) o.renderer.enabled = false;
		}
	}
	
	public int TabemonoAmount {
		set {
			var format = GameDataInstance.TryLoad().CurrentApplicationData.GetString("mode01ItemBoxView.count");
			ListAmount.text = string.Format(format, value);
		}
	}
	
	public int TabemonoIndex {
		set {
			var thumbnail = RIcon;
			thumbnail.CurrentTexture = iconTex;
			thumbnail.SourceImageWidth = 64;
			thumbnail.SourceImageHeight = 40;
			thumbnail.SourceImageTop = ((value - 1) / 8) * 40;
			thumbnail.SourceImageLeft = ((value - 1) % 8) * 64;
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
			RIcon.BaseColorAlpha = value;
			cellBody.Alpha = value;
		}
	}
	#endregion
	
	#region Monobehavior messages
	void Awake() {
		iconTex = LocalResourceManager.Load("Drawable/FoodThumbnails/food_thumbnails") as Texture2D;
		ListName = MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "ReizoukoListName");
		ListAmount = MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "ReizoukoListAmount");
		RIcon = MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "ReizoukoIcon");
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
		RIcon.renderer.enabled = false;
		cellBody.renderer.enabled = false;
	}
	
	public void ClearContents() {
		ListName.text = string.Empty;
		ListAmount.text = string.Empty;
		RIcon.CurrentTexture = null;
	}
	
	public void RestoreContents() {
		if (EmptyFlag) return;
		ListName.renderer.enabled = true;
		ListAmount.renderer.enabled = true;
		RIcon.renderer.enabled = true;
		cellBody.renderer.enabled = true;
	}
	#endregion
}
