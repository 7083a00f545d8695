/*
 * Keeps the state of every owned creature as parallel per-slot arrays that share one index, with
 * Mogumons giving the live slot count. InitializeMogumonData creates the first slot, AddNewMogmon
 * and ReleaseMogumon grow or shrink every array together, and SaveData and LoadData write and read
 * them through ByteStorage in one fixed order. Feeding, items, hunting and evolution change a
 * slot's values. Update replays the time elapsed since LastCheck to lower Manpuku and move Kenkou
 * and Status, holding the lock on GameDataInstance.instanceForLock. Most changes stamp LastCheck
 * first so that time before the change is not replayed.
 */
using UnityEngine;

public class CurrentMogumonsStatus : AppSerializable {

    public int SelectedMogumon;
    /// <summary>
    /// Number of live slots. Every per-slot array below must have at least this many entries,
    /// because SaveData writes exactly this many from each.
    /// </summary>
    public int Mogumons;
    public int[] MogumonIndex;
    public int[] Kenkou;
    public int[] Manpuku;
    public int[] ManpukuMax;
    public int[] Status;
    public int[] ItemEffect;
    public int[] Mode;
    public int[] HuntingDestination;
    public int[] HuntingTimeRemains;
    /// <summary>
    /// One variable-length array per slot; new slots get an empty array.
    /// </summary>
    public int[][] HuntingItems;

    public int[] Manzoku;
    public int[] Home;
    public int[] Spicy;
    public int[] Stamina;
    public int[] Slim;
    public int[] Sweet;
    public int[] Rich;

    /// <summary>
    /// Per-slot countdown used only in hunting mode. Each time it reaches 0, a Kenkou point may be
    /// regained and the countdown restarts at AppConfig.HarapekoUnitSec.
    /// </summary>
    public long[] CounterForHuntingKaifuku;

    /// <summary>
    /// Time each slot was last brought up to date by Update; elapsed time is measured from here.
    /// </summary>
    public long[] LastCheck;

    public CurrentMogumonsStatus()	{
    }

    public void InitData(){
		InitializeMogumonData();
	}

    /// <summary>
    /// Starts with exactly one slot: Kenkou and Manpuku at 100, Manzoku at 10 (the value
    /// JudgeEvolution checks against), and other values at 0. LastCheck is set to the current time
    /// so the first Update replays nothing.
    /// </summary>
    public void InitializeMogumonData() {
        Mogumons = 1;
        SelectedMogumon = 0;
        MogumonIndex = new int[1];
        Kenkou = new int[] { 100 };
        Manpuku = new int[] { 100 };
        ManpukuMax = new int[] { 100 };
        Status = new int[1];
        ItemEffect = new int[1];
        Mode = new int[1];
        HuntingDestination = new int[1];
        HuntingTimeRemains = new int[1];
        HuntingItems = new int[][] { new int[0] };
        Manzoku = new int[] { 10 };
        Home = new int[1];
        Spicy = new int[1];
        Stamina = new int[1];
        Slim = new int[1];
        Sweet = new int[1];
        Rich = new int[1];
        CounterForHuntingKaifuku = new long[1];
        LastCheck = new long[] { DateTimeUtil.CurrentTimeLong() };
    }

    /// <summary>
    /// The order of fields here defines the file layout and must match LoadData exactly; Manzoku
    /// comes right after ManpukuMax, not in declaration order. Each array writes only Mogumons
    /// entries and no length of its own, since the count is stored first.
    /// </summary>
    public void SaveData(ByteStorage dst) {
        dst.Store(Mogumons); dst.Store(SelectedMogumon);
        dst.Store(MogumonIndex, Mogumons);
        dst.Store(Kenkou, Mogumons);
        dst.Store(Manpuku, Mogumons); dst.Store(ManpukuMax, Mogumons);
        dst.Store(Manzoku, Mogumons); dst.Store(Status, Mogumons);
        dst.Store(ItemEffect, Mogumons);
        dst.Store(Mode, Mogumons);
        dst.Store(HuntingDestination, Mogumons); dst.Store(HuntingTimeRemains, Mogumons); dst.Store(HuntingItems, Mogumons);
        dst.Store(Home, Mogumons); dst.Store(Spicy, Mogumons); dst.Store(Stamina, Mogumons);
        dst.Store(Slim, Mogumons); dst.Store(Sweet, Mogumons); dst.Store(Rich, Mogumons);
        dst.Store(CounterForHuntingKaifuku, Mogumons);
        dst.Store(LastCheck, Mogumons);
    }

