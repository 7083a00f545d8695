/*
 * Picks the guide button texture by system language, and moves the source image's top edge by 72
 * on the first click.
 */
using UnityEngine;

public class GuideButtonPlane : SimpleTextureAPlane {
    private bool isClicking;
    protected override void OnBeforeAwake() {
        base.OnBeforeAwake();
        if (Application.systemLanguage == SystemLanguage.Japanese) {
            SetTexture2DFromResources("Drawable/Guide/guide_00");
        }
        else {
            SetTexture2DFromResources("Drawable/Guide/guide_00_us");
        }
    }

    public void Clicked() {
        // Nothing shown resets isClicking, so later clicks keep the offset at 72 and do not add
        // more.
        if (!isClicking) {
            SourceImageTop += 72;
            isClicking = true;
        }
    }
}
