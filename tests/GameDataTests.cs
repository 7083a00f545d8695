/*
 * Checks loading of master data per device language and the save cycle: what is written on focus
 * loss and quit, the fallback to the previous save or to fresh data when files are damaged, and
 * ByteStorage's refusal of altered or short input. Restart resets the engine but keeps the data
 * folder, so TryLoad after it reads the files the earlier run wrote.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GameDataTests : EngineTest {
	[Fact]
	public void MasterDataFollowsTheDeviceLanguage() {
		ApplicationData ja = GameDataInstance.TryLoad().CurrentApplicationData;
		// The Japanese data was read before this Restart and the English data after it.
		Restart(SystemLanguage.English);
		ApplicationData en = GameDataInstance.TryLoad().CurrentApplicationData;

		Assert.Equal(0, ja.GetMogumonData(0).Index);
		Assert.Equal(78, ja.GetGameFood(78).Index);
		Assert.Equal(27, ja.GetGameItem(27).Index);
		// The first character of a name is above 0x7f in the Japanese data and below it in the
		// English.
		Assert.True(ja.GetMogumonData(0).Name[0] > 0x7f);
		Assert.True(en.GetMogumonData(0).Name[0] < 0x7f);
		Assert.NotEqual(ja.GetString("moguDialog.commentHead"), en.GetString("moguDialog.commentHead"));
		Assert.NotEqual(ja.GetSkillString(33), en.GetSkillString(33));
		Assert.StartsWith(en.GetString("moguDialog.placeStep0"), en.GetReachableString(2));
		Assert.NotEqual(en.GetReachableString(0), en.GetReachableString(2));
	}

	static UserData StartGame() {
		return GameDataInstance.TryLoad().CurrentData;
	}

	[Fact]
	public void ProgressIsSavedOnFocusLostAndQuitAndComesBack() {
		UserData ud = StartGame();
		Assert.Equal(1000, ud.GetTeku());
		Assert.Equal(1, ud.GetMogumons());
		ud.AddTeku(234);
		ud.SetEventOpeningDone(true);
		// The test expects both the teku added before focus loss and the mogumon added after it to
		// survive the quit and restart.
		Engine.Focus(false);
		ud.AddNewMogumon(GameDataInstance.TryLoad().CurrentApplicationData.GetMogumonData(10));
		Engine.Quit();
		Assert.True(File.Exists(Path.Combine(DataFolder, "savedata_prev")));

		Restart(SystemLanguage.Japanese);
		UserData loaded = StartGame();
		Assert.Equal(1234, loaded.GetTeku());
		Assert.Equal(2, loaded.GetMogumons());
		Assert.Equal(10, loaded.GetMogumonIndex(1));
		Assert.True(loaded.IsEventOpeningDone());
	}

	static void Damage(string path) {
		byte[] data = File.ReadAllBytes(path);
		// Incrementing the last byte wraps 255 to 0, so the byte always changes.
		data[data.Length - 1]++;
		File.WriteAllBytes(path, data);
	}

	UserData RestartGame() {
		Restart(SystemLanguage.Japanese);
		return StartGame();
	}

	[Fact]
	public void DamagedSaveFallsBackOnThePreviousOneThenOnFreshData() {
		UserData ud = StartGame();
		ud.AddTeku(1);
		Engine.Quit();
		ud.AddTeku(1);
		Engine.Quit();
		// The first quit saved teku 1001 and the second 1002; with savedata damaged the test
		// expects the 1001 of the previous save.
		Damage(Path.Combine(DataFolder, "savedata"));
		Assert.Equal(1001, RestartGame().GetTeku());

		Damage(Path.Combine(DataFolder, "savedata"));
		Damage(Path.Combine(DataFolder, "savedata_prev"));
		// With both files damaged the load falls back on fresh data: 1000 teku and one mogumon.
		UserData fresh = RestartGame();
		Assert.Equal(1000, fresh.GetTeku());
		Assert.Equal(1, fresh.GetMogumons());
	}

	static ByteStorage ReadBack(ByteStorage written, Func<byte[], byte[]> change) {
		string path = Path.GetTempFileName();
		// Writes, lets change alter the bytes, then reads them into a new storage, so a test can
		// see what Read does with altered input.
		using (var fs = new FileStream(path, FileMode.Create)) written.Write(fs);
		File.WriteAllBytes(path, change(File.ReadAllBytes(path)));
		var read = new ByteStorage();
		using (var fs = new FileStream(path, FileMode.Open)) read.Read(fs);
		File.Delete(path);
		return read;
	}

	[Fact]
	public void SaveRulesRefuseWhatTheyCannotTrust() {
		var bs = new ByteStorage();
		bs.Store(7L);
		Assert.Equal(7L, ReadBack(bs, d => d).LoadLong());
		// Flipping one bit in byte 4 or cutting the file to two bytes is expected to make Read
		// throw.
		Assert.ThrowsAny<Exception>(() => ReadBack(bs, d => { d[4] ^= 1; return d; }));
		Assert.ThrowsAny<Exception>(() => ReadBack(bs, d => d[..2]));

		var old = new ByteStorage();
		// A storage holding 0x00090000 then 5000 loads without error, yet teku stays at the fresh
		// 1000.
		old.Store(0x00090000L);
		old.Store(5000L);
		UserData ud = new UserData();
		ud.LoadData(ReadBack(old, d => d));
		Assert.Equal(1000, ud.GetTeku());

		var fridge = new ByteStorage();
		// A length of 70 followed by 70 zeros is expected to be refused by the fridge loader.
		fridge.Store(new int[70].Length);
		fridge.Store(new int[70]);
		Assert.ThrowsAny<Exception>(() => new GameUserReizoukoData().LoadData(ReadBack(fridge, d => d)));
	}
}
