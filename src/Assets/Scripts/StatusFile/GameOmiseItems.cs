/*
 * Keeps five item ints, a timestamp and an effect attribute, which are saved and loaded field by
 * field in the same order.
 */
using UnityEngine;

public class GameOmiseItems : AppSerializable {
	public int[] CurrentItems;
	public long LastCheck;
	public int SpecialEffectAttribute;

	public GameOmiseItems ()	{
	}
	public void InitData(){
		CurrentItems = new int[5];
        // A new record starts its check time at the current time.
        LastCheck = DateTimeUtil.CurrentTimeLong();
        SpecialEffectAttribute = 0;
	}
	public void SaveData(ByteStorage dst){
		dst.Store(CurrentItems, 5);
		dst.Store(LastCheck);
		dst.Store(SpecialEffectAttribute);
	}
	public void LoadData(ByteStorage source){
		CurrentItems = source.LoadIntArray(5);
        LastCheck = source.LoadLong();
		SpecialEffectAttribute = source.LoadInt();
	}
}
