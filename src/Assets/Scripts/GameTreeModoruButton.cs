using UnityEngine;

public class GameTreeModoruButton : SimpleTextureAPlane {
    public delegate void DClickedReceived(MonoBehaviour sender);
    public DClickedReceived ClickedReceived = delegate(MonoBehaviour sender) { };

    private bool flag;

    protected override void OnBeforeAwake() {
        flag = false;
        base.OnBeforeAwake();
    }

    public void MogumonZukanClicked(int i) {
        if (flag) {
            return;
        }
        AppAudioMasterComponent.ButtonClick();
        SourceImageTop += 48;
        flag = true;
        ClickedReceived(this);
    }
}
