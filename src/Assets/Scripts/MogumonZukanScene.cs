/*
 * Builds and runs the encyclopedia tree screen. A static table of ten offsets lays out one page;
 * Start creates an icon for each discovered entry across four pages of ten, parents it under
 * TreeMap, picks textures by system language, places the paging dots, and sets the caption. An
 * entry index n maps to page n/10 and slot n%10, with pages 320 units apart on x. Update ignores
 * input while the slider moves, and the back key goes through the return button's click path. The
 * caption is chosen from the discovered count.
 */
using UnityEngine;
using System.Collections;
using Local;

public class MogumonZukanScene : MonoBehaviour 
{
	/// <summary>
	/// Per-slot offsets within one page, indexed by slot 0–9; page offsets are added at use.
	/// </summary>
	static readonly Vector3[] IconPosition;
	Slider		slider;
	GameObject parentTreeMap;
	ArrayList iconsArray;
	
	/// <summary>
	/// Each slot steps from an earlier one by VOFFSET (56,-28) or HOFFSET (56,28), forming columns
	/// of 1, 2, 3 and 4 icons. Slot 1 is (-480,8,-10), slot 2 (-480,64,-10), slot 5 (-424,92,-10)
	/// and slot 9 (-368,120,-10).
	/// </summary>
	static MogumonZukanScene() {
		Vector3 HOFFSET = new Vector3 ( 56 , 28 , 0);
		Vector3 VOFFSET = new Vector3 ( 56 , -28 , 0);
		IconPosition = new Vector3 [ 10 ];
		IconPosition [ 0 ] = new Vector3 ( -536, 36 , -10 );
		IconPosition [ 1 ] = IconPosition [ 0 ] + VOFFSET;
		IconPosition [ 2 ] = IconPosition [ 0 ] + HOFFSET;
		IconPosition [ 3 ] = IconPosition [ 1 ] + VOFFSET;
		IconPosition [ 4 ] = IconPosition [ 2 ] + VOFFSET;
		IconPosition [ 5 ] = IconPosition [ 2 ] + HOFFSET;
		IconPosition [ 6 ] = IconPosition [ 3 ] + VOFFSET;
		IconPosition [ 7 ] = IconPosition [ 4 ] + VOFFSET;
		IconPosition [ 8 ] = IconPosition [ 5 ] + VOFFSET;
		IconPosition [ 9 ] = IconPosition [ 5 ] + HOFFSET;
	}
	
    /// <summary>
    /// Defaults to a no-op so it can be invoked without a subscriber.
    /// </summary>
    public GameTreeModoruButton.DClickedReceived ModoruButtonClicked = (sender) => {};
	
	public void 
	SetAutoFocusMode(bool autoFocus, int mogumonIndex){
		GameObject.Find( "TreeMap" ).GetComponent< GameTreeMap >().
			SetAutoFocusMode(autoFocus , mogumonIndex / 10);
	}
	
	public void 
	SetOverlapMode(bool mode){
		if(mode){
			LocalHelper.SetRendererEnable("BlackLeft" , false);
		}else{
			LocalHelper.SetRendererEnable("BlackLeft" , true);
		}
	}
	
	public string 
	ObachanMessage {
		set {
			TransformHelper.FindChildComponentRecursively<TextMesh>(transform, "ObachanText").text = value;
		}
	}
	
	/// <summary>
	/// A negative value hides the cursor. Otherwise, for example, 23 → slot 3, page 2 →
	/// IconPosition[3] + (640,0,-50) = (216,-20,-60).
	/// </summary>
	public int CursorTarget {
		set {
			if(value < 0){
				LocalHelper.FindComponentInObject< MeshRenderer > ("CursorTarget").enabled = false;
				return;
			}
			
			LocalHelper.FindComponentInObject< MeshRenderer > ("CursorTarget").enabled = true;
			
			int slot = value % 10;
			int page = value / 10;
			
			Vector3 offset = new Vector3(320 * page , 0 , -50);
			GameObject.Find ( "CursorTarget" ).transform.localPosition = IconPosition [ slot ] + offset;
		}
	}
	
	/// <summary>
	/// Ignored while sliding. It then stops auto adjust, cuts the background, and hides icons on
	/// pages other than the current one before notifying the listener.
	/// </summary>
	void ModoruButtonReceived(MonoBehaviour sender) {
		if (!slider.IsSliding) {
			GameObject.Find( "TreeMap" ).GetComponent< GameTreeMap >().IsAutoAdjustEnable = false;
			GameObject.Find( "TreeMap" ).GetComponent< GameTreeMap >().CutBGImage();
			
			
			int curPage = parentTreeMap.GetComponent<GameTreeMap>().CurrentPage;
			foreach(GameTreeIcon icon in iconsArray){
				if(icon.IconPage != curPage){
					icon.SetRenderVisibleRecursively(false);
				}
			}
			
			ModoruButtonClicked(sender);
		}
	}
	
