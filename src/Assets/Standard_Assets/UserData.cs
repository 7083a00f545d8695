/*
 * Holds one player's saved game state: the teku balance, food and mogumon discovery flags,
 * per-mogumon status, event flags, fridge stock, the shop's current items and special item counts.
 * Methods that change state take a lock on GameDataInstance.instanceForLock, and most getters read
 * without it. Call InitData or LoadData after construction and before anything else, because the
 * constructor leaves the fridge and special item arrays null. Fridge ids below 70 use fridge slot
 * id and food flag id+1. Ids of 70 and above go to special item slot id-50, whose food flag is
 * that slot plus 51.
 */
using System;
using System.Security.Cryptography;

using UnityEngine;

public class UserData : AppSerializable
{
	/// <summary>
	/// LoadData needs an exact match with this value. Changing it makes every existing save load as
	/// a fresh InitData state.
	/// </summary>
	const long CurrentDataVersion = 0x000A0000;
	/// <summary>
	/// Only the increment paths clamp to this cap. SetReizoukoItemAmount stores its value as given.
	/// </summary>
	const int itemMax = 999;
	/// <summary>
	/// AddTeku, SetHuntingFinished and SellSpecialItem clamp to this value. BuyOmiseFood only
	/// subtracts, so it does not clamp.
	/// </summary>
	const long maxTeku = 999990;

	long UserDataVersion;
	long teku;

	GameFoodDiscoveryData FoodData;
	GameMogumonDiscoverData MogumonDiscoverData;

	CurrentMogumonsStatus MogumonsStatus;

	GameEventFlags EventFlags;
	GameUserReizoukoData ReizoukoData;
	GameOmiseItems OmiseItems;
	GameUserSpecialItemData SpecialItemData;

	public UserData ()
	{
		FoodData = new GameFoodDiscoveryData();
		MogumonDiscoverData = new GameMogumonDiscoverData ();

		MogumonsStatus = new CurrentMogumonsStatus ();

		EventFlags = new GameEventFlags();
		ReizoukoData = new GameUserReizoukoData();
		OmiseItems = new GameOmiseItems ();
		SpecialItemData = new GameUserSpecialItemData ();
	}

	public void DebugSetup() {
	}

	/// <summary>
	/// Clears negative fridge counts to zero, which AddReizoukoItemAmount can leave behind. It
	/// checks only the first 70 slots, so slots 70 to 79 keep whatever they hold. It needs
	/// ItemAmount loaded first.
	/// </summary>
	public void PreProcess()
	{
		for (int i = 0; i < 70; i++) {
			if (ReizoukoData.ItemAmount [i] < 0) {
				ReizoukoData.ItemAmount [i] = 0;
			}
		}
	}

	// 所持徳

	public long GetTeku() { return teku; }

	public void AddTeku(long a) { 
		// Read-modify-write under the shared lock, so concurrent updates are not lost. The result
		// only ever goes up to maxTeku and is never floored.
		lock(GameDataInstance.instanceForLock) {
			teku += a;
			if (teku > maxTeku) {
				teku = maxTeku;
			}
		}
	}

	// 図鑑

	public int GetGameFoodDiscoveries()
	{
		return FoodData.FoodDiscoveryFlags.Length;
	}

	public bool IsFoodDiscovered(int i) {
		return FoodData.FoodDiscoveryFlags [ i ];
	}

	// もぐ zukan

	public int GetDiscoveredMogumons() {
		return MogumonDiscoverData.DiscoveredMogumons;
	}

	public bool GetMogumonDiscoverFlag(int i) {
		return MogumonDiscoverData.GetDiscoverFlag(i);
	}

	public void SetDiscoveredMogumonFlag(int i, bool b) { 
		lock(GameDataInstance.instanceForLock) {
			MogumonDiscoverData.SetDiscoverFlag (i, b);
		}
	}

	public bool GetFukenkouMogumonDiscoverFlag(int i) {
		return MogumonDiscoverData.GetFukenkouDiscoverFlag(i);
	}

