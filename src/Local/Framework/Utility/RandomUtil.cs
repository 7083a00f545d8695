/*
 * One 624-word state serves the whole process. It is seeded from Environment.TickCount and
 * regenerated whenever all its words are used. Outputs are mapped into ranges by remainder:
 * GetMTRandomDX(6) gives 1 to 6, and CheckMTRandomD100(30) is true when that 1 to 100 roll is at
 * most 30, so 0 is never true and 100 always is.
 */
using System;

/// <summary>
/// メルセンヌ・ツイスタ (MT19937) による乱数.
/// </summary>
public static class RandomUtil {
	private const int N = 624;
	private const int M = 397;
	private static readonly uint[] mt = new uint[N];
	private static int mti = N + 1;

	static RandomUtil() {
		Init((uint)Environment.TickCount);
	}

	private static void Init(uint seed) {
		mt[0] = seed;
		for (mti = 1; mti < N; mti++) {
			mt[mti] = (uint)(1812433253u * (mt[mti - 1] ^ (mt[mti - 1] >> 30)) + (uint)mti);
		}
	}

	private static uint NextUInt() {
		lock (mt) {
			if (mti >= N) {
				for (int k = 0; k < N; k++) {
					uint y = (mt[k] & 0x80000000u) | (mt[(k + 1) % N] & 0x7fffffffu);
					mt[k] = mt[(k + M) % N] ^ (y >> 1) ^ ((y & 1) != 0 ? 0x9908b0dfu : 0u);
				}
				mti = 0;
			}
			uint r = mt[mti++];
			r ^= r >> 11;
			r ^= (r << 7) & 0x9d2c5680u;
			r ^= (r << 15) & 0xefc60000u;
			r ^= r >> 18;
			return r;
		}
	}

	/// <summary>0 から n - 1 まで.</summary>
	public static int GetMTRandomInt(int n) {
		// n must be at least 1; with 0 the remainder throws DivideByZeroException.
		return (int)(NextUInt() % (uint)n);
	}

	/// <summary>n 面のサイコロ: 1 から n まで.</summary>
	public static int GetMTRandomDX(int n) {
		return GetMTRandomInt(n) + 1;
	}

	/// <summary>percent % の確率で true.</summary>
	public static bool CheckMTRandomD100(int percent) {
		return GetMTRandomDX(100) <= percent;
	}
}
