using UnityEngine;

/// <summary>
/// 画面の左右の黒い余白. 左は子の "BlackLeft".
/// </summary>
public class BlackMarginComponent : MonoBehaviour {
	public void SetLeftMarginVisible(bool v) {
		transform.Find("BlackLeft").renderer.enabled = v;
	}
}