	public void SetFukenkouDiscoveredMogumonFlag(int i, bool b) {
		lock(GameDataInstance.instanceForLock) {
			MogumonDiscoverData.SetFukenkouDiscoverFlag (i, b);
		}
	}

	/// <summary>
	/// s picks the flag set: 0 for the normal flags, 1 for the fukenkou flags. Any other value
	/// changes nothing. Each called overload takes the lock itself.
	/// </summary>
	public void SetDiscoveredMogumonFlag(int i, int s, bool b) {
		if (s == 0) {
			SetDiscoveredMogumonFlag (i, b);
		} else if (s == 1) {
			SetFukenkouDiscoveredMogumonFlag (i, b);
		}
	}

	// user Mogumons data

	public void SetSelectedMogumon(int selectedMogumon) {
		MogumonsStatus.SelectedMogumon = selectedMogumon;
	}

	public int GetSelectedMogumon() {
		return MogumonsStatus.SelectedMogumon;
	}

	public int GetMogumons() {
		return MogumonsStatus.Mogumons;
	}

	public bool IsMogumonManpuku( int i ) {
		return MogumonsStatus.IsManpuku(i);
	}

	public bool IsMogumonKenkokuEmpty(int selectedMogumon) {
		// A kenkou of 0 or less counts as empty, and IsMogumonKenkokuFull treats 100 or more as
		// full.
		return MogumonsStatus.Kenkou [ selectedMogumon ] <= 0;
	}

	public bool IsMogumonKenkokuFull(int selectedMogumon) {
		return MogumonsStatus.Kenkou [ selectedMogumon ] >= 100;
	}

	public void InitializeMogumonData() {
		lock(GameDataInstance.instanceForLock) {
			MogumonsStatus.InitializeMogumonData ();
		}
	}

	public int GetMogumonManpukuMax(int i) {
		return MogumonsStatus.ManpukuMax [ i ];
	}

	public void SetMogumonManpukuMax(int i, int val) {
		lock(GameDataInstance.instanceForLock) {
			MogumonsStatus.ManpukuMax [ i ] = val;
		}
	}

	public int GetMogumonManpuku(int i) {
		return MogumonsStatus.Manpuku [ i ];
	}

	public void SetMogumonManpuku(int i, int val) {
		lock(GameDataInstance.instanceForLock) {
			MogumonsStatus.Manpuku [ i ] = val;
		}
	}

	public int GetMogumonManzoku(int i) {
		return MogumonsStatus.Manzoku [ i ];
	}

	public void SetMogumonManzoku(int i, int val) {
		lock(GameDataInstance.instanceForLock) {
			MogumonsStatus.Manzoku [ i ] = val;
		}
	}
	
	public int GetMogumonKenkou(int i) {
		return MogumonsStatus.Kenkou [ i ];
	}

	public void SetMogumonStatus(int selectedMogumon, int s) {
		lock(GameDataInstance.instanceForLock) {
			MogumonsStatus.Status [ selectedMogumon ] = s;
		}
	}

	public int GetMogumonIndex(int i) {
		return MogumonsStatus.MogumonIndex [ i ];
	}

	public int GetMogumonStatus(int i) {
		return MogumonsStatus.Status [ i ];
	}

	public int GetMogumonItemEffect(int selectedMogumon) {
		return MogumonsStatus.ItemEffect [ selectedMogumon ];
	}

	public bool IsMogumonEffectTime2x(int selectedMogumon) {
		return MogumonsStatus.IsTime2x(selectedMogumon);
	}

	public bool IsMogumonEffectTime4x(int selectedMogumon) {
		return MogumonsStatus.IsTime4x(selectedMogumon);
	}

	public bool IsMogumonEffectItem2x(int selectedMogumon) {
		return MogumonsStatus.IsItem2x(selectedMogumon);
	}

	public bool IsMogumonEffectItem4x(int selectedMogumon) {
		return MogumonsStatus.IsItem4x(selectedMogumon);
	}

