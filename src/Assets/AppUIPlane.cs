/*
 * Draws one named piece of a shared UI sprite sheet on a textured plane. A static table maps each
 * AppUIName to a pixel rectangle measured from the sheet's top-left corner. ApplyCore copies the
 * rectangle chosen by Parts into the base plane's source fields, and _buildCore turns that
 * rectangle into mesh UVs. The sheet is loaded in OnBeforeAwake according to the system language,
 * but CurrentTexture stays null through Awake and Start. Only buildCore assigns the sheet before
 * building, so any earlier ApplyCore call just stores the rectangle.
 */
using UnityEngine;
using System.Collections;

public class AppUIPlane : SimpleTextureAPlane {
	/// <summary>
	/// A pixel rectangle on the sheet. Top counts downward from the image's top edge, so it runs
	/// the opposite way to UV space.
	/// </summary>
	public class TextureInfo{
		public int top;
		public int left;
		public int width;
		public int height;
		public TextureInfo(int l, int t, int w, int h){
			this.left = l;
			this.top = t;
			this.width = w;
			this.height = h;
		}
	}
	
	/// <summary>
	/// Keys are boxed AppUIName values. Every enum member, None included, gets exactly one entry
	/// here. Hashtable.Add throws during type initialization if the same key is added twice.
	/// </summary>
	public static readonly System.Collections.Hashtable info;
	
	
	static AppUIPlane(){
		info = new System.Collections.Hashtable();
		// None maps to an empty rectangle, which gives a zero-area UV region: minU equals maxU and
		// minV equals maxV.
		info.Add(AppUIName.None, new TextureInfo(0, 0, 0, 0));
		// The H, T and B variants of a button share one 64-pixel column (x = 0, 64, 128, 192, 256)
		// and differ only in row: top 0, 40 and 384.
		info.Add(AppUIName.ButtonMapH, new TextureInfo(0, 0, 64, 40));
		info.Add(AppUIName.ButtonMapT, new TextureInfo(0, 40, 64, 40));
		info.Add(AppUIName.ButtonMapB, new TextureInfo(0, 384, 64, 40));
		info.Add(AppUIName.ButtonShiikuH, new TextureInfo(64, 0, 64, 40));
		info.Add(AppUIName.ButtonShiikuT, new TextureInfo(64, 40, 64, 40));
		info.Add(AppUIName.ButtonShiikuB, new TextureInfo(64, 384, 64, 40));
		info.Add(AppUIName.ButtonOmiseH, new TextureInfo(128, 0, 64, 40));
		info.Add(AppUIName.ButtonOmiseT, new TextureInfo(128, 40, 64, 40));
		info.Add(AppUIName.ButtonOmiseB, new TextureInfo(128, 384, 64, 40));
		info.Add(AppUIName.ButtonZukanH, new TextureInfo(192, 0, 64, 40));
		info.Add(AppUIName.ButtonZukanT, new TextureInfo(192, 40, 64, 40));
		info.Add(AppUIName.ButtonZukanB, new TextureInfo(192, 384, 64, 40));
		info.Add(AppUIName.ButtonGuideH, new TextureInfo(256, 0, 64, 40));
		info.Add(AppUIName.ButtonGuideT, new TextureInfo(256, 40, 64, 40));
		info.Add(AppUIName.ButtonGuideB, new TextureInfo(256, 384, 64, 40));
		
		info.Add(AppUIName.TekuBG, new TextureInfo(320, 0, 96, 32));
		info.Add(AppUIName.MAXLabel, new TextureInfo(320, 64, 40, 16));
		info.Add(AppUIName.ReizouClose, new TextureInfo(416, 0, 56, 56));
		info.Add(AppUIName.ReizouOpen, new TextureInfo(360, 64, 64, 56));
		info.Add(AppUIName.KacchauH, new TextureInfo(440, 64, 72, 24));
		info.Add(AppUIName.KacchauT, new TextureInfo(440, 96, 72, 24));
		info.Add(AppUIName.LeftButtonBig, new TextureInfo(264, 80, 48, 48));
		info.Add(AppUIName.RightButtonBig, new TextureInfo(312, 80, 48, 48));
		info.Add(AppUIName.LeftButtonSmall, new TextureInfo(384, 144, 32, 32));
		info.Add(AppUIName.RightButtonSmall, new TextureInfo(416, 144, 32, 32));
		info.Add(AppUIName.GaugeWindow, new TextureInfo(0, 80, 184, 56));
		info.Add(AppUIName.Yobirin, new TextureInfo(448, 128, 64, 64));
		info.Add(AppUIName.AgechauH, new TextureInfo(256, 192, 128, 56));
		info.Add(AppUIName.AgechauT, new TextureInfo(256, 248, 128, 56));
		info.Add(AppUIName.AgenaiH, new TextureInfo(384, 192, 128, 56));
		info.Add(AppUIName.AgenaiT, new TextureInfo(384, 248, 128, 56));
		info.Add(AppUIName.GUIWindow, new TextureInfo(0,  320, 184, 56));
		info.Add(AppUIName.IconClockx2, new TextureInfo(0, 216, 24, 24));
		info.Add(AppUIName.IconClockx4, new TextureInfo(32, 216, 24, 24));
		info.Add(AppUIName.Iconx2, new TextureInfo(0, 240, 24, 24));
		info.Add(AppUIName.Iconx4, new TextureInfo(32, 240, 24, 24));
		info.Add(AppUIName.Ryoukou, new TextureInfo(64, 216, 56, 24));
		info.Add(AppUIName.Furyou, new TextureInfo(64, 240, 56, 24));
		info.Add(AppUIName.KenkouGauge, new TextureInfo(0, 272, 120, 8));
		info.Add(AppUIName.ManpukuGauge, new TextureInfo(0, 288, 120, 8));
		info.Add(AppUIName.ManzokuGauge, new TextureInfo(0, 304, 200, 8));
		info.Add(AppUIName.TopBottomMargin, new TextureInfo(0, 464, 320, 48));
		info.Add(AppUIName.Health, new TextureInfo(120, 216, 56, 24));
		info.Add(AppUIName.UnHealth, new TextureInfo(120, 240, 56, 24));
		info.Add(AppUIName.AgechauSH, new TextureInfo(256, 304, 128, 56));
		info.Add(AppUIName.AgechauST, new TextureInfo(384, 304, 128, 56));
		info.Add(AppUIName.MrOGoHide, new TextureInfo(176, 216, 56, 24));
		info.Add(AppUIName.MsOGoHide, new TextureInfo(176, 240, 56, 24));
	}
	
