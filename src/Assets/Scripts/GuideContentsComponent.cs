/*
 * Shows one guide page: SetGuideNo loads that page's texture into the GuideContents child, and
 * Update passes mouse input on and turns the back key into a click sound plus OnModoruClicked.
 */
using UnityEngine;

public class GuideContentsComponent : MonoBehaviour {
    /// <summary>
    /// The empty default delegate lets procModoru call it without checking for null.
    /// </summary>
    public System.Action OnModoruClicked = delegate { };

    public void SetGuideNo(int id) {
        var tex = LocalResourceManager.Load(ProgramData.CreateGuideResourcePath(id)) as Texture2D;
        Local.MonoBehaviourHelper.FindChildComponentRecursively<GuideContentsPlane>(this, "GuideContents").CurrentTexture = tex;
    }

    void procModoru() {
        AppAudioMasterComponent.ButtonClick();
        OnModoruClicked();
    }

    void Update () {
        Local.SceneHelper.MouseProcess(this, "GuideContentsClicked");
        if (LocalSceneBase.CheckBackKeyDownOnce()) {
            procModoru();
        }
    }
}