	public int[] GetMogumonCollectItems(int selectedMogumon) {
		return MogumonsStatus.HuntingItems [ selectedMogumon ];
	}
	
	public int GetMogumonHuntingMode(int selectedMogumon) {
		return MogumonsStatus.Mode [ selectedMogumon ];
	}

	public int GetMogumonHuntinghRemainTime(int selectedMogumon) {
		return MogumonsStatus.HuntingTimeRemains [ selectedMogumon ];
	}

	public bool IsMogumonOverload() {
		return MogumonsStatus.IsMogumonOverload ();
	}

	public bool IsMogumonInOsewa(int selectedMogumon) {
		return MogumonsStatus.Mode [ selectedMogumon ] == 0;
	}

	/// <summary>
	/// Returns false as soon as one of the first Mogumons slots is in mode 0, the mode
	/// IsMogumonInOsewa checks for. It returns true when there are no mogumons at all.
	/// </summary>
	public bool AreMogumonsEmpty() {
		for (int i = 0; i < MogumonsStatus.Mogumons; i++) {
			if (MogumonsStatus.Mode [ i ] == 0) {
				return false;
			}
		}
		return true;
	}

	public void MogumonEatsFood(int i, GameFood gf) {
		lock(GameDataInstance.instanceForLock) {
			MogumonsStatus.EatFood (i, gf);
		}
	}

	public CurrentMogumonsStatus.EvolutionResult JudgeEvolution(int i, Mogumon m) {
		return MogumonsStatus.JudgeEvolution (i, m);
	}

	public void ReleaseMogumon(int i) {
		lock(GameDataInstance.instanceForLock) {
			MogumonsStatus.ReleaseMogumon (i);
		}
	}

	public void RestoreKenkou(int i, int res) {
		lock(GameDataInstance.instanceForLock) {
			MogumonsStatus.RestoreKenkou (i, res);
		}
	}

	public void AddMogumonStatusSweet(int selectedMogumon, int a) {
		lock(GameDataInstance.instanceForLock) {
			MogumonsStatus.Sweet [ selectedMogumon ] += a;
		}
	}
	
	public void Evolve(int i, Mogumon toEv) {
		lock(GameDataInstance.instanceForLock) {
			MogumonsStatus.Evolve (i, toEv);
		}
	}

	public int AddNewMogumon(Mogumon m) {
		lock(GameDataInstance.instanceForLock) {
			return MogumonsStatus.AddNewMogmon(m);
		}
	}

	public void UpdateAllMogumon() {
		lock(GameDataInstance.instanceForLock) {
			MogumonsStatus.UpdateAll ();
			// Resyncs the discovery flags from the status object after UpdateAll, so any change
			// UpdateAll makes is reflected in discovery.
			MogumonDiscoverData.SetDiscoverFlag (MogumonsStatus);
		}
	}

	public CurrentMogumonsStatus GetMogumonStatus() {
		return MogumonsStatus;
	}

	public void SetMogumonHuntingMode(int selectedMogumon, int place, MapPlaceDataEntry ent) {
		lock(GameDataInstance.instanceForLock) {
			// Bit 1 of the item effect sets the factor to 2/3 and bit 2 sets it to 1/3. Bit 2 wins
			// when both are set because it is checked last. Example: secondToExplore 600 with a
			// ratio of 1 gives 400 seconds for bit 1, 200 for bit 2, and 600 for neither. The int
			// cast truncates.
			float effect = 1;
			int itemEffect = MogumonsStatus.ItemEffect [ selectedMogumon ];
			if ((itemEffect & 1) != 0) {
				effect = 2.0f / 3.0f;
			}
			if ((itemEffect & 2) != 0) {
				effect = 1.0f / 3.0f;
			}
			MogumonsStatus.SetHuntingMode (selectedMogumon, place, (int)(ent.secondToExplore * AppConfig.HuntingJikanRatio * effect));
			// Subtracts the place's required manpuku as given. This method does not compare it
			// with the current value.
			MogumonsStatus.Manpuku[selectedMogumon] -= ent.requiredManpuku;
		}
	}