    /// <summary>
    /// Reads the count first and sizes every array from it, so the arrays come back exactly
    /// Mogumons long.
    /// </summary>
    public void LoadData(ByteStorage source) {
        Mogumons = source.LoadInt(); SelectedMogumon = source.LoadInt();
        MogumonIndex = source.LoadIntArray(Mogumons);
        Kenkou = source.LoadIntArray(Mogumons);
        Manpuku = source.LoadIntArray(Mogumons); ManpukuMax = source.LoadIntArray(Mogumons);
        Manzoku = source.LoadIntArray(Mogumons); Status = source.LoadIntArray(Mogumons);
        ItemEffect = source.LoadIntArray(Mogumons);
        Mode = source.LoadIntArray(Mogumons);
        HuntingDestination = source.LoadIntArray(Mogumons); HuntingTimeRemains = source.LoadIntArray(Mogumons);
        HuntingItems = source.LoadIntArrayOfArray(Mogumons);
        Home = source.LoadIntArray(Mogumons); Spicy = source.LoadIntArray(Mogumons); Stamina = source.LoadIntArray(Mogumons);
        Slim = source.LoadIntArray(Mogumons); Sweet = source.LoadIntArray(Mogumons); Rich = source.LoadIntArray(Mogumons);
        CounterForHuntingKaifuku = source.LoadLongArray(Mogumons);
        LastCheck = source.LoadLongArray(Mogumons);
    }

    private int[] ReAllocateIntArray(int[] src, int added) {
        int[] newArray = new int[src.Length + added];
        System.Array.Copy(src, newArray, src.Length);
        return newArray;
    }
    private long[] ReAllocateLongArray(long[] src, int added) {
        long[] newArray = new long[src.Length + added];
        System.Array.Copy(src, newArray, src.Length);
        return newArray;
    }
    /// <summary>
    /// New slots in the jagged overload get empty arrays rather than null, so SaveData can read
    /// their Length.
    /// </summary>
    private int[][] ReAllocateIntArray(int[][] src, int added) {
        int[][] newArray = new int[src.Length + added][];
        System.Array.Copy(src, newArray, src.Length);
        for (int i = 0; i < added; i++) {
            newArray[i + src.Length] = new int[0];
        }
        return newArray;
    }


    /// <summary>
    /// Removes reduceSize entries starting at reduceIndex. The first two branches handle removal at
    /// the start or the end with one copy; the general case copies both sides. For example,
    /// removing index 2 from {a,b,c,d,e} copies a,b and then d,e, giving {a,b,d,e}.
    /// </summary>
    private int[] ReAllocateIntArray(int[] src, int reduceIndex, int reduceSize) {
        int[] newArray = new int[src.Length - reduceSize];
        if (reduceIndex == 0) {
            System.Array.Copy(src, reduceSize, newArray, 0, newArray.Length);
        }
        else if (src.Length == reduceIndex + reduceSize) {
            System.Array.Copy(src, 0, newArray, 0, newArray.Length);
        }
        else {
            System.Array.Copy(src, 0, newArray, 0, reduceIndex);
            System.Array.Copy(src, reduceIndex + reduceSize, newArray, reduceIndex, newArray.Length - reduceIndex);
        }
        return newArray;
    }

    private long[] ReAllocateLongArray(long[] src, int reduceIndex, int reduceSize) {
        long[] newArray = new long[src.Length - reduceSize];
        if (reduceIndex == 0) {
            System.Array.Copy(src, reduceSize, newArray, 0, newArray.Length);
        }
        else if (src.Length == reduceIndex + reduceSize) {
            System.Array.Copy(src, 0, newArray, 0, newArray.Length);
        }
        else {
            System.Array.Copy(src, 0, newArray, 0, reduceIndex);
            System.Array.Copy(src, reduceIndex + reduceSize, newArray, reduceIndex, newArray.Length - reduceIndex);
        }
        return newArray;
    }

