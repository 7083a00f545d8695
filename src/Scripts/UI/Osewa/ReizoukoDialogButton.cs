/*
 * One-shot dialog button: the first click swaps the AppUIPlane part, AgechauH to AgechauSH and any
 * other starting part to AgechauST, and raises ButtonClicked; ResetButton restores the part saved
 * in Awake and re-arms it.
 */
using UnityEngine;

public class ReizoukoDialogButton : MonoBehaviour {
	public ReizoukoDialogButtonClicked ButtonClicked = sender => { };
	private bool isClicked;
	private int originalTop;
	private AppUIPlane.AppUIName originalUI;
	
	public delegate void ReizoukoDialogButtonClicked(ReizoukoDialogButton sender);
	
	void Awake() {
		isClicked = false;
		originalUI = GetComponent<AppUIPlane>().Parts;
	}
	
	public void ResetButton() {
		isClicked = false;
		GetComponent<AppUIPlane>().Parts = originalUI;
	}
	
	private void DialogButtonClicked(int i) {
		if (isClicked) return;
		isClicked = true;
		GetComponent<AppUIPlane>().Parts = originalUI == AppUIPlane.AppUIName.AgechauH ? 
			AppUIPlane.AppUIName.AgechauSH : AppUIPlane.AppUIName.AgechauST;
		ButtonClicked(this);
	}
}