	/// <summary>
	/// Clears the hunting destination, items, timer and item effect, and sets mode 0 so the mogumon
	/// counts as in osewa again. It adds the earned teku, clamped to maxTeku, and counts each
	/// returned item.
	/// </summary>
	public void SetHuntingFinished(int selectedMogumon, int totalTeku, int[] items) {
		lock(GameDataInstance.instanceForLock) {
			MogumonsStatus.HuntingDestination [ selectedMogumon ] = 0;
			MogumonsStatus.HuntingItems [ selectedMogumon ] = new int[ 0 ];
			MogumonsStatus.HuntingTimeRemains [ selectedMogumon ] = 0;
			MogumonsStatus.Mode [ selectedMogumon ] = 0;
			MogumonsStatus.ItemEffect [ selectedMogumon ] = 0;

			teku += totalTeku;
			if (teku > maxTeku) {
				teku = maxTeku;
			}

			foreach (int id in items) {
				SpecialItemData.SpecialItemAmount [ id ] ++;
				if (SpecialItemData.SpecialItemAmount [ id ] > itemMax) {
					SpecialItemData.SpecialItemAmount [ id ] = itemMax;
				}
				// Special item ids map to food flag id+51, the same mapping AddReizoukoItemAmount
				// reaches through i+1. Example: special slot 20 corresponds to fridge id 70 and
				// flag 71.
				FoodData.FoodDiscoveryFlags[id + 51] = true;
			}
		}
	}

	/// <summary>
	/// Draws r items, where r is 1, 2 for Item2x, or 4 for Item4x, with 4x overriding 2x. A 30%
	/// skill roll adds one extra slot. Draws are independent, so an item can repeat. Example:
	/// Item2x with the skill triggered gives 3 entries, and the last one is 13 plus one of the
	/// mogumon's two skill ids.
	/// </summary>
	public void SetMogumonHuntingItems(int selectedMogumon, Mogumon mogumon, int[] mapItems) {
		lock (GameDataInstance.instanceForLock) {

			// randam item num
			int r = 1;
			if (MogumonsStatus.IsItem2x(selectedMogumon)) {
				r = 2;
			}
			if (MogumonsStatus.IsItem4x(selectedMogumon)) {
				r = 4;
			}
			
			// skill check
			bool skillActivated = false;
			if (mogumon.HasSkill() && RandomUtil.CheckMTRandomD100( 30 ) ) {
				skillActivated = true;
			}
			
			int[] arr = new int[r + (skillActivated ? 1 : 0)];
			for (int i = 0; i < r; i++) {
				arr [ i ] = mapItems [ RandomUtil.GetMTRandomInt( mapItems.Length ) ];
			}
			if (skillActivated) {
				arr [ arr.Length - 1 ] = 13 + mogumon.GetSkillId( RandomUtil.GetMTRandomInt( 2 ) );
			}
			MogumonsStatus.HuntingItems [ selectedMogumon ] = arr;
		}
	}

	// ゲームイベント設定

	public void SetCompleteFlag() {
		lock(GameDataInstance.instanceForLock) {
			EventFlags.IsComplete = true;
		}
	}

	public bool CheckComplete() {
		// Each check is true only while its flag is unset, so calling the matching Set*Flag
		// afterwards stops the event from firing again. Completion needs exactly 40 discoveries,
		// while the new egg needs at least 30 and the ending at least 15.
		return MogumonDiscoverData.DiscoveredMogumons == 40 && ! EventFlags.IsComplete;
	}

	public void SetNewEggFlag() {
		lock(GameDataInstance.instanceForLock) {
			EventFlags.IsFirstUnlocked = true;
		}
	}

	public bool CheckNewEgg() {
		return 30 <= MogumonDiscoverData.DiscoveredMogumons && ! EventFlags.IsFirstUnlocked;
	}

	public void SetEndingFlag() {
		lock(GameDataInstance.instanceForLock) {
			EventFlags.IsNormalEndingDone = true;
		}
	}