    private int[][] ReAllocateIntArray(int[][] src, int reduceIndex, int reduceSize) {
        int[][] newArray = new int[src.Length - reduceSize][];
        if (reduceIndex == 0) {
            System.Array.Copy(src, reduceSize, newArray, 0, newArray.Length);
        }
        else if (src.Length == reduceIndex + reduceSize) {
            System.Array.Copy(src, 0, newArray, 0, newArray.Length);
        }
        else {
            System.Array.Copy(src, 0, newArray, 0, reduceIndex);
            System.Array.Copy(src, reduceIndex + reduceSize, newArray, reduceIndex, newArray.Length - reduceIndex);
        }
        return newArray;
    }

    /// <summary>
    /// Grows every per-slot array by one and returns the new slot's index, which is the old count;
    /// with 2 slots it returns 2. The new slot holds zeros and an empty HuntingItems array until
    /// the caller fills it.
    /// </summary>
    public int PrepareNewEntry() {
        MogumonIndex = ReAllocateIntArray(MogumonIndex, 1);
        Kenkou = ReAllocateIntArray(Kenkou, 1);
        Manpuku = ReAllocateIntArray(Manpuku, 1);
        ManpukuMax = ReAllocateIntArray(ManpukuMax, 1);
        Manzoku = ReAllocateIntArray(Manzoku, 1);
        Status = ReAllocateIntArray(Status, 1);
        ItemEffect = ReAllocateIntArray(ItemEffect, 1);
        Mode = ReAllocateIntArray(Mode, 1);

        HuntingDestination = ReAllocateIntArray(HuntingDestination, 1);
        HuntingTimeRemains = ReAllocateIntArray(HuntingTimeRemains, 1);
        HuntingItems = ReAllocateIntArray(HuntingItems, 1);

        Home = ReAllocateIntArray(Home, 1);
        Spicy = ReAllocateIntArray(Spicy, 1);
        Stamina = ReAllocateIntArray(Stamina, 1);
        Slim = ReAllocateIntArray(Slim, 1);
        Sweet = ReAllocateIntArray(Sweet, 1);
        Rich = ReAllocateIntArray(Rich, 1);

        CounterForHuntingKaifuku = ReAllocateLongArray(CounterForHuntingKaifuku, 1);

        LastCheck = ReAllocateLongArray(LastCheck, 1);

        Mogumons++;
        return Mogumons - 1;
    }

    public int AddNewMogmon(Mogumon toAdded) {
        int newEntryIndex = PrepareNewEntry();
        MogumonIndex[newEntryIndex] = toAdded.Index;
        Kenkou[newEntryIndex] = 100;
        // Unlike the initial slot, Manpuku starts at the creature's own ManpukuMax rather than at
        // 100.
        Manpuku[newEntryIndex] = toAdded.ManpukuMax;
        ManpukuMax[newEntryIndex] = toAdded.ManpukuMax;
        Manzoku[newEntryIndex] = 10;
        Status[newEntryIndex] = 0;
        ItemEffect[newEntryIndex] = 0;
        Mode[newEntryIndex] = 0;
        HuntingDestination[newEntryIndex] = 0;
        HuntingTimeRemains[newEntryIndex] = 0;
        HuntingItems[newEntryIndex] = new int[0];
        Home[newEntryIndex] = 0;
        Spicy[newEntryIndex] = 0;
        Stamina[newEntryIndex] = 0;
        Slim[newEntryIndex] = 0;
        Sweet[newEntryIndex] = 0;
        Rich[newEntryIndex] = 0;
        CounterForHuntingKaifuku[newEntryIndex] = 0;
        LastCheck[newEntryIndex] = DateTimeUtil.CurrentTimeLong();
        return newEntryIndex;
    }