	void Awake() {
		slider = GetComponent< Slider >();
		// The tree map's limit flag is set from user data before Start creates any icons.
		GameObject.Find( "TreeMap" ).GetComponent< GameTreeMap >().SetLimitFlag(AppHelper.GetUserData());
	}

    #region Initializations

    /// <summary>
    /// Feeds a mouse-down into the return button so the back key takes the same path as a click.
    /// </summary>
    void procModoru() {
        var modoru = TransformHelper.FindChildComponentRecursively<GameTreeModoruButton>(transform, "ModoruButton");
        modoru.MogumonZukanClicked(Local.SceneHelper.MOUSE_DOWN);
    }

	void Start () 
	{
		TransformHelper.FindChildComponentRecursively< GameTreeModoruButton >( transform , "ModoruButton" ).ClickedReceived = ModoruButtonReceived;
		
		// Non-Japanese systems use the _us texture sheet for the background, button and all four
		// paging dots.
		if (Application.systemLanguage != SystemLanguage.Japanese) {
			TransformHelper.FindChildComponentRecursively< SimpleTexturePlane > ( transform , "MainBG" ).SetTexture2DFromResources("Drawable/Tree/tree00_us"); 
			TransformHelper.FindChildComponentRecursively< GameTreeModoruButton > ( transform , "ModoruButton" ).SetTexture2DFromResources("Drawable/Tree/tree00_us"); 
			TransformHelper.FindChildComponentRecursively< SimpleTextureAPlane > ( transform , "PagingDot01" ).SetTexture2DFromResources("Drawable/Tree/tree00_us"); 
			TransformHelper.FindChildComponentRecursively< SimpleTextureAPlane > ( transform , "PagingDot02" ).SetTexture2DFromResources("Drawable/Tree/tree00_us"); 
			TransformHelper.FindChildComponentRecursively< SimpleTextureAPlane > ( transform , "PagingDot03" ).SetTexture2DFromResources("Drawable/Tree/tree00_us"); 
			TransformHelper.FindChildComponentRecursively< SimpleTextureAPlane > ( transform , "PagingDot04" ).SetTexture2DFromResources("Drawable/Tree/tree00_us"); 
		} else 
		{
			TransformHelper.FindChildComponentRecursively< SimpleTexturePlane > ( transform , "MainBG" ).SetTexture2DFromResources("Drawable/Tree/tree00"); 
			TransformHelper.FindChildComponentRecursively< GameTreeModoruButton > ( transform , "ModoruButton" ).SetTexture2DFromResources("Drawable/Tree/tree00"); 
			TransformHelper.FindChildComponentRecursively< SimpleTextureAPlane > ( transform , "PagingDot01" ).SetTexture2DFromResources("Drawable/Tree/tree00"); 
			TransformHelper.FindChildComponentRecursively< SimpleTextureAPlane > ( transform , "PagingDot02" ).SetTexture2DFromResources("Drawable/Tree/tree00"); 
			TransformHelper.FindChildComponentRecursively< SimpleTextureAPlane > ( transform , "PagingDot03" ).SetTexture2DFromResources("Drawable/Tree/tree00"); 
			TransformHelper.FindChildComponentRecursively< SimpleTextureAPlane > ( transform , "PagingDot04" ).SetTexture2DFromResources("Drawable/Tree/tree00"); 
		}

        var position = transform.position;
        var userData = GameDataInstance.TryLoad().CurrentData;

        // Until the event is unlocked, three dots sit 22 units apart around x=0 and the fourth is
        // hidden. Afterwards, four dots span -33 to 33.
        if (!userData.IsEventFirstUnlocked()) {
            TransformHelper.FindChildComponentRecursively<SimpleTextureAPlane>(transform, "PagingDot01").transform.localPosition =
                new Vector3(-22.0f, -128.0f, -50.0f);
            TransformHelper.FindChildComponentRecursively<SimpleTextureAPlane>(transform, "PagingDot02").transform.localPosition =
                new Vector3(  0.0f, -128.0f, -50.0f);
            TransformHelper.FindChildComponentRecursively<SimpleTextureAPlane>(transform, "PagingDot03").transform.localPosition = 
                new Vector3( 22.0f, -128.0f, -50.0f);
            TransformHelper.FindChildComponentRecursively<SimpleTextureAPlane>(transform, "PagingDot04").SetRenderVisible(false);
        }
        else {
            TransformHelper.FindChildComponentRecursively<SimpleTextureAPlane>(transform, "PagingDot01").transform.localPosition =
                new Vector3( -33.0f, -128.0f, -50.0f);
            TransformHelper.FindChildComponentRecursively<SimpleTextureAPlane>(transform, "PagingDot02").transform.localPosition =
                new Vector3( -11.0f, -128.0f, -50.0f);
            TransformHelper.FindChildComponentRecursively<SimpleTextureAPlane>(transform, "PagingDot03").transform.localPosition = 
                new Vector3(  11.0f, -128.0f, -50.0f);
            TransformHelper.FindChildComponentRecursively<SimpleTextureAPlane>(transform, "PagingDot04").transform.localPosition =
                new Vector3(  33.0f, -128.0f, -50.0f);
        }

        parentTreeMap = GameObject.Find("TreeMap");
		GameObject prefab = LocalResourceManager.Load("Prefabs/MogumonZukan/MoguIcon") as GameObject;
		iconsArray = new ArrayList();

		// Covers entry indices 0–39 and skips any entry with neither discovery flag set.
		for (int page = 0; page < 4; ++page) {
			for (int slot = 0; slot < 10; ++slot) {
				bool discovered         = userData.GetMogumonDiscoverFlag     (page * 10 + slot);
				bool fukenkouDiscovered = userData.GetFukenkouMogumonDiscoverFlag(page * 10 + slot);
				if (!discovered && !fukenkouDiscovered) {
					continue;
				}

				// Page p is shifted p*320+480 on x from the object's position. For example, page 1
				// slot 0 lands at position.x - 536 + 800 = position.x + 264.
				var iconPosition = position + IconPosition [ slot ] ;
				iconPosition.x += page * 320 + 480 ;

				var icon = Object.Instantiate(prefab , iconPosition , Quaternion.identity) as GameObject ;
				icon.transform.GetComponent< GameTreeIcon >().IconMogumonName = (Mogumon.MogumonEnum) (page * 10 + slot);
				
				// SourceImageLeft 0 for a normal discovery, 40 when only the fukenkou flag is set.
				if ( discovered == true )
					icon.transform.GetComponent< GameTreeIcon >().SourceImageLeft = 0 ;
				else
					icon.transform.GetComponent< GameTreeIcon >().SourceImageLeft = 40 ;
					
				icon.transform.GetComponent< GameTreeIcon >().IconPage = page;
				
				iconsArray.Add(icon.transform.GetComponent< GameTreeIcon >());
				// Parented to TreeMap so the icons move with it, and kept in iconsArray for
				// per-page hiding.
				icon.transform.parent = parentTreeMap.transform;
			}
		}
		
		ObachanMessage = GetObachanMessage();
	}
    #endregion
	
