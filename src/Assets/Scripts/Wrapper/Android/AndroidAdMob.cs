/*
 * Static bridge that calls static methods on the Java class named by className, creating and
 * disposing an AndroidJavaClass on every call. latestState holds the last value passed to
 * SetShowAds or SetShowAdsWithoutBG, so RestoreAds can reapply it after HideAds, which leaves it
 * unchanged.
 */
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
		// The only difference from SetShowAds: the background is hidden here whatever b is.
		AdBgComponent.SetVisible( false );

		using AndroidJavaClass cs = new AndroidJavaClass( className );
		cs.CallStatic( "setShowAds", b );

		latestState = b;
	}

	public static void SetShowAds( bool b ){
		AdBgComponent.SetVisible( b );

		using AndroidJavaClass cs = new AndroidJavaClass( className );
		cs.CallStatic( "setShowAds", b );

		latestState = b;
	}

	public static void HideAds(){
		using AndroidJavaClass cs = new AndroidJavaClass( className );
		cs.CallStatic( "setShowAds", false );
	}

	public static void RestoreAds(){
		using AndroidJavaClass cs = new AndroidJavaClass( className );
		cs.CallStatic( "setShowAds", latestState );
	}

	/// <summary>
	/// マナーモードかどうかを取得します
	/// </summary>
	/// <returns>The slent mode.</returns>
	public static int GetSlentMode()
	{
		using AndroidJavaClass cs = new AndroidJavaClass( className );
		return cs.CallStatic<int>( "mannerMode" );
	}
}
