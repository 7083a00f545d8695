/*
 * Drives the hunting status display. Awake caches the walking sprite and the hour, minute and
 * second text planes. Start puts a language-specific map texture on two planes. HuntingTimeRemain
 * splits a count of seconds across the three text fields. SetWalkingMogumon changes the sprite's
 * texture only when the resource path differs from the last one applied.
 */
using UnityEngine;

public class HuntingComponent : MonoBehaviour {
    private SsSprite walkingMogumon;
    private AppUIFontPlane timeHour;
    private AppUIFontPlane timeMinute;
    private AppUIFontPlane timeSecond;
    private string prevTexturePath;

	void Awake () {
        walkingMogumon = Local.MonoBehaviourHelper.FindChildComponentRecursively<SsSprite>(this, "WalkingMogumon");
        timeHour = Local.MonoBehaviourHelper.FindChildComponentRecursively<AppUIFontPlane>(this, "HuntingTimeHour");
        timeMinute = Local.MonoBehaviourHelper.FindChildComponentRecursively<AppUIFontPlane>(this, "HuntingTimeMinute");
        timeSecond = Local.MonoBehaviourHelper.FindChildComponentRecursively<AppUIFontPlane>(this, "HuntingTimeSecond");
	}

    // Use this for initialization
    void Start() {
        Texture2D texture = (Application.systemLanguage == SystemLanguage.Japanese)
            ? LocalResourceManager.Load("Drawable/Map/mapselect") as Texture2D
            : LocalResourceManager.Load("Drawable/Map/mapselect_us") as Texture2D;
        Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "Hakenchu").CurrentTexture = texture;
        Local.MonoBehaviourHelper.FindChildComponentRecursively<SimpleAlphaTextureAPlane>(this, "HuntingTimeRemain").CurrentTexture = texture;
        // Cleared so that the first SetWalkingMogumon call with a non-empty path applies its
        // texture.
        prevTexturePath = string.Empty;
    }

    public int HuntingTimeRemain {
        set {
            // Takes seconds: 3725 shows 1, 02 and 05. Hours are not wrapped, so 36000 shows 10.
            timeHour.Text = (value / 3600).ToString("D1");
            timeMinute.Text = ((value / 60) % 60).ToString("D2");
            timeSecond.Text = (value % 60).ToString("D2");
        }
    }

    public void SetWalkingMogumon(string imageName, int state) {
        string path = ProgramData.CreateCharaResourcePath(imageName, state);
        // Skips reloading when the same image name and state give the path already applied.
        if (prevTexturePath == path) {
            return;
        }

        SpriteStudioHelper.ApplyTextureFromResource(walkingMogumon, path);
        prevTexturePath = path;
    }

    // Update is called once per frame
    void Update() {
    }
}
