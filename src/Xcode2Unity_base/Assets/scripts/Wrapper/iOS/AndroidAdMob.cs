using UnityEngine;

public class AndroidAdMob  {
#region fields
	const string className = "jp.co.talroto.Mogumon.LocalMogumonExtActivity";
	static bool latestState;
#endregion fields

	static AndroidAdMob (){
		latestState = false;
	}

	public AndroidAdMob (){
	}

	public static void SetShowAdsWithoutBG( bool b ){
		AdBgComponent.SetVisible( false );

		AndroidJavaClass cs = new AndroidJavaClass( className );
		cs.CallStatic( "setShowAds", b );

		latestState = b;
	}

	public static void SetShowAds( bool b ){
		AdBgComponent.SetVisible( b );

		AndroidJavaClass cs = new AndroidJavaClass( className );
		cs.CallStatic( "setShowAds", b );

		latestState = b;
	}

	public static void HideAds(){
		AndroidJavaClass cs = new AndroidJavaClass( className );
		cs.CallStatic( "setShowAds", false );
	}

	public static void RestoreAds(){
		AndroidJavaClass cs = new AndroidJavaClass( className );
		cs.CallStatic( "setShowAds", latestState );
	}

	/// <summary>
	/// マナーモードかどうかを取得します
	/// </summary>
	/// <returns>The slent mode.</returns>
	public static int GetSlentMode()
	{
		AndroidJavaClass cs = new AndroidJavaClass( className );
		return cs.CallStatic<int>( "mannerMode" );
	}
}
