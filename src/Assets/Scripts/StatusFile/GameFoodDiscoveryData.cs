/*
 * Holds 80 food discovery flags and writes them one bool at a time, so LoadData must read back
 * exactly the bools SaveData wrote, in the same order.
 */
using UnityEngine;

public class GameFoodDiscoveryData : AppSerializable {

    public bool[] FoodDiscoveryFlags = new bool[80];

	public GameFoodDiscoveryData ()	{
	}
	public void InitData(){
        FoodDiscoveryFlags = new bool[80];
        for (int i = 0; i < FoodDiscoveryFlags.Length; i++) {
            FoodDiscoveryFlags[i] = false;
        }
	}
	public void LoadData(ByteStorage source){
        FoodDiscoveryFlags = new bool[80];
        for (int i = 0; i < FoodDiscoveryFlags.Length; i++) {
            FoodDiscoveryFlags[i] = source.LoadBool();
        }
	}
	public void SaveData(ByteStorage dst){
        // The loop writes as many bools as the array currently holds.
        for (int i = 0; i < FoodDiscoveryFlags.Length; i++) {
            dst.Store(FoodDiscoveryFlags[i]);
        }
	}
}
