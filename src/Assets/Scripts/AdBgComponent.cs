using UnityEngine;

public class AdBgComponent : MonoBehaviour {
	
	public static void SetVisible(bool b) {
		GameObject o = GameObject.Find ("AdBG");
		if(o == null) {
			return;
		}
		o.renderer.enabled = b;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