	void Update () 
	{
		// No clicks or back key are handled while the slider animates.
		if( slider.IsSliding)
			return;
	
		SceneHelper.MouseProcess ( this , "MogumonZukanClicked" );
		if (LocalSceneBase.CheckBackKeyDownOnce()) {
			procModoru();
		}
	}
	
	static string 
	GetObachanMessage() {
		var data = GameDataInstance.TryLoad();
		var userData = data.CurrentData;
		var appData = data.CurrentApplicationData;
		
		int discoveredCount = userData.GetDiscoveredMogumons();
		if (discoveredCount < 5) {
			return appData.GetString ( "recordTreeView.talk01" );
		}
		else if (discoveredCount < 10) {
			return appData.GetString ( "recordTreeView.talk05" );
		}
		else if (discoveredCount < 15) {
			return appData.GetString ( "recordTreeView.talk10" );
		}
		else if (discoveredCount == 15 && !userData.IsEventNormalEndingDone()) {
			return appData.GetString ( "recordTreeView.talk15" );
		}
		else if (discoveredCount < 30) {
			return appData.GetString ( "recordTreeView.talk16" );
		}
		else if (discoveredCount == 30 && !userData.IsEventFirstUnlocked()) {
			return appData.GetString ( "recordTreeView.talk30a" );
		}
		else if (discoveredCount == 30 && userData.IsEventFirstUnlocked()) {
			return appData.GetString ( "recordTreeView.talk30b" );
		}
		else if (discoveredCount < 40) {
			return appData.GetString ( "recordTreeView.talk31" );
		}
		else if (discoveredCount == 40) {
			return appData.GetString ( "recordTreeView.talk40" );
		}
		return string.Empty;
	}
}
