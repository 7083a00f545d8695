/*
 * Shows one Mogumon's parameter window. Awake must run first: it finds the child planes and sets
 * the background by system language. SetStatusValue copies one entry from CurrentMogumonsStatus
 * into the public fields. Update then redraws everything from those fields every frame: the health
 * icon, the name image, the satisfaction gauge animated through AnimationNumber, and six numeric
 * labels. Because Update reads only the fields, setting them directly has the same effect as
 * SetStatusValue.
 */
using UnityEngine;

public class MogumonParameterWindowComponent : MonoBehaviour {
    public int MogumonIndex;
    public int KenkouJoutai;

    public int Home;
    public int Stamina;
    public int Spicy;
    public int Slim;
    public int Sweet;
    public int Rich;

    /// <summary>
    /// This property is write-only. The value is handed to the AnimationNumber, whose
    /// RealDisplayValue drives the gauge, and IsAnimating exposes the animation's own flag.
    /// </summary>
    public int Manzoku { set { manzoku.SetNumber(value); } }
    public bool IsAnimating { get { return manzoku.IsAnimating; } }

    ApplicationData ad;

    AnimationNumber manzoku;
    AppUIPlane kenkouJoutai;
    SimpleTextureAPlane mogumonName;
    AppUIFontPlane[] numbers;

    AppUIFontPlane uifHome;
    AppUIFontPlane uifStamina;
    AppUIFontPlane uifSpicy;
    AppUIFontPlane uifSlim;
    AppUIFontPlane uifSweet;
    AppUIFontPlane uifRich;

    public void SetNameAndStateVisible(bool visible) {
        Local.MonoBehaviourHelper.SetRenderVisible(kenkouJoutai, visible);
        Local.MonoBehaviourHelper.SetRenderVisible(mogumonName, visible);
    }

    void Awake () {
        manzoku = new AnimationNumber(0, 6);
        ad = GameDataInstance.TryLoad().CurrentApplicationData;

        kenkouJoutai = Local.MonoBehaviourHelper.FindChildComponentRecursively<AppUIPlane>(this, "KenkouJoutai");
        mogumonName = Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleTextureAPlane>(this, "MogumonName");
        uifHome = Local.MonoBehaviourHelper.FindChildComponentRecursively<AppUIFontPlane>(this, "ParamHome");
        uifStamina = Local.MonoBehaviourHelper.FindChildComponentRecursively<AppUIFontPlane>(this, "ParamStamina");
        uifSpicy = Local.MonoBehaviourHelper.FindChildComponentRecursively<AppUIFontPlane>(this, "ParamSpicy");
        uifSlim = Local.MonoBehaviourHelper.FindChildComponentRecursively<AppUIFontPlane>(this, "ParamSlim");
        uifSweet = Local.MonoBehaviourHelper.FindChildComponentRecursively<AppUIFontPlane>(this, "ParamSweet");
        uifRich = Local.MonoBehaviourHelper.FindChildComponentRecursively<AppUIFontPlane>(this, "ParamRich");

        // The order of this array is used only to apply the same font type to all six labels.
        numbers = new AppUIFontPlane[] { uifHome, uifStamina, uifSpicy, uifSlim, uifSweet, uifRich };

        if (Application.systemLanguage == SystemLanguage.Japanese) {
            GetComponent<SimpleTexturePlane>().SetTexture2DFromResources("Drawable/Osewa/osewabg");
        }
        else {
            GetComponent<SimpleTexturePlane>().SetTexture2DFromResources("Drawable/Osewa/osewabg_us");
        }
    }

    void Start() {
    }

    /// <summary>
    /// selectedMogumon must be a valid index into every collection of mogumonsStatus, because the
    /// same index is read from each one.
    /// </summary>
    public void SetStatusValue(int selectedMogumon, CurrentMogumonsStatus mogumonsStatus) {
        Manzoku = mogumonsStatus.Manzoku[selectedMogumon];
        MogumonIndex = mogumonsStatus.MogumonIndex[selectedMogumon];
        KenkouJoutai = mogumonsStatus.Status[selectedMogumon];
        Home = mogumonsStatus.Home[selectedMogumon];
        Slim = mogumonsStatus.Slim[selectedMogumon];
        Stamina = mogumonsStatus.Stamina[selectedMogumon];
        Sweet = mogumonsStatus.Sweet[selectedMogumon];
        Spicy = mogumonsStatus.Spicy[selectedMogumon];
        Rich = mogumonsStatus.Rich[selectedMogumon];
    }

    void Update() {
        manzoku.Update();

        // A state of 0 shows Health and any other value shows UnHealth.
        kenkouJoutai.Parts = (KenkouJoutai == 0)
            ? AppUIPlane.AppUIName.Health
            : AppUIPlane.AppUIName.UnHealth;

        // KenkouJoutai also serves as the image variant, matching the 0 (healthy) and 1
        // (unhealthy) variants of the detail screen. The texture is set again every frame.
        mogumonName.SetTexture2DFromResources(ProgramData.CreateCharaResourcePath(ad.GetMogumonData(MogumonIndex).Image, KenkouJoutai));

        mogumonName.SourceImageTop = (Application.systemLanguage == SystemLanguage.Japanese) ? 348 : 372;

        // The gauge is scaled to a maximum of 10. A display value of 7 cuts 0.3 from the right,
        // and 10 cuts nothing.
        Local.MonoBehaviourHelper
            .FindChildComponentRecursively<AppUIPlane>(this, "ManzokuGauge")
            .CutRightMargin((1f - (manzoku.RealDisplayValue / 10f)));
        
        // The choice depends on the last digit of the index. Index 23 gives 3, so Small; index 17
        // gives 7, so Normal.
        var fontType = (MogumonIndex % 10 < 6)
            ? AppUIFontPlane.AppUIFontType.Small
            : AppUIFontPlane.AppUIFontType.Normal;

        foreach (var n in numbers) {
            n.FontType = fontType;
        }

        // Values of 20 or more shift their label 12 units left. For example, Home = 25 gives -12,
        // while 19 gives 0.
        uifHome.VerticesOffsetX = (Home >= 20) ? -12 : 0;
        uifStamina.VerticesOffsetX = (Stamina >= 20) ? -12 : 0;
        uifSpicy.VerticesOffsetX = (Spicy >= 20) ? -12 : 0;
        uifSlim.VerticesOffsetX = (Slim >= 20) ? -12 : 0;
        uifSweet.VerticesOffsetX = (Sweet >= 20) ? -12 : 0;
        uifRich.VerticesOffsetX = (Rich >= 20) ? -12 : 0;

        uifHome.Text = AppHelper.ToStatusString(Home);
        uifStamina.Text = AppHelper.ToStatusString(Stamina);
        uifSpicy.Text = AppHelper.ToStatusString(Spicy);
        uifSlim.Text = AppHelper.ToStatusString(Slim);
        uifSweet.Text = AppHelper.ToStatusString(Sweet);
        uifRich.Text = AppHelper.ToStatusString(Rich);
    }
}
