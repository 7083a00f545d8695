using UnityEngine;
using Local;

// モグモン切り替えボタン（左右）: 見えていないボタンは押せない (SceneHelper.MouseProcess が隠れたものを飛ばす)
public partial class PagingMogumonButtonComponent {
	private GameObject selectMogumonPrev;
	private GameObject selectMogumonNext;
	private bool prevButtonVisible;
	private bool nextButtonVisible;

	void Awake() {
		selectMogumonPrev = MonoBehaviourHelper.FindRecursively(this, "SelectMogumonPrev");
		selectMogumonNext = MonoBehaviourHelper.FindRecursively(this, "SelectMogumonNext");
	}
}