	public enum AppUIName{
		None = -1,
		ButtonMapH = 0,
		ButtonMapT = 1,
		ButtonShiikuH = 2,
		ButtonShiikuT = 3,
		ButtonOmiseH = 4,
		ButtonOmiseT = 5,
		ButtonZukanH = 6,
		ButtonZukanT = 7,
		ButtonGuideH = 8,
		ButtonGuideT = 9,
		TekuBG = 10,
		MAXLabel = 11,
		ReizouClose = 12,
		ReizouOpen = 13,
		KacchauH = 14,
		KacchauT = 15,
		LeftButtonBig = 16,
		RightButtonBig = 17,
		LeftButtonSmall = 18,
		RightButtonSmall = 19,
		GaugeWindow = 20,
		Yobirin = 21,
		AgechauH = 22,
		AgechauT = 23,
		AgenaiH = 24,
		AgenaiT = 25,
		GUIWindow = 26,
		IconClockx2 = 27,
		IconClockx4 = 28,
		Iconx2 = 29,
		Iconx4 = 30,
		Ryoukou = 31,
		Furyou = 32,
		KenkouGauge = 33,
		ManpukuGauge = 34,
		ManzokuGauge = 35,
		TopBottomMargin = 36,
		ButtonMapB = 37,
		ButtonShiikuB = 38,
		ButtonOmiseB = 39,
		ButtonZukanB = 40,
		ButtonGuideB = 41,
		Health = 42,
		UnHealth = 43,
		AgechauSH = 44,
		AgechauST = 45,
		MrOGoHide = 46,
		MsOGoHide = 47,
	}
	
