using UnityEngine;
using Local;

// モグモン切り替えボタン（左右）: 見えていないボタンは押せない
public partial class PagingMogumonButtonComponent {
	private GameObject selectMogumonPrev;
	private GameObject selectMogumonNext;
	private bool prevButtonVisible;
	private bool nextButtonVisible;

	void Awake() {
		selectMogumonPrev = MonoBehaviourHelper.FindRecursively(this, "SelectMogumonPrev");
		selectMogumonNext = MonoBehaviourHelper.FindRecursively(this, "SelectMogumonNext");
	}

	void Update() {
		selectMogumonPrev.GetComponent<MeshCollider>().enabled = prevButtonVisible;
		selectMogumonNext.GetComponent<MeshCollider>().enabled = nextButtonVisible;
	}
}
