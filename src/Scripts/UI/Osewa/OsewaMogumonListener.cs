/*
 * Fires MogumonClicked once per press, on a mouse-down event or through MogumonOverload, and then
 * ignores every later event until ResetState clears the latch.
 */
using UnityEngine;
using Local;

public class OsewaMogumonListener : MonoBehaviour {
	
	public OsewaMogumonClicked MogumonClicked = sender => { };
	
	private bool isClicked;
	
	public void ResetState() {
		isClicked = false;
	}
	
	#region Event listener
	private void Clicked(int evt) {
		if (isClicked) return;
		if (evt == SceneHelper.MOUSE_DOWN) {
			isClicked = true;
			MogumonClicked(this);
		}
	}
	
	private void MogumonOverload(object arg) {
		Clicked(SceneHelper.MOUSE_DOWN);
	}
	#endregion
	
	// Use this for initialization
	void Awake () {
		isClicked = false;
	}

	void Start () {
	}
	
	void Update () {
		// Clearing the mesh first makes the collider rebuild from the filter's current mesh each
		// frame.
		GetComponent<MeshCollider>().sharedMesh = null;
		GetComponent<MeshCollider>().sharedMesh = GetComponent<MeshFilter>().sharedMesh;
	}
	
	public delegate void OsewaMogumonClicked(OsewaMogumonListener sender);
}