    /// <summary>
    /// Removes the slot from every array, so each later slot shifts down by one index.
    /// </summary>
    public void ReleaseMogumon(int selectedMogumon) {
        MogumonIndex = ReAllocateIntArray(MogumonIndex, selectedMogumon, 1);
        Kenkou = ReAllocateIntArray(Kenkou, selectedMogumon, 1);
        Manpuku = ReAllocateIntArray(Manpuku, selectedMogumon, 1);
        ManpukuMax = ReAllocateIntArray(ManpukuMax, selectedMogumon, 1);
        Manzoku = ReAllocateIntArray(Manzoku, selectedMogumon, 1);
        Status = ReAllocateIntArray(Status, selectedMogumon, 1);
        ItemEffect = ReAllocateIntArray(ItemEffect, selectedMogumon, 1);
        Mode = ReAllocateIntArray(Mode, selectedMogumon, 1);
        HuntingDestination = ReAllocateIntArray(HuntingDestination, selectedMogumon, 1);
        HuntingTimeRemains = ReAllocateIntArray(HuntingTimeRemains, selectedMogumon, 1);
        HuntingItems = ReAllocateIntArray(HuntingItems, selectedMogumon, 1);
        Home = ReAllocateIntArray(Home, selectedMogumon, 1);
        Spicy = ReAllocateIntArray(Spicy, selectedMogumon, 1);
        Stamina = ReAllocateIntArray(Stamina, selectedMogumon, 1);
        Slim = ReAllocateIntArray(Slim, selectedMogumon, 1);
        Sweet = ReAllocateIntArray(Sweet, selectedMogumon, 1);
        Rich = ReAllocateIntArray(Rich, selectedMogumon, 1);
        CounterForHuntingKaifuku = ReAllocateLongArray(CounterForHuntingKaifuku, selectedMogumon, 1);
        LastCheck = ReAllocateLongArray(LastCheck, selectedMogumon, 1);
        Mogumons--;
    }

    public enum EvolutionResult {
        None, Evolution, SpecialEvolution, LayingEggs
    }

    /// <summary>
    /// True once more than four slots exist.
    /// </summary>
    public bool IsMogumonOverload(){
        return Mogumons > 4;
    }

    /// <summary>
    /// Manpuku is left unchanged and Update is not called, so Manpuku may exceed the new ManpukuMax
    /// until the next Update clamps it. Resetting LastCheck drops the time elapsed before the
    /// evolution.
    /// </summary>
    public void Evolve(int selectedMogumon, Mogumon toEvolve) {
        MogumonIndex[selectedMogumon] = toEvolve.Index;
        ManpukuMax[selectedMogumon] = toEvolve.ManpukuMax;
        Manzoku[selectedMogumon] = 0;
        ModifyLastCheck(selectedMogumon);
    }

    /// <summary>
    /// The checks run in order: Manzoku below 10 blocks everything, and egg laying wins over both
    /// kinds of evolution. Special evolution needs all six taste stats to reach the creature's
    /// thresholds while Status is 0. For example, Manzoku 12 with Sweet one short of EvoSweet gives
    /// Evolution.
    /// </summary>
    public EvolutionResult JudgeEvolution(int selectedMogumon, Mogumon data) {
        if (Manzoku[selectedMogumon] < 10) {
            return EvolutionResult.None;
        }
        if (data.isLayingEggs()) {
            return EvolutionResult.LayingEggs;
        }
        if (Home[selectedMogumon] >= data.EvoHome &&
            Spicy[selectedMogumon] >= data.EvoSpicy &&
            Stamina[selectedMogumon] >= data.EvoStamina &&
            Slim[selectedMogumon] >= data.EvoSlim &&
            Sweet[selectedMogumon] >= data.EvoSweet &&
            Rich[selectedMogumon] >= data.EvoRich &&
            Status[selectedMogumon] == 0) {
            return EvolutionResult.SpecialEvolution;
        }
        return EvolutionResult.Evolution;
    }

    /// <summary>
    /// p may be negative. LastCheck moves to now before Update runs, so Update only clamps Kenkou
    /// to 0..100 and sets Status; it replays no elapsed time.
    /// </summary>
    public void RestoreKenkou(int selectedMogumon, int p) {
        Kenkou[selectedMogumon] += p;
        ModifyLastCheck(selectedMogumon);
        Update(selectedMogumon);
    }

    public bool IsManpuku(int selectedMogumon) {
        return Manpuku[selectedMogumon] >= ManpukuMax[selectedMogumon];
    }

