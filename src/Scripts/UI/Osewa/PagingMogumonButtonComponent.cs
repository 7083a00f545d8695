/*
 * Write-only properties that show or hide the previous and next button renderers and keep the
 * flag.
 */
using UnityEngine;
using Local;

public partial class PagingMogumonButtonComponent : MonoBehaviour {
	public bool PrevButtonVisible {
		set { selectMogumonPrev.renderer.enabled = value; prevButtonVisible = value; }
	}
	
	public bool NextButtonVisible {
		set { selectMogumonNext.renderer.enabled = value; nextButtonVisible = value; }
	}
}
