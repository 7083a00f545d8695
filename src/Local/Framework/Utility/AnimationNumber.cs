/*
 * SetNumber picks a fixed step that closes the gap to the new target in `frames` Update calls;
 * Update adds it and snaps to the target on overshoot, which lets IsAnimating's exact comparison
 * end. Example: frames 10, shown 0, SetNumber(25): step 2.5, then 2.5, 5 … 25.
 */
using UnityEngine;

/// <summary>
/// 表示する数: 新しい値へ frames 回の Update で数えて近づく.
/// </summary>
public class AnimationNumber {
	private int frames;
	private int currentValue;
	private float realDisplayValue;
	private float step;

	public AnimationNumber(int value, int frames) {
		this.frames = frames;
		currentValue = value;
		realDisplayValue = value;
	}

	public void SetNumber(int v) {
		SetNumber(v, false);
	}

	/// <param name="atOnce">true なら数えずにすぐその値を表示する.</param>
	public void SetNumber(int v, bool atOnce) {
		if (atOnce) {
			currentValue = v;
			realDisplayValue = v;
			return;
		}
		if (v == currentValue) {
			return;
		}
		currentValue = v;
		// The step is measured from the shown value, so a new target mid-count starts a full count
		// from where the value stands.
		step = (currentValue - realDisplayValue) / frames;
	}

	public void Update() {
		if (!IsAnimating) {
			return;
		}
		realDisplayValue += step;
		if ((step > 0f && realDisplayValue > currentValue) || (step < 0f && realDisplayValue < currentValue)) {
			realDisplayValue = currentValue;
		}
	}

	/// <summary>目標の値.</summary>
	public int CurrentValue { get { return currentValue; } }

	/// <summary>いま表示している値 (小数のまま).</summary>
	public float RealDisplayValue { get { return realDisplayValue; } }

	public int DisplayValue { get { return Mathf.RoundToInt(realDisplayValue); } }

	public bool IsAnimating { get { return realDisplayValue != currentValue; } }
}