    public void EatFood(int selectedMogumon, GameFood gf) {
        if (gf.IsFood) {
            // Each Manzoku point adds 50 Manpuku, so Manzoku 3 adds 150. The Update at the end
            // caps the total at ManpukuMax.
            Manpuku[selectedMogumon] += gf.Manzoku * 50;
            Manzoku[selectedMogumon] += gf.Manzoku;
            // Taste stats grow only for creatures whose index ends in a digit below 6: index 23
            // gains them and index 27 does not.
            if (MogumonIndex[selectedMogumon] % 10 < 6) {
                Home[selectedMogumon] += gf.Home;
                Slim[selectedMogumon] += gf.Slim;
                Stamina[selectedMogumon] += gf.Stamina;
                Sweet[selectedMogumon] += gf.Sweet;
                Spicy[selectedMogumon] += gf.Spicy;
                Rich[selectedMogumon] += gf.Rich;
            }
        }
        else if (gf.IsSpecialItem) {
            // Indexes 71 to 74 change Kenkou, and 75 to 78 set the ItemEffect bits read by
            // IsTime2x, IsTime4x, IsItem2x and IsItem4x. Any other index only refreshes LastCheck
            // below.
            switch (gf.Index) {
                case 71:
                    RestoreKenkou(selectedMogumon, -50);
                    break;
                case 72:
                    Kenkou[selectedMogumon] = 0;
                    ModifyLastCheck(selectedMogumon);
                    Update(selectedMogumon);
                    break;
                case 73:
                    RestoreKenkou(selectedMogumon, 50);
                    break;
                case 74:
                    Kenkou[selectedMogumon] = 100;
                    ModifyLastCheck(selectedMogumon);
                    Update(selectedMogumon);
                    break;
                case 75:
                    ItemEffect[selectedMogumon] |= 1;
                    break;
                case 76:
                    ItemEffect[selectedMogumon] |= 2;
                    break;
                case 77:
                    ItemEffect[selectedMogumon] |= 4;
                    break;
                case 78:
                    ItemEffect[selectedMogumon] |= 8;
                    break;
            }
        }
        // Runs after every branch so the caps on Manpuku and Kenkou apply. As in RestoreKenkou,
        // the time since the last check is dropped.
        ModifyLastCheck(selectedMogumon);
        Update(selectedMogumon);
    }

    public void SetHuntingMode(int selectedMogumon, int place, int secondToExplore) {
        Mode[selectedMogumon] = 1;
        HuntingDestination[selectedMogumon] = place;
        HuntingTimeRemains[selectedMogumon] = secondToExplore;
        // Starting the counter at a full unit and stamping LastCheck makes both the hunting time
        // and the first regain count from this call.
        CounterForHuntingKaifuku[selectedMogumon] = AppConfig.HarapekoUnitSec;

        ModifyLastCheck(selectedMogumon);
    }


    /// <summary>
    /// Bit 4 is set by special item 77 and bit 8 by item 78. Bits 1 and 2, from items 75 and 76,
    /// are the time flags.
    /// </summary>
    public bool IsItem2x(int selectedMogumon) {
        return (ItemEffect[selectedMogumon] & 4) != 0;
    }

    public bool IsItem4x(int selectedMogumon) {
        return (ItemEffect[selectedMogumon] & 8)!=0;
    }


    public bool IsTime2x(int selectedMogumon) {
        return (ItemEffect[selectedMogumon] & 1)!=0;
    }

    public bool IsTime4x(int selectedMogumon) {
        return (ItemEffect[selectedMogumon] & 2)!= 0;
    }


    public void ModifyLastCheck(int selectedMogumon){
        LastCheck[selectedMogumon] = DateTimeUtil.CurrentTimeLong();
    }

    public void UpdateAll() {
        // Holds the shared lock for the whole pass. Update takes the same lock again, which a C#
        // lock allows on the same thread.
        lock (GameDataInstance.instanceForLock) {
            for (int i = 0; i < Mogumons; i++)
                Update(i);
        }
    }

