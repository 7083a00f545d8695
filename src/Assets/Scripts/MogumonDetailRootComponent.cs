/*
 * Shows one Mogumon's encyclopedia detail. Awake loads the application and user data. Start picks
 * the Japanese or _us texture for the back button and the background. Setting TargetMogumonIndex
 * fills in the name and description, shows or hides the healthy and unhealthy images by their
 * discovery flags, and wires the back button so its click is passed out through
 * ModoruButtonClicked. Update handles pointer input and the back key only while the slider is not
 * sliding, and the back key goes through the same one-shot click as a tap on the button.
 */
using UnityEngine;

/// <summary>
/// モグモンの図鑑詳細ルートに付与
/// </summary>
public class MogumonDetailRootComponent : MonoBehaviour {
    ApplicationData ad;
    UserData ud;
    Slider slider;
    /// <summary>
    /// It starts as an empty delegate, so invoking it with no subscriber does nothing.
    /// </summary>
    public GameTreeModoruButton.DClickedReceived ModoruButtonClicked = delegate { };

    void ModoruButtonReceived(MonoBehaviour sender) {
        ModoruButtonClicked(sender);
    }
    void procModoru() {
        // Pressing the back key simulates a MOUSE_DOWN on the back button. That gives the same
        // sound, the same sprite shift and the same one-shot guard as a tap.
        Local.TransformHelper.FindChildComponent<MogumonZukanModoruButton>(transform, "ModoruButton")
            .MogumonZukanClicked(Local.SceneHelper.MOUSE_DOWN);
    }

    void Awake() {
        ad = GameDataInstance.TryLoad().CurrentApplicationData;
        ud = AppHelper.GetUserData();
        slider = GetComponent<Slider>();
    }
    // Use this for initialization
    void Start() {
        // One texture serves as both the back button's and the background's image.
        Texture2D tex = (Application.systemLanguage == SystemLanguage.Japanese)
            ? LocalResourceManager.Load("Drawable/Dictionary/dic_chara01") as Texture2D
            : LocalResourceManager.Load("Drawable/Dictionary/dic_chara01_us") as Texture2D;

        Local.MonoBehaviourHelper.FindChildComponentRecursively<MogumonZukanModoruButton>(this, "ModoruButton").CurrentTexture = tex;
        Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleTexturePlane>(this, "MogumonDetailBG").CurrentTexture = tex;
    }

    public void SetLeftBlackMarginVisible(bool visible) {
        var margin = Local.TransformHelper.FindChildComponent<BlackMarginComponent>(transform, "BlackMargin");
        margin.SetLeftMarginVisible(visible);
    }

    public int TargetMogumonIndex {
        set {
            // When the data failed to load, nothing is updated and the back button is not wired.
            if (ad == null) return;
            Mogumon mogumon = ad.GetMogumonData(value);

            Local.TransformHelper.FindChildComponent<TextMesh>(transform, "MogumonName").text = mogumon.Name;
            // KingMogu with the event unlocked takes its description from the "sceneMode03a.moguo"
            // string instead of the Mogumon's own text.
            if (value == (int)Mogumon.MogumonEnum.KingMogu && ud.IsEventFirstUnlocked()) {
                Local.TransformHelper.FindChildComponent<TextMesh>(transform, "MogumonDescription")
                    .text = Local.StringHelper.ReplaceSpecialChar(ad.GetString("sceneMode03a.moguo"));
            }
            else {
                Local.TransformHelper.FindChildComponent<TextMesh>(transform, "MogumonDescription")
                    .text = Local.StringHelper.ReplaceSpecialChar(mogumon.Text);
            }

            // The healthy image uses variant 0 and the unhealthy image uses variant 1 of the same
            // character path. A texture is loaded only when its flag is set, and otherwise the
            // renderer is just hidden.
            if (ud.GetMogumonDiscoverFlag(value)) {
                Local.TransformHelper.FindChildComponent<SimpleTextureAPlane>(transform, "MogumonGoodStateImage")
                    .SetTexture2DFromResources(ProgramData.CreateCharaResourcePath(mogumon.Image, 0));
                Local.MonoBehaviourHelper.FindRecursively(this, "MogumonGoodStateImage").renderer.enabled = true;
            }
            else {
                Local.MonoBehaviourHelper.FindRecursively(this, "MogumonGoodStateImage").renderer.enabled = false;
            }

            if (ud.GetFukenkouMogumonDiscoverFlag(value)) {
                Local.TransformHelper.FindChildComponent<SimpleTextureAPlane>(transform, "MogumonBadStateImage")
                    .SetTexture2DFromResources(ProgramData.CreateCharaResourcePath(mogumon.Image, 1));
                Local.MonoBehaviourHelper.FindRecursively(this, "MogumonBadStateImage").renderer.enabled = true;
            }
            else {
                Local.MonoBehaviourHelper.FindRecursively(this, "MogumonBadStateImage").renderer.enabled = false;
            }

            // The back button's ClickedReceived is replaced only here, so it forwards clicks only
            // once an index has been set.
            Local.TransformHelper.FindChildComponent<MogumonZukanModoruButton>(transform, "ModoruButton")
                    .ClickedReceived = ModoruButtonReceived;
        }
    }

    public void Update() {
        if (!slider.IsSliding) {
            // The message name matches the private handler on MogumonZukanModoruButton.
            Local.SceneHelper.MouseProcess(this, "MogumonDetailClicked");
            if (LocalSceneBase.CheckBackKeyDownOnce()) {
                procModoru();
            }
        }
    }
}
