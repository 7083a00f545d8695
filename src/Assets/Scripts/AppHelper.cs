/*
 * Provides shortcuts to the game data singleton and helpers that run a black screen fade over a
 * scene. Each fade instantiates the Fader prefab and sets its SimpleAlphaPlane to black at a
 * starting alpha. It then registers a completion callback and queues the fade start once on the
 * scene's late update.
 */
using UnityEngine;
using System;

public static class AppHelper {
	
	public static ApplicationData GetApplicationData(){
		return GameDataInstance.TryLoad().CurrentApplicationData;
	}
	
	public static UserData GetUserData(){
		return GameDataInstance.TryLoad().CurrentData;
	}
	
	public static GamePlayingData GetPlayingData(){
		return GameDataInstance.TryLoad().PlayingData;
	}
	
	public static void CallFadeIn(LocalSceneBase scene){
		CallFadeIn(scene, null);
	}
	
	public static void CallFadeIn(LocalSceneBase scene, Action onFinished){
	
		/* FadeはLateUpdateで開始 */
		var faderPrefab = LocalResourceManager.Load("Prefabs/Fader");
		var Fader = GameObject.Instantiate(faderPrefab) as GameObject;
		var FadePlane = Fader.GetComponent<SimpleAlphaPlane>();
		
		FadePlane.CurrentColor = Color.black;
		// Starts fully opaque. Once the fade-in finishes, the fader is destroyed before onFinished
		// runs.
		FadePlane.Alpha = 1F;
		FadePlane.OnFadingFinished = delegate(){
		
			Local.MonoBehaviourHelper.DestroySafety(Fader);
			
			if(onFinished != null){
				onFinished();	
			}
		};
		
		scene.AddOnLateUpdateOnceProc(delegate(){
		
			FadePlane.StartFadeIn();
		});
	}
	
	public static void CallFadeOut(LocalSceneBase scene){
		CallFadeOut(scene, null);
	}
	
	public static void CallFadeOut(LocalSceneBase scene, Action onFinished){
		
		/* FadeはLateUpdateで開始 */
		var faderPrefab = LocalResourceManager.Load("Prefabs/Fader");
		var Fader = GameObject.Instantiate(faderPrefab) as GameObject;
		var FadePlane = Fader.GetComponent<SimpleAlphaPlane>();
		
		FadePlane.CurrentColor = Color.black;
		// The fader is never destroyed here, so the black plane stays in the scene after fading
		// out.
		FadePlane.Alpha = 0F;
		FadePlane.OnFadingFinished = delegate(){
			
			if(onFinished != null){
				onFinished();	
			}
		};
		
		scene.AddOnLateUpdateOnceProc(delegate(){
		
			FadePlane.StartFadeOut();
		});
	}
	
	public static void CallFadeOutAndDestroy(LocalSceneBase scene, Action onFinished){
	
		/* FadeはLateUpdateで開始 */
		var faderPrefab = LocalResourceManager.Load("Prefabs/Fader");
		var Fader = GameObject.Instantiate(faderPrefab) as GameObject;
		var FadePlane = Fader.GetComponent<SimpleAlphaPlane>();
		
		FadePlane.CurrentColor = Color.black;
		FadePlane.Alpha = 0F;
		FadePlane.OnFadingFinished = delegate(){
			
			if(onFinished != null){
				onFinished();	
			}
			
			// The fader is destroyed 0.1 s after onFinished returns, using a wait that runs on the
			// scene.
			Local.MonoBehaviourHelper.Wait(scene, 0.1F, delegate(){
				Local.MonoBehaviourHelper.DestroySafety(Fader);
			});
		};
		
		scene.AddOnLateUpdateOnceProc(delegate(){
		
			FadePlane.StartFadeOut();
		});
	}
	
	public static string ToStatusString(this int status){
		// Values of 20 and above show as "X": 25 gives "X" and 19 gives "19". Negative values
		// print as they are, for example "-3".
		if(status >= 20){
			return "X";	
		}else{
			return status.ToString();
		}
	}
}
