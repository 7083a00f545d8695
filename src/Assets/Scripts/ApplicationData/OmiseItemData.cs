/*
 * Draws one random food for a shop, weighted by what the shop already stocks. The rarities of
 * stocked foods add up to a row index into rareTable, and that row gives an acceptance percentage
 * for each rarity. Candidates are drawn again and again until one is accepted.
 */
using Common;

namespace Common {
	using Debug=System.Diagnostics.Debug;
};


public class OmiseItemData {

	// 食事のレアリティごとの重み
	private static readonly int[] rareToTableWeightTable = new int[] {
		0, 0, 2, 5, 5
	};
	
	// 食事の出現率テーブル.
	// index: [行] ... 修行場の品物を除いた食事の種類数
	// row: [列] ... 作用なし/レアリティごとの出現率
	// 数字 ... %
	private static readonly int[][] rareTable = new int[][] {
		new int[]{100, 100,100, 25,15},
		new int[]{100, 100,100, 25,15},
		new int[]{100, 100, 75, 25,15},
		new int[]{100, 100, 75, 25,15},
		new int[]{100, 100, 50, 25,15},
		new int[]{100, 100, 50,  0, 0},
		new int[]{100, 100, 25,  0, 0},
		new int[]{100, 100, 25,  0, 0},
		new int[]{100, 100,  0,  0, 0},
		new int[]{100, 100,  0,  0, 0},
		new int[]{100, 100,  0,  0, 0},
		new int[]{100, 100,  0,  0, 0},
		new int[]{100, 100,  0,  0, 0},
		new int[]{100, 100,  0,  0, 0},
		new int[]{100, 100,  0,  0, 0},
		new int[]{100, 100,  0,  0, 0},
	};
	
	/*
	 * 食事を引く.
	 * 後条件: ストックを更新しない
	 *
	 * foodType <= 0 ... all 
	 * foodType == 1~6 ... MiseFoodMenu
	 * inn
		0, あさめし
		1, おべんとう
		2, おやつ
		3, しんや
		4, やたい
		5, るーむさーびす
	 */
	public static GameFood DrawFood(ApplicationData ad, int[] shopItemState, int foodType) {
		int CurResultCount = 0;
		
		foreach(int itemId in shopItemState) {
			if (itemId <=0 ) continue;
			// Rare 1 and 2 add nothing, 3 adds 2, and 4 and 5 add 5; slots holding 0 or less count
			// as empty. For example, one rare-3 and one rare-4 food sum to 7, and that row accepts
			// rare 3 at 25% but never rare 4 or 5.
			CurResultCount += rareToTableWeightTable[ad.GetGameFood(itemId).Rare-1];
		}

		// Totals of 15 or more all share the last row.
		if (CurResultCount >= rareTable.Length) {
			CurResultCount = rareTable.Length-1;
		}

		int [] accTable = rareTable[CurResultCount];
		
		int ItemId = 0;
		
		while(true) {
			// とりあえず食事をセレクトする
			switch (foodType) {
			case 1: case 2: case 3: case 4: case 5: case 6:
				// Types 1 to 6 each draw from a block of ten ids that starts at (foodType-1)*10;
				// for example, type 3 starts at 20. Any other foodType passes 70 to the generator.
				ItemId = (foodType-1)*10 + RandomUtil.GetMTRandomDX(10);
				break;
			default:
				ItemId = RandomUtil.GetMTRandomDX(70);
				break;
			}
			
			GameFood MyFood = ad.GetGameFood(ItemId);
			
			// 再取得
			bool alreadyInShop = false;
			foreach (int cItemId in shopItemState) {
				if (cItemId == ItemId) { alreadyInShop = true; break; }
			}
			// Foods already in the shop are redrawn, so the result never duplicates a stocked id.
			if (alreadyInShop) { continue; }
			
			int myWeightPercent = accTable[MyFood.Rare-1];
			if (myWeightPercent == 0 ) { //"作用なし"
				continue;
			}
			
			// 積載された中から確率的に取得されるか.
			if (RandomUtil.CheckMTRandomD100(myWeightPercent)) {
				return MyFood;
			}
		}
	}
};