	/// <summary>
	/// Selects the table entry that ApplyCore reads. Any AppUIName value is a valid key.
	/// </summary>
	public AppUIName Parts = AppUIName.None;
	/// <summary>
	/// The language-specific sheet, held from Awake until buildCore hands it to CurrentTexture.
	/// </summary>
	private Texture2D partsTexture;
	
	public void ApplyCore(){
		
		// The size lock is lifted only while the source rectangle is rewritten and the mesh
		// rebuilt, and it is set again afterwards, so ApplyCore always leaves it locked.
		this.IsSizeLocked = false;
		// The lookup boxes Parts to match the stored keys. The cast holds because every stored
		// value is a TextureInfo.
		var t = info[Parts] as TextureInfo;
		this.SourceImageTop = t.top;
		this.SourceImageLeft = t.left;
		this.SourceImageWidth = t.width;
		this.SourceImageHeight = t.height;
		
		this._buildCore();
		this.IsSizeLocked = true;
	}
	
	protected void _buildCore(){
		
		// These guards turn the rebuild into a no-op before buildCore has run. ApplyCore still
		// leaves the source fields updated for the next build.
		if(this.CurrentTexture == null){
			return;
		}
		
		if(this.currentMaterial == null){
			return;
		}
		
		this.currentMaterial.mainTexture = this.CurrentTexture;
		minU = (float)SourceImageLeft/(float)this.CurrentTexture.width;
		// V runs bottom-up while the table's top runs top-down, so the rectangle's bottom edge
		// (top + height) becomes minV. Example on a 512x512 sheet with ButtonMapT (0, 40, 64, 40):
		// minU 0, maxU 64/512 = 0.125, minV 1 - 80/512 = 0.84375, maxV 1 - 40/512 = 0.921875.
		minV = 1.0F - ((float)SourceImageTop + (float)SourceImageHeight)/(float)this.CurrentTexture.height;
		maxU = ( (float)SourceImageLeft + (float)SourceImageWidth)/(float)this.CurrentTexture.width;
		maxV = 1.0F - ((float)SourceImageTop)/(float)this.CurrentTexture.height;
		
		// Corners 0 and 1 take the lower V edge, and corners 2 and 3 take the upper one. Even
		// indices take minU and odd indices take maxU.
		meshUvs[0].x = minU;
		meshUvs[0].y = minV;
		meshUvs[1].x = maxU;
		meshUvs[1].y = minV;
		meshUvs[2].x = minU;
		meshUvs[2].y = maxV;
		meshUvs[3].x = maxU;
		meshUvs[3].y = maxV;
		
		this.setVerticesAndTrianglesToMesh();
		if(this.IsCutMargin){
			this.processCutMargin();
		}
		// UVs are pushed to the mesh last, after the vertices are set and any margin cut is done.
		this.currentMesh.uv = meshUvs;
	}
	
	protected override void reset (){
		// Looks up the rectangle before the base reset runs. While no texture is assigned, only
		// the source fields change.
		this.ApplyCore();
		base.reset ();
	}

	protected override void OnBeforeStart(){
		base.OnBeforeStart();
		// Cleared again at Start, so the sheet reaches CurrentTexture only through buildCore.
		this.CurrentTexture = null;	
	}
	
	protected override void OnBeforeAwake(){
		base.OnBeforeAwake();
		
		this.CutMarginRight = 0;
		this.CurrentTexture = null;
		
		// A Japanese system language gets ui_parts, and every other language gets ui_parts_us.
		// Both sheets are read with the same rectangle table.
		switch(Application.systemLanguage){
			case SystemLanguage.Japanese:
				this.partsTexture = LocalResourceManager.Load("Drawable/UI/ui_parts") as Texture2D;
				break;
			default:
				this.partsTexture = LocalResourceManager.Load("Drawable/UI/ui_parts_us") as Texture2D;
				break;
		}
	}
	
	protected override void buildCore ()
	{
		// The texture must be assigned before ApplyCore, because _buildCore returns early while
		// CurrentTexture is null.
		this.CurrentTexture = this.partsTexture;
		this.ApplyCore();
	}
}
