/*
 * Runs the guide menu. Input is handled only in the Menu state. Opening a page spawns the contents
 * dialog and slides it in together with the menu. The dialog's back action slides both back out,
 * then destroys the dialog and returns to Menu.
 */
using UnityEngine;

public class GuideMenuComponent : MonoBehaviour {
    enum LocalState {
        None,
        Menu,
    }

    private LocalState state;
    public System.Action OnModoruClicked = delegate { };

    void callContents(int id) {
        // Setting None makes Update ignore menu clicks and the back key while the page is open.
        state = LocalState.None;
        var positionOnCamera = new Vector3(320, 0, -700);
        var goContents = Local.MonoBehaviourHelper.InstantiateFromResource("Prefabs/Dialogs/GuideContentsObjects",
            positionOnCamera);
        goContents.GetComponent<GuideContentsComponent>().SetGuideNo(id);
        goContents.GetComponent<GuideContentsComponent>().OnModoruClicked = () => {
            // This finish callback is set before ReverseSliding starts, so it runs when the
            // dialog's slide back ends.
            goContents.GetComponent<Slider>().OnSlidingFinished = () => {
                state = LocalState.Menu;
                Local.MonoBehaviourHelper.DestroySafety(goContents);
                // Releases assets that nothing references any more after the dialog is destroyed,
                // such as its page texture.
                Resources.UnloadUnusedAssets();
            };
            this.GetComponent<Slider>().ReverseSliding();
            goContents.GetComponent<Slider>().ReverseSliding();
        };

        this.GetComponent<Slider>().StartSliding();
        goContents.GetComponent<Slider>().StartSliding();
    }
    void procModoru() {
        AppAudioMasterComponent.ButtonClick();
        OnModoruClicked();
    }

    void Awake() {
        state = LocalState.Menu;
    }

    /// <summary>
    /// Early return keeps menu input from reaching the menu while a page is showing.
    /// </summary>
    void Update() {
        if (state != LocalState.Menu) {
            return;
        }

        Local.SceneHelper.MouseProcess(this, "GuideMenuClicked");
        if (LocalSceneBase.CheckBackKeyDownOnce()) {
            procModoru();
        }
    }
}
