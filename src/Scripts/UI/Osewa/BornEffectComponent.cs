/*
 * Plays a fade sequence driven by Update as a state machine. The Slider slides, then the text
 * plane fades in, OnScreenBlackOuted runs and unused assets are unloaded. The text fades out after
 * 0.5 seconds, and a second slide ends with OnScreenEnded and state End. States None,
 * ScreenFadingIn and End do nothing each frame while coroutines and slider callbacks move the
 * sequence on.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;
using Local;

public class BornEffectComponent : MonoBehaviour {
	private LocalState state;
	private Slider slider;
	private SimpleAlphaTextureAPlane textPlane;
	/// <summary>
	/// Fades step 0.0625 per frame from this value, so starting at 0 takes 16 frames each way.
	/// </summary>
	public float TextAlpha;
	private AsyncOperation ao;
	
	public Action OnScreenBlackOuted = () => { };
	public Action OnScreenEnded = () => { };
	
	#region Monobehaviour messages
	void Awake() {
		slider = GetComponent<Slider>();
		textPlane = MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "BornBlackText");
		textPlane.AlphaValue = 0f;
	}
	
	void Start() {
		Texture2D tex;
		if (Application.systemLanguage != SystemLanguage.Japanese) {
			tex = LocalResourceManager.Load("Drawable/Osewa/bornblack_us") as Texture2D;
		} else { 
			tex = LocalResourceManager.Load("Drawable/Osewa/bornblack") as Texture2D;
		}
		textPlane.CurrentTexture = tex;
		state = LocalState.Initial;
	}
	
	void Update() {
		switch (state) {
		case LocalState.Initial:
			state = LocalState.ScreenFadingIn;
			slider.OnSlidingFinished = () => {
				slider.ResetEvents();
				StartCoroutine(FadeInText());
			};
			slider.StartSliding();
			state = LocalState.ScreenFadingIn;
			break;
			
		case LocalState.Wait:
			OnScreenBlackOuted();
			Resources.UnloadUnusedAssets();
			state = LocalState.Wait2;
			break;
		case LocalState.Wait2:
			// State goes to None right after, so the delayed fade-out is scheduled once.
			MonoBehaviourHelper.Wait(this, 0.5f, () => {
				StartCoroutine(FadeOutText());
			});
			state = LocalState.None;
			break;
			
		case LocalState.ScreenFadingOut:
			// After this slide, state End leaves Update idle.
			slider.OnSlidingFinished = () => {
				OnScreenEnded();
				slider.ResetEvents();
				state = LocalState.End;
			};
			slider.StartSliding();
			state = LocalState.None;
			break;
		}
	}
	#endregion
	
	#region Local functions
	private IEnumerator FadeInText() {
		while (TextAlpha < 1f) {
			TextAlpha += 0.0625f;
			textPlane.AlphaValue = TextAlpha;
			yield return null;
		}
		state = LocalState.Wait;
	}
	
	private IEnumerator FadeOutText() {
		while (TextAlpha > 0f) {
			TextAlpha -= 0.0625f;
			textPlane.AlphaValue = TextAlpha;
			yield return null;
		}
		state = LocalState.ScreenFadingOut;
	}
	#endregion
	
	private enum LocalState {
		None,
		Initial,
		ScreenFadingIn,
		TextFadingIn,
		Wait,
		Wait2,
		TextFadingOut,
		ScreenFadingOut,
		End,
	}
}