	public bool CheckEnding() {
		return 15 <= MogumonDiscoverData.DiscoveredMogumons && ! EventFlags.IsNormalEndingDone;
	}

	public bool IsEventOpeningDone() {
		return EventFlags.IsOpeningDone;
	}

	public bool IsEventNormalEndingDone() {
		return EventFlags.IsNormalEndingDone;
	}

	public bool IsEventCompleteEndingDone() {
		return EventFlags.IsComplete;
	}

	public void SetEventOpeningDone( bool b ) {
		lock(GameDataInstance.instanceForLock) {
			EventFlags.IsOpeningDone = b;
		}
	}

	public bool IsEventFirstUnlocked() {
		return EventFlags.IsFirstUnlocked;
	}

	// ReizoukoData

	public GameUserReizoukoData GetReizoukoData() {
		return ReizoukoData;
	}

	public int GetReizoukoItemAmount( int id ) {
		return ReizoukoData.ItemAmount [ id ];
	}
	
	/// <summary>
	/// Ids of 70 and above write special slot i-50 (70 becomes 20) and return without setting a
	/// discovery flag. Lower ids set the fridge slot and mark food flag i+1.
	/// </summary>
	public void SetReizoukoItemAmount( int i, int a ) {
		lock(GameDataInstance.instanceForLock) {

			// 設定値がスペシャルだったら、
			if (i >= 70) {
				SpecialItemData.SpecialItemAmount [ i - 50 ] = a;
				return;
			}
			
			ReizoukoData.ItemAmount [ i ] = a;
			FoodData.FoodDiscoveryFlags [ i + 1 ] = true;
		}
	}
	
	// Amount分、足す
	public void AddReizoukoItemAmount( int i, int a ) {
		lock(GameDataInstance.instanceForLock) {
			if (i >= 70) {
				SpecialItemData.SpecialItemAmount [ i - 50 ] += a;
				if (SpecialItemData.SpecialItemAmount [ i - 50 ] > itemMax) {
					SpecialItemData.SpecialItemAmount [ i - 50 ] = itemMax;
				}

			} else {
				// Only the upper cap is applied. A negative a can push the count below zero until
				// PreProcess runs.
				ReizoukoData.ItemAmount [ i ] += a;
				if (ReizoukoData.ItemAmount [ i ] > itemMax) {
					ReizoukoData.ItemAmount [ i ] = itemMax;
				}
			}

			// Discovery is marked only when adding a positive amount, so removals never set it.
			// Unlike SetReizoukoItemAmount, this also covers special ids: i=70 marks flag 71, the
			// flag SetHuntingFinished uses for slot 20.
			if (a > 0) {
				FoodData.FoodDiscoveryFlags [ i + 1 ] = true;
			}
		}
	}
	
	// OmiseItems
	
	public void SetOmiseFoodItems(ApplicationData ad) {
		lock(GameDataInstance.instanceForLock) {
			// Resets the shop and stamps LastCheck with now when a special effect is pending or
			// DateTimeUtil.CheckFuture reports true for LastCheck against the current time. Every
			// slot emptied by the reset is then refilled below.
			int speEffect = OmiseItems.SpecialEffectAttribute;

			if (speEffect != 0 || DateTimeUtil.CheckFuture(OmiseItems.LastCheck, DateTimeUtil.CurrentTimeLong())) {
				OmiseItems.InitData ();
				OmiseItems.LastCheck = DateTimeUtil.CurrentTimeLong();
			}

			// A slot value of 0 means empty. All draws in this call use the captured speEffect,
			// even though the stored attribute is cleared after the first refill.
			for (int i = 0; i < 5; i++) {
				if (OmiseItems.CurrentItems [ i ] == 0) {
					OmiseItems.CurrentItems [ i ] = OmiseItemData.DrawFood (ad, OmiseItems.CurrentItems, speEffect).Index;
					OmiseItems.SpecialEffectAttribute = 0;
				}
			}
		}
	}
	
