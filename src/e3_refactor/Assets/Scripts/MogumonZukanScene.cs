using UnityEngine;
using System.Collections;
using Local;

public class MogumonZukanScene : MonoBehaviour 
{
	static readonly Vector3[] IconPosition;
	Slider		slider;
	GameObject parentTreeMap;
	ArrayList iconsArray;
	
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
	
    public GameTreeModoruButton.DClickedReceived ModoruButtonClicked = (sender) => {};
	
	public void 
	SetAutoFocusMode(bool b, int pos){
		GameObject.Find( "TreeMap" ).GetComponent< GameTreeMap >().
			SetAutoFocusMode(b , pos / 10);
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
	
	public int CursorTarget {
		set {
			if(value < 0){
				LocalHelper.FindComponentInObject< MeshRenderer > ("CursorTarget").enabled = false;
				return;
			}
			
			LocalHelper.FindComponentInObject< MeshRenderer > ("CursorTarget").enabled = true;
			
			int idx1 = value % 10;
			int idx2 = value / 10;
			
			Vector3 offset = new Vector3(320 * idx2 , 0 , -50);
			GameObject.Find ( "CursorTarget" ).transform.localPosition = IconPosition [ idx1 ] + offset;
		}
	}
	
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
		GameObject.Find( "TreeMap" ).GetComponent< GameTreeMap >().SetLimitFlag(AppHelper.GetUserData());
	}

    #region Initializations

    void procModoru() {
        var modoru = TransformHelper.FindChildComponentRecursively<GameTreeModoruButton>(transform, "ModoruButton");
        modoru.MogumonZukanClicked(1);
    }

	void Start () 
	{
		TransformHelper.FindChildComponentRecursively< GameTreeModoruButton >( transform , "ModoruButton" ).ClickedReceived = ModoruButtonReceived;
		
		var lang = Application.systemLanguage;
		if (lang != SystemLanguage.Japanese) {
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

		for (int idx1 = 0; idx1 < 4; ++idx1) {
			for (int idx2 = 0; idx2 < 10; ++idx2) {
				bool discovered     = userData.GetMogumonDiscoverFlag     (idx1 * 10 + idx2);
				bool fuKenkouOshimi = userData.GetFukenkouMogumonDiscoverFlag(idx1 * 10 + idx2);
				if (!discovered && !fuKenkouOshimi) {
					continue;
				}

				var iconPosition = position + IconPosition [ idx2 ] ;
				iconPosition.x += idx1 * 320 + 480 ;

				var icon = Object.Instantiate(prefab , iconPosition , Quaternion.identity) as GameObject ;
				icon.transform.GetComponent< GameTreeIcon >().IconMogumonName = (Mogumon.MogumonEnum) (idx1 * 10 + idx2);
				
				if ( discovered == true )
					icon.transform.GetComponent< GameTreeIcon >().SourceImageLeft = 0 ;
				else
					icon.transform.GetComponent< GameTreeIcon >().SourceImageLeft = 40 ;
					
				icon.transform.GetComponent< GameTreeIcon >().IconPage = idx1;
				
				iconsArray.Add(icon.transform.GetComponent< GameTreeIcon >());
				icon.transform.parent = parentTreeMap.transform;
			}
		}
		
		ObachanMessage = GetObachanMessage();
	}
    #endregion
	
	void Update () 
	{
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
		
		int num = userData.GetDiscoveredMogumons();
		if (num < 5) {
			return appData.GetString ( "recordTreeView.talk01" );
		}
		else if (num < 10) {
			return appData.GetString ( "recordTreeView.talk05" );
		}
		else if (num < 15) {
			return appData.GetString ( "recordTreeView.talk10" );
		}
		else if (num == 15 && !userData.IsEventNormalEndingDone()) {
			return appData.GetString ( "recordTreeView.talk15" );
		}
		else if (num < 30) {
			return appData.GetString ( "recordTreeView.talk16" );
		}
		else if (num == 30 && !userData.IsEventFirstUnlocked()) {
			return appData.GetString ( "recordTreeView.talk30a" );
		}
		else if (num == 30 && userData.IsEventFirstUnlocked()) {
			return appData.GetString ( "recordTreeView.talk30b" );
		}
		else if (num < 40) {
			return appData.GetString ( "recordTreeView.talk31" );
		}
		else if (num == 40) {
			return appData.GetString ( "recordTreeView.talk40" );
		}
		return string.Empty;
	}
}
