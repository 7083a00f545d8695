/*
 * Fills one dictionary list row by looking up its child TextMesh and SimpleTextureAPlane
 * components by name on each call. SetName and SetIcon fill the row, and ClearContents blanks it.
 */
using UnityEngine;
using Local;

public class DicMogumonListCellComponent : MonoBehaviour {
    public bool ActiveFlag = false;

    public void HideContents() {
    }
    public void RestoreContents() {
    }

    /// <summary>
    /// The D2 format pads the id to two digits, so id 7 with name "Abc" shows as "07.Abc". Ids of
    /// 100 or more print in full.
    /// </summary>
    public void SetName(int id, string name) {
        MonoBehaviourHelper.FindChildComponentRecursively<TextMesh>(this, "DicMogumonListName").text = string.Format("{0:D2}.{1}", id, name);
    }
    public void SetIcon(int mogumonIndex, int discoverState) {
        Texture2D mogumonIcon = LocalResourceManager.Load(ProgramData.CreateMogumonListIconResourcePath(mogumonIndex, discoverState)) as Texture2D;
        this.FindChildComponentRecursively<SimpleTextureAPlane>("MogumonIcon").CurrentTexture = mogumonIcon;
    }
    public void ClearContents() {
        this.FindChildComponentRecursively<SimpleTextureAPlane>("MogumonIcon").SetRenderVisible(false);
        this.FindChildComponentRecursively<TextMesh>("DicMogumonListName").text = string.Empty;
        this.FindChildComponentRecursively<TextMesh>("DicMogumonListArrow").text = string.Empty;
    }

	void Start () {
	    
	}
	
	void Update () {
	
	}
}
