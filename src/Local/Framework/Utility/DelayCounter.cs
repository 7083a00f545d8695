/*
 * Save writes into a ring of size slots, and count is the total saved. Latest averages the newest
 * min(count, n, size) values, while MaxAbsValue scans the filled slots and keeps the sign.
 * Example: size 5, n 3, saves 1, 2, 3, -4: Latest is (-4 + 3 + 2) / 3 = 1/3, MaxAbsValue is -4.
 */
namespace Local {
	/// <summary>
	/// ドラッグの最近の移動量: size 個を覚え, Latest は直近 n 個の平均 (遅れてついてくる),
	/// MaxAbsValue は覚えている中で絶対値の最も大きいもの (離したときの勢い).
	/// </summary>
	public class DelayCounter {
		private float[] values;
		private int n;
		private int count;

		public DelayCounter(int size, int n) {
			values = new float[size];
			this.n = n;
		}

		public void Reset() {
			count = 0;
		}

		public void Save(float v) {
			values[count % values.Length] = v;
			count++;
		}

		public float Latest {
			get {
				int m = System.Math.Min(System.Math.Min(count, n), values.Length);
				float sum = 0f;
				for (int i = 1; i <= m; i++) {
					sum += values[(count - i) % values.Length];
				}
				return m == 0 ? 0f : sum / m;
			}
		}

		public float MaxAbsValue {
			get {
				float max = 0f;
				for (int i = 0; i < System.Math.Min(count, values.Length); i++) {
					if (System.Math.Abs(values[i]) > System.Math.Abs(max)) {
						max = values[i];
					}
				}
				return max;
			}
		}
	}
}
