/*
 * Tracks two independent discovery flags for each of 40 slots and saves both arrays. InitData or
 * LoadData must run before any getter or setter, since both arrays start null. SaveData and
 * LoadData handle the plain array first and the fukenkou array second.
 */
using UnityEngine;

public class GameMogumonDiscoverData : AppSerializable {

	private bool[] discoverFlags;
    private bool[] fukenkouDiscoverFlags;

	public GameMogumonDiscoverData ()	{
	}

	public bool GetDiscoverFlag(int i){
		return discoverFlags[i];
	}
    public bool GetFukenkouDiscoverFlag(int i) {
        return fukenkouDiscoverFlags[i];
    }
    /// <summary>
    /// Counts slots where either flag is set, so a slot flagged in both arrays still adds only one.
    /// </summary>
    public int DiscoveredMogumons {
        get {
            int count = 0;
            for (int i = 0; i < 40; i++) {
                if (discoverFlags[i] || fukenkouDiscoverFlags[i]) {
                    count++;
                }
            }
            return count;
        }
    }

	public void InitData(){
		discoverFlags = new bool[40];
        fukenkouDiscoverFlags = new bool[40];
        for (int i = 0; i < 40; i++) {
            discoverFlags[i] = false;
            fukenkouDiscoverFlags[i] = false;
        }
	}

	public void SetDiscoverFlag(int i, bool b){
		discoverFlags[i] = b;
    }

    public void SetFukenkouDiscoverFlag(int i, bool b){
        fukenkouDiscoverFlags[i] = b;
	}

    /// <summary>
    /// Status 0 sets the plain flag and status 1 sets the fukenkou flag at the listed index. Any
    /// other status is ignored, and this method never clears a flag.
    /// </summary>
    public void SetDiscoverFlag(CurrentMogumonsStatus mogumonsStatus) {
        for (int i = 0; i < mogumonsStatus.Mogumons; i++) {
            int status = mogumonsStatus.Status[i];
            if (status == 0) {
                SetDiscoverFlag(mogumonsStatus.MogumonIndex[i], true);
            } else if (status == 1) {
                SetFukenkouDiscoverFlag(mogumonsStatus.MogumonIndex[i], true);
            }
        }
    }

	public void SaveData(ByteStorage dst){
		dst.Store(discoverFlags);
        dst.Store(fukenkouDiscoverFlags);
	}

	public void LoadData(ByteStorage source){
		discoverFlags = source.LoadBoolArray(40);
        fukenkouDiscoverFlags = source.LoadBoolArray(40);
	}
}
