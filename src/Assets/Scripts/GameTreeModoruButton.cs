/*
 * Acts as a one-shot button. The first click plays the click sound, moves the sprite source 48
 * down, sets isClicked and raises ClickedReceived. isClicked is only cleared in OnBeforeAwake, so
 * later clicks do nothing.
 */
using UnityEngine;

public class GameTreeModoruButton : SimpleTextureAPlane {
    public delegate void DClickedReceived(MonoBehaviour sender);
    public DClickedReceived ClickedReceived = delegate(MonoBehaviour sender) { };

    private bool isClicked;

    protected override void OnBeforeAwake() {
        isClicked = false;
        base.OnBeforeAwake();
    }

    public void MogumonZukanClicked(int evt) {
        if (isClicked) {
            return;
        }
        AppAudioMasterComponent.ButtonClick();
        SourceImageTop += 48;
        isClicked = true;
        ClickedReceived(this);
    }
}
