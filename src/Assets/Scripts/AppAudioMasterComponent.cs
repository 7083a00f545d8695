/*
 * Plays game sound effects and jingles from one persistent audio object. TryLoad finds that object
 * by name or creates it from a prefab. Awake collects its child AudioSources into two indexed
 * arrays, and the Play methods map named sounds to slots. Timed sequences run as coroutines on
 * this component, and every play is skipped unless AndroidAdMob.GetSlentMode() returns 0.
 */
using UnityEngine;
using System.Collections;
using Local;

public class AppAudioMasterComponent : MonoBehaviour {
	
	public const string AppAudioMasterName = "AppAudioMaster";

	public static AppAudioMasterComponent TryLoad(){
	
		var obj = GameObject.Find(AppAudioMasterName);
		// Renaming the new instance lets later Find calls return it instead of creating another
		// one.
		if(obj == null){
			var asset = Resources.Load("Prefabs/AudioMaster", typeof(AppAudioMasterComponent));
			var instance = Instantiate(asset) as AppAudioMasterComponent; 
			instance.name = AppAudioMasterName;
			return instance;	
		}else{
		
			return obj.GetComponent<AppAudioMasterComponent>();	
		}	
	}
	
	public static void ButtonClick(){
		var master = AppAudioMasterComponent.TryLoad();
		master.PlayButtonClick();
	}
	
	public static void SeisanClick(){
		var master = AppAudioMasterComponent.TryLoad();
		master.PlaySeisan();
	}
	
	AudioSource[] as_jngs;
	AudioSource[] as_ses;
	
	void Awake(){
	
		// Kept across scene loads, so TryLoad keeps finding the same object.
		DontDestroyOnLoad(this);
		
		this.as_jngs = new AudioSource[6];
		for(int i = 0; i < 6; i++){	
			// D2 pads to two digits, giving AudioJNG00 through AudioJNG05 here and AudioSE00
			// through AudioSE13 below.
			var name = string.Format("AudioJNG{0:D2}", i);
			as_jngs[i] = MonoBehaviourHelper.FindChildComponentRecursively<AudioSource>(this, name);	
		}
		this.as_ses = new AudioSource[14];
		for(int i = 0; i < 14; i++){	
			var name = string.Format("AudioSE{0:D2}", i);
			as_ses[i] = MonoBehaviourHelper.FindChildComponentRecursively<AudioSource>(this, name);	
		}
	}
	
	/// <summary>
	/// Converts frames to seconds at 30 frames per second: wait(22f) is about 0.73 s and wait(15f)
	/// is 0.5 s.
	/// </summary>
	static WaitForSeconds wait(float frames){
		return new WaitForSeconds(frames/30f);
	}

	/* SE */
	
	public void PlayButtonClick(){
		this.PlaySE(0);
	}
	
	public void PlayReizoukoOpen(){
		this.PlaySE(2);
	}
	
	public void PlayReizoukoClose(){
		this.PlaySE(3);
	}
	
	public void PlayYobirin(){
		this.PlaySE(13);
	}
	
	public void PlaySeisan(){
		this.PlaySE(1);
	}
	
	public void PlayHeart(){
		this.PlayJNG(3);
	}
	
	public void PlayEating(){
		this.PlaySE(9);
	}
	
	public void PlayTamago(){
		this.PlayJNG(4);
	}
	
	public void PlayNigasu(){
		this.PlayJNG(5);
	}
	
	/* SE Sequence */
	public void PlayEggBreaking(){
		// Each call starts its own coroutine, so repeated calls overlap instead of restarting the
		// sequence.
		StartCoroutine(this.eggBreaking());	
	}
	
	IEnumerator eggBreaking(){
		this.PlaySE(6);
		yield return wait(22f);
		this.PlaySE(7);
	}
	
	public void PlayCracker(){
		StartCoroutine(this.cracker());
	}
	
	IEnumerator cracker(){
		this.PlaySE(10);
		yield return wait(15f);
		this.PlaySE(10);
		yield return wait(6f);
		// Sound 11 and jingle 2 start together, 21 frames (0.7 s) after the first sound 10.
		this.PlaySE(11);
		this.PlayJNG(2);
	}
	
	public void PlayFoodCancel(){
		StartCoroutine(foodCancel());
	}
	
	IEnumerator foodCancel(){
		yield return wait(14f);
		this.PlaySE(12);		
	}
	
	public void PlayEvolution(){
		StartCoroutine(evolution());
	}
	
	IEnumerator evolution(){
		PlaySE(5);
		yield return wait(20f);
		PlayJNG(0);
	}
	
	public void PlaySpecialEvolution(){
		StartCoroutine(specialEvolution());
	}
	
	IEnumerator specialEvolution(){
		PlaySE(5);
		yield return wait(20f);
		PlayJNG(1);
	}

	/* JNG */
	
	public void PlayJNG(int i){
		
		// i must be 0 to 5 for jingles (0 to 13 in PlaySE), or the array access throws.
		if(AndroidAdMob.GetSlentMode() == 0){
			this.as_jngs[i].Play();	
		}		
	}
	
	public void PlaySE(int i){
		if(AndroidAdMob.GetSlentMode() == 0){
			this.as_ses[i].Play();
		}		
	}
	
}
