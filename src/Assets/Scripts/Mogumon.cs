/*
 * Describes one monster species whose Index matches MogumonEnum. The Values setter parses the
 * evolution thresholds, the maximum fullness and the two-digit skill code. Index % 10 is the
 * position within a group of ten, and it drives both GrowLevel and isLayingEggs. GetNextEggIndex
 * draws a random number and picks the egg index for each species.
 */
using System;
using System.Xml.XPath;
using Common;

namespace Common {
	using Debug=System.Diagnostics.Debug;
};


public class Mogumon {
	
	// Mogus.xmlと一致させること.
	public enum MogumonEnum
	{
		/// <summary>
		/// No species has this value; it marks the absence of a species.
		/// </summary>
		None        = -1,

		Koromaru    = 0,
		Nyoromaru   = 1,
		Whip        = 2,
		Tsucchie    = 3,
		Cherry      = 4,
		Noppo       = 5,
		Tatsuhiko   = 6,
		
		Pathissiere = 7,
		Fusao       = 8,
		Macho       = 9,
		
		Ajimaru     = 10,
		Ajinyoro    = 11,
		Ribbon      = 12,
		Ajinoko     = 13,
		Mamarn      = 14,
		Prich       = 15,
		
		Bishokukidori	= 16,
		Okan			= 17,
		Luxure			= 18,
		
		SweetSweet		= 19,
		Bimimaru		= 20,
		Biminyoro		= 21,
		Korobon			= 22,
		Gurunoko		= 23,
		Poccha			= 24,
		Bimitaro		= 25,
		Taberyu			= 26,
		Mogushinbo		= 27,
		
		MasterMogu		= 28,
		KingMogu		= 29,
		Cololon			= 30,
		Nyoroko			= 31,
		SweetPepper		= 32,
		Tsuchiko		= 33,
		Mauve			= 34,
		Tastings		= 35,
		Dora			= 36,
		Smokey			= 37,
		
		Gastro			= 38,
		QueenMogu		= 39
	};
	
	public int Index;
	public string Name;
	public string Image;
	public int EvoHome;
	public int EvoSlim;
	public int EvoStamina;
	public int EvoSweet;
	public int EvoSpicy;
	public int EvoRich;
	public int ManpukuMax;
	public int NextEvoIndex;
	public int NextSpecialEvoIndex;
	public int ExAttribute;
	public string Text;

	/// <summary>
	/// With fewer than nine fields, everything stays unchanged; the special evolution is always the
	/// next index, so 5 gives 6.
	/// </summary>
	public string Values
	{
		set {
			string[] array = value.Split(',');
			if (array.Length < 9) {
				return;
			}
			EvoHome = int.Parse(array[0]);
			EvoSlim = int.Parse(array[1]);
			EvoStamina = int.Parse(array[2]);
			EvoSweet = int.Parse(array[3]);
			EvoSpicy = int.Parse(array[4]);
			EvoRich = int.Parse(array[5]);
			ManpukuMax = int.Parse(array[6]);
			NextEvoIndex = int.Parse(array[7]);
			NextSpecialEvoIndex = NextEvoIndex+1;

			ExAttribute = int.Parse(array[8]);

		}
	}

	/// <summary>
	/// Positions 6 to 9 lay eggs, for example Index 16 gives 6, which is true; positions 0 to 5 do
	/// not.
	/// </summary>
	public bool isLayingEggs() {
		int innerIdx = Index % 10;
		if (innerIdx <  6) { return false; }
		if (innerIdx < 10) { return true; }
		
		return false;
	}

	public int GetNextEggIndex(bool unlockFlag) {
		// r is compared against cumulative thresholds below 100, so with Luxure, r below 40 gives
		// 0, 40 to 79 gives 10, and anything else gives 20.
		int r = RandomUtil.GetMTRandomDX(100);

		switch (Index) {
		case (int)MogumonEnum.Tatsuhiko:
		case (int)MogumonEnum.Pathissiere:
			return 0;
			
		case (int)MogumonEnum.Fusao:
			if (r < 50) return 0;
			return 10;

		case (int)MogumonEnum.Macho:
			if (r < 30) return 0;
			return 10;

		case (int)MogumonEnum.Bishokukidori:
		case (int)MogumonEnum.Okan:
			if (r < 50) return 0;
			return 10;

		case (int)MogumonEnum.Luxure:
			if (r < 40) return 0;
			if (r < 80) return 10;
			return 20;

		case (int)MogumonEnum.SweetSweet:
		case (int)MogumonEnum.Taberyu:
		case (int)MogumonEnum.Mogushinbo:
			if (r < 30) return 0;
			if (r < 65) return 10;
			return 20;

		case (int)MogumonEnum.MasterMogu:
			if (r < 25) return 0;
			if (r < 60) return 10;
			return 20;

		case (int)MogumonEnum.KingMogu:
			// unlockFlag matters only for KingMogu; without it, 30 is never returned.
			if (!unlockFlag) {
				if (r < 10) return 0;
				if (r < 55) return 10;
				return 20;
			}
			if (r < 10) return 0;
			if (r < 20) return 10;
			if (r < 40) return 20;
			return 30;
		
		case (int)MogumonEnum.Dora:
		case (int)MogumonEnum.Smokey:
			if (r < 10) return 0;
			if (r < 20) return 10;
			if (r < 40) return 20;
			return 30;
			
		case (int)MogumonEnum.Gastro:
		case (int)MogumonEnum.QueenMogu:
			if (r < 5) return 0;
			if (r < 10) return 10;
			if (r < 30) return 20;
			return 30;
		}

		// Species not listed above always give egg index 0.
		return 0;
	}

	// SK欄を持っているか
	public bool HasSkill() {
		return ExAttribute != 0;
	}

	/*
	 * SK欄を取得する 
	 * (enum)0 - (enum)1
	 */
	public int GetSkillId(int no) {
		// 未定義の場合は0を返すものとする(無作用)
		switch(no) {
		case 0:
			// The two digits of ExAttribute are two skills, so 23 gives 3 for slot 0 and 2 for
			// slot 1.
			return ExAttribute % 10;
		case 1:
			return ExAttribute / 10;
		}
		return 0;
	}

	/// <summary>
	/// Position 0 gives 0, positions 1 and 2 give 1, positions 3 to 5 give 2, and positions 6 to 9
	/// give 3, which are the egg-laying positions; for example, Index 24 gives 2.
	/// </summary>
	public int GrowLevel {
		get {
			int innerIdx = Index % 10;

			if (innerIdx <  1) { return 0; }
			if (innerIdx <  3) { return 1; }
			if (innerIdx >= 6) { return 3; }
			
			return 2;
		}
	}
}
