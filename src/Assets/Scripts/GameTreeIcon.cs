/*
 * Builds the icon by loading a thumbnail texture chosen by the icon's enum value, then runs the
 * base build.
 */
using UnityEngine;

public class GameTreeIcon : SimpleTextureAPlane {
    public Mogumon.MogumonEnum IconMogumonName = Mogumon.MogumonEnum.None;
    public int IconPage;

    protected override void buildCore() {
        // The enum's integer value is padded to two digits, so a value of 7 gives mogu07_3.
        string path = string.Format("Drawable/CharaThumbnails/mogu{0:D2}_3", (int)IconMogumonName);
        SetTexture2DFromResources(path);
        base.buildCore();
    }
}