	public void BuyOmiseFood(int currentFoodPos, ApplicationData ad) {
		lock(GameDataInstance.instanceForLock) {
			// gf.Index maps to fridge slot Index-1 and food flag Index, matching the +1 offset
			// used elsewhere. The slot is then set to 0, which IsOmiseAllSoldOut reads as sold.
			GameFood gf = ad.GetGameFood (OmiseItems.CurrentItems [ currentFoodPos ]);
			OmiseItems.CurrentItems [ currentFoodPos ] = 0;
			
			teku -= gf.Price;
			
			ReizoukoData.ItemAmount [ gf.Index - 1 ] ++;
			if (ReizoukoData.ItemAmount [ gf.Index - 1 ] > itemMax) {
				ReizoukoData.ItemAmount [ gf.Index - 1 ] = itemMax;
			}
			
			FoodData.FoodDiscoveryFlags [ gf.Index ] = true;
		}
	}
	
	public int GetOmiseFoodId(int i) {
		return OmiseItems.CurrentItems [ i ];
	}

	public int[] GetOmiseFoodIds() {
		return OmiseItems.CurrentItems;
	}

	/// <summary>
	/// True if any shop slot holds a food with Rare of 5 or more. Empty slots are looked up as id
	/// 0.
	/// </summary>
	public bool CheckOmiseRare( ApplicationData ad ) {
		foreach (int id in OmiseItems.CurrentItems) {
			if (ad.GetGameFood(id).Rare >= 5) {
				return true;
			}
		}
		return false;
	}

	public bool IsOmiseAllSoldOut() {
		foreach (int id in OmiseItems.CurrentItems) {
			if (0 != id) {
				return false;
			}
		}
		return true;
	}

	// SpecialItem

	public int GetSpecialItemEffect() {
		return OmiseItems.SpecialEffectAttribute;
	}

	public GameUserSpecialItemData GetSpecialItemData() {
		return SpecialItemData;
	}

	public int GetSpecialItemAmount( int i ) {
		return SpecialItemData.SpecialItemAmount [ i ];
	}

	/// <summary>
	/// Selling ids 14 to 19 stores effect id-13, giving 1 to 6. Example: id 16 stores 3.
	/// SetOmiseFoodItems uses this effect at its next refresh and then clears it.
	/// </summary>
	public void SellSpecialItem( int id, int sellAmount, ApplicationData ad ) {
		lock (GameDataInstance.instanceForLock) {
			SpecialItemData.SpecialItemAmount [ id ] -= sellAmount;
			teku += sellAmount * ad.GetGameItem (id).ItemTeku;
			if (teku > maxTeku) {
				teku = maxTeku;
			}
			
			if (14 <= id && id <= 19) {
				OmiseItems.SpecialEffectAttribute = id - 13;
			}
		}
	}

	public bool IsSpecialItemEmpty() {
		// Starts at slot 14, so the counts in slots 0 to 13 never affect the result.
		for (int i = 14; i < SpecialItemData.SpecialItemAmount.Length; i++) {
			if (SpecialItemData.SpecialItemAmount [ i ] != 0) {
				return false;
			}
		}
		return true;
	}

	// Save and Load

	public void InitData()
	{
		// A new game starts at version CurrentDataVersion with 1000 teku and every sub-object
		// reset.
		UserDataVersion = CurrentDataVersion;
		teku = 1000; // たのしいたくさんの徳

		FoodData.InitData();
		MogumonDiscoverData.InitData();

		MogumonsStatus.InitData ();

		EventFlags.InitData();
		ReizoukoData.InitData();
		OmiseItems.InitData();
		SpecialItemData.InitData();
	}

