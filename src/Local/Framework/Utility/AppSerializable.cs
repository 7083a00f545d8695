/// <summary>
/// セーブデータに書き込まれるデータ.
/// </summary>
public interface AppSerializable {
	void InitData();
	void SaveData(ByteStorage storage);
	void LoadData(ByteStorage storage);
}
