/*
 * Builds a fixed table of six explorable places. Each place holds an id, a required grow level, an
 * exploration time in seconds, a manpuku cost and the ids of the items it can yield.
 */
namespace Common {
	using Debug=System.Diagnostics.Debug;
};


/**
 * 探索可能な場所のデータ集計クラス.
 */
public class MapPlaceData {

	public MapPlaceDataEntry[] Entries;
	
	public MapPlaceData() {
		Entries = new MapPlaceDataEntry[] {
			new MapPlaceDataEntry(),
			new MapPlaceDataEntry(),
			new MapPlaceDataEntry(),
			new MapPlaceDataEntry(),
			new MapPlaceDataEntry(),
			new MapPlaceDataEntry()
		};
		
		// Each entry's id matches its array position, so Entries[id] finds a place. For example,
		// place 3 needs grow level 2, 21600 seconds (six hours) and 100 manpuku.
		Entries[0].SetAll( 0, 0,  900,   0, new int[]{  1,  2,  3,  4});
		Entries[1].SetAll( 1, 0, 3600,  25, new int[]{  5,  6,  7,  8});
		Entries[2].SetAll( 2, 1, 9000,  50, new int[]{  9, 10, 11, 12});
		Entries[3].SetAll( 3, 2, 21600, 100, new int[]{  1,  2, 12, 13});
		Entries[4].SetAll( 4, 2, 10800,  10, new int[]{ 20, 21, 22, 23});
		Entries[5].SetAll( 5, 3, 18000,  20, new int[]{ 24, 25, 26, 27});
	}
};

public class MapPlaceDataEntry {
	public int id;						// 場所ID
	public int requiredGrowLevel;		// 必要な成長段階
	public int secondToExplore;			// かかる時間.
	public int requiredManpuku;			// かかる腹具合
	public int [] mapItems;				// 発生するアイテム
	
	public MapPlaceDataEntry() {
	}
	
	/// <summary>
	/// The items array is stored by reference, so later changes to that array show up in the entry.
	/// </summary>
	public void SetAll(int placeId, int growLevel, int seconds, int manpuku, int[] items) {
		id = placeId;
		requiredGrowLevel = growLevel;
		secondToExplore   = seconds;
		requiredManpuku   = manpuku;
		mapItems          = items;
	}
}
