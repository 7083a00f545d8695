/*
 * One-shot button: a click moves SourceImageTop 56 below its Awake value and raises ButtonClicked,
 * ignoring later clicks; SetEnable(false) gives that look without the event, and SetEnable(true)
 * restores both.
 */
using UnityEngine;

public class ReizoukoButton : MonoBehaviour {
	public ReizoukoButtonClicked ButtonClicked = sender => { };
	private bool isClicked;
	private int originalTop;
	
	public delegate void ReizoukoButtonClicked(ReizoukoButton sender);
	
	void Awake() {
		isClicked = false;
		originalTop = GetComponent<SimpleAlphaTextureAPlane>().SourceImageTop;
	}
	
	public void SetEnable(bool e) {
		isClicked = !e;
		GetComponent<SimpleAlphaTextureAPlane>().SourceImageTop = e ? originalTop : originalTop + 56;
	}
	
	private void ClickedOnReizouko(int i) {
		if (isClicked) return;
		isClicked = true;
		GetComponent<SimpleAlphaTextureAPlane>().SourceImageTop += 56;
		ButtonClicked(this);
	}
}