    /// <summary>
    /// Brings one slot up to date. It first clamps Manpuku to 0..ManpukuMax and Kenkou to 0..100,
    /// setting Status to 0 at full Kenkou and to 1 at 50 or below. It then replays the time since
    /// LastCheck according to Mode.
    /// </summary>
    public void Update(int selectedMogumon) {
        lock (GameDataInstance.instanceForLock) {
            if (Manpuku[selectedMogumon] > ManpukuMax[selectedMogumon])
                Manpuku[selectedMogumon] = ManpukuMax[selectedMogumon];
            else if (Manpuku[selectedMogumon] < 0)
                Manpuku[selectedMogumon] = 0;

            if (Kenkou[selectedMogumon] < 0)
                Kenkou[selectedMogumon] = 0;
            if (Kenkou[selectedMogumon] >= 100) {
                Kenkou[selectedMogumon] = 100;
                Status[selectedMogumon] = 0;
            }

            if (Kenkou[selectedMogumon] <= 50)
                Status[selectedMogumon] = 1;

            long now = DateTimeUtil.CurrentTimeLong();
            long diff = now - LastCheck[selectedMogumon];
            // If the clock went backwards, LastCheck just moves to now and no stats change.
            if (diff < 0) {
                LastCheck[selectedMogumon] = now;
                return;
            }
            if (diff == 0)
                return;
            switch (Mode[selectedMogumon]) {
                case 0:
                case 2:
                    // Modes 0 and 2 replay whole units of AppConfig.HarapekoUnitSec. Leftover time
                    // stays pending, because LastCheck moves only by whole units, and since the
                    // test is strict, a diff equal to one unit is not yet consumed. For example,
                    // with a unit of 60 and a diff of 150, two units run, LastCheck moves by 120
                    // and 30 remains pending.
                    while (diff > AppConfig.HarapekoUnitSec) {
                        // With both values at zero nothing more can change, so the remaining time
                        // is skipped by moving LastCheck to now.
                        if (Manpuku[selectedMogumon] <= 0 && Kenkou[selectedMogumon] <= 0)
                        {
                            LastCheck[selectedMogumon] = now;
                            return;
                        }
                        diff -= AppConfig.HarapekoUnitSec;
                        LastCheck[selectedMogumon] += AppConfig.HarapekoUnitSec;
                        // For a hungry slot, each unit costs one Kenkou and skips the feeding step
                        // below.
                        if (Manpuku[selectedMogumon] <= 0) {
                            if (Kenkou[selectedMogumon] > 0) {
                                Kenkou[selectedMogumon]--;
                                if (Kenkou[selectedMogumon] <= 50)
                                    Status[selectedMogumon] = 1;
                            }
                            continue;
                        }
                        // For a fed slot, each unit costs one Manpuku and regains one Kenkou, up
                        // to 100.
                        Manpuku[selectedMogumon]--;
                        if (Kenkou[selectedMogumon] < 100) {
                            Kenkou[selectedMogumon] += 1;
                        }
                        if (Kenkou[selectedMogumon] >= 100) {
                            Status[selectedMogumon] = 0;
                        }
                    }
                    break;

                case 1:
                    // Hunting replays one time unit per pass and spends no Manpuku. Kenkou rises
                    // by one each time the counter runs out, but only while Manpuku is above 0.
                    while (diff > 0) {
                        diff--;
                        HuntingTimeRemains[selectedMogumon]--;
                        LastCheck[selectedMogumon]++;

                        CounterForHuntingKaifuku[selectedMogumon]--;
                        if (CounterForHuntingKaifuku[selectedMogumon] == 0) {
                            CounterForHuntingKaifuku[selectedMogumon] = AppConfig.HarapekoUnitSec;
                            if (Manpuku[selectedMogumon] > 0) {
                                if (Kenkou[selectedMogumon] < 100) {
                                    Kenkou[selectedMogumon] += 1;
                                }
                                if (Kenkou[selectedMogumon] >= 100) {
                                    Status[selectedMogumon] = 0;
                                }
                            }
                        }
                        // When hunting time runs out, the slot switches to mode 2 and goto case 0
                        // enters the normal loop with the remaining diff, so time after the hunt
                        // ends is charged in the normal way.
                        if (HuntingTimeRemains[selectedMogumon] <= 0) {
                            HuntingTimeRemains[selectedMogumon] = 0;
                            Mode[selectedMogumon] = 2;

                            goto case 0;
                        }
                    }
                    break;
            }
        }
    }
}
