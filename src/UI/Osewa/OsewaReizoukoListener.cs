/*
 * Switches a Reizouko button between open and closed. Clicked plays the open sound, notifies
 * ButtonClicked, swaps the plane art, shifts it 4 units left and starts the ReizoukoRoot
 * animation. CloseReizouko reverses the art and the shift, and isOpen turns repeated calls into
 * no-ops.
 */
using System;
using UnityEngine;
using Local;
using LocalDelegate;
using Application = UnityEngine.Application;

public class OsewaReizoukoListener : MonoBehaviour {
	public LocalHandler ButtonClicked = sender => { };
	private bool isOpen;
	private AppAudioMasterComponent am;
	
	void Awake() {
		am = AppAudioMasterComponent.TryLoad();
		isOpen = false;
	}
	
	public void CloseReizouko() {
		if (!isOpen) return;
		am.PlayReizoukoClose();
		GetComponent<AppUIPlane>().Parts = AppUIPlane.AppUIName.ReizouClose;
		GetComponent<AppUIPlane>().ApplyCore();
		var pos = transform.localPosition;
		pos.x += 4f;
		transform.localPosition = pos;
		isOpen = false;
	}
	
	private void openReizoukoRoot() {
		var rrc = LocalHelper.FindComponentInObject<ReizoukoRootComponent>("ReizoukoRoot");
		rrc.ResetButtons();
		// The buttons are reset first, and the animation flag is set only after a 0.1 second wait.
		MonoBehaviourHelper.Wait(this, 0.1f, () => { rrc.IsAnimationActive = true; });
	}
	
	public void Clicked(int i) {
		if (isOpen) return;
		am.PlayReizoukoOpen();
		ButtonClicked(this);
		GetComponent<AppUIPlane>().Parts = AppUIPlane.AppUIName.ReizouOpen;
		GetComponent<AppUIPlane>().ApplyCore();
		var pos = transform.localPosition;
		pos.x -= 4f;
		transform.localPosition = pos;
		isOpen = true;
		openReizoukoRoot();
	}
}
