using UnityEngine;
using Local;

public class OsewaMogumonListener : MonoBehaviour {
	
	public OsewaMogumonClicked MogumonClicked = sender => { };
	
	private bool isClicked;
	
	public void ResetState() {
		isClicked = false;
	}
	
	#region Event listener
	private void Clicked(int i) {
		if (isClicked) return;
		if (i == 1) {
			isClicked = true;
			MogumonClicked(this);
		}
	}
	
	private void MogumonOverload(object arg) {
		Clicked(1);
	}
	#endregion
	
	// Use this for initialization
	void Awake () {
		isClicked = false;
	}

	void Start () {
	}
	
	void Update () {
		GetComponent<MeshCollider>().sharedMesh = null;
		GetComponent<MeshCollider>().sharedMesh = GetComponent<MeshFilter>().sharedMesh;
	}
	
	public delegate void OsewaMogumonClicked(OsewaMogumonListener sender);
}