	/// <summary>
	/// Must read fields in exactly the order SaveData writes them. Any exception, including the
	/// fridge length check, resets the whole state through InitData, so a failed load never leaves
	/// partly loaded fields behind.
	/// </summary>
	public void LoadData(ByteStorage bs)
	{
		try {
			UserDataVersion = bs.LoadLong();
			if (UserDataVersion != CurrentDataVersion) {
				// not consistent data, use new one instead
				InitData();
				return;
			}
			
			teku = bs.LoadLong();
			
			FoodData.LoadData(bs);
			MogumonDiscoverData.LoadData(bs);

			MogumonsStatus.LoadData(bs);

			EventFlags.LoadData(bs);
			ReizoukoData.LoadData(bs);
			OmiseItems.LoadData(bs);
			SpecialItemData.LoadData(bs);
			
		} catch(System.Exception ex) {
			Debug.Log(ex);
			// load fail, use undestructed data instead
			InitData();
		}
	}

	public void SaveData(ByteStorage bs)
	{
		// This write order is the file format read by LoadData. Reordering or inserting a field
		// needs a new CurrentDataVersion.
		bs.Store(UserDataVersion);
		bs.Store(teku);
		FoodData.SaveData(bs);
		MogumonDiscoverData.SaveData(bs);

		MogumonsStatus.SaveData(bs);

		EventFlags.SaveData(bs);
		ReizoukoData.SaveData(bs);
		OmiseItems.SaveData(bs);
		SpecialItemData.SaveData(bs);
	}
}

/// <summary>
/// Special item counts are stored as a length followed by the values. LoadData reads back whatever
/// length was saved without checking it against 28.
/// </summary>
public class GameUserSpecialItemData : AppSerializable
{
	public int[] SpecialItemAmount;
	
	public GameUserSpecialItemData()
	{
	}
	
	// 全て0で初期化する
	public void InitData()
	{
		// 28 slots, which covers special ids up to 97 through the i-50 mapping. A new int array is
		// already zero, so the loop only restates that.
		SpecialItemAmount = new int[28];
		for (int i = 0; i < SpecialItemAmount.Length; i++) {
			SpecialItemAmount [ i ] = 0;
		}
	}
	
	public void SaveData(ByteStorage dst)
	{
		dst.Store( SpecialItemAmount.Length );
		dst.Store( SpecialItemAmount );
	}
	
	public void LoadData(ByteStorage source)
	{
		int n = source.LoadInt();
		SpecialItemAmount = source.LoadIntArray(n);
	}
}

// 冷蔵庫
public class GameUserReizoukoData : AppSerializable
{
	public int[] ItemAmount;
	
	public GameUserReizoukoData()
	{
	}
	
	// 全て0で初期化する
	public void InitData()
	{
		// 80 fridge slots, all zero as allocated.
		ItemAmount = new int[80];
	}
	
	public void SaveData(ByteStorage dst)
	{
		dst.Store(ItemAmount.Length);
		dst.Store(ItemAmount);
	}
	
	public void LoadData(ByteStorage source)
	{
		int n = source.LoadInt();
		// Any count other than 80 throws. UserData.LoadData catches this and falls back to a full
		// reset.
		if(n != 80){
			throw new System.Exception("Invalid Item Number:"+n);
		}
		ItemAmount = source.LoadIntArray(n);
	}
}

/// <summary>
/// Four one-time event flags, saved and loaded as four bools in declaration order.
/// </summary>
public class GameEventFlags : AppSerializable
{
	public bool IsOpeningDone;
	public bool IsNormalEndingDone;
	public bool IsFirstUnlocked;
	public bool IsComplete;

	public GameEventFlags()
	{
	}

	public void InitData()
	{
		IsOpeningDone = false;
		IsNormalEndingDone = false;
		IsFirstUnlocked = false;
		IsComplete = false;
	}

	public void SaveData(ByteStorage dst)
	{
		dst.Store(IsOpeningDone);
		dst.Store(IsNormalEndingDone);
		dst.Store(IsFirstUnlocked);
		dst.Store(IsComplete);
	}

	public void LoadData(ByteStorage source)
	{
		IsOpeningDone = source.LoadBool();
		IsNormalEndingDone = source.LoadBool();
		IsFirstUnlocked = source.LoadBool();
		IsComplete = source.LoadBool();
	}
}
