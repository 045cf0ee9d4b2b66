/*
 * Builds randomized chest contents. Inspector fields hold each chest's settings. Init fills
 * weighted bottle, scroll and equipment lists from a CSV preset, sorting rows by each item's
 * inventory type. GenerateRewards fills up to rewardCount slots, forced categories first. Any
 * slots left are drawn from a pool of generator delegates that persists between calls. Rewards
 * round-trip through comma-joined strings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using ReadWriteCsv;

/// <summary>
/// Pairs an item id with its weight from the preset CSV, for the weighted lists passed to
/// Helper.ThrowDice.
/// </summary>
[Serializable]
public class ChanceContainer : IChance
{
    private string id;
    private float chance;

    public ChanceContainer(string id, float chance)
    {
        this.id = id;
        this.chance = chance;
    }

    public string Id
    {
        get
        {
            return id;
        }
    }

    public float Value
    {
        get
        {
            return chance;
        }
    }

}

public class DropChest : MonoBehaviour
{
    /// <summary>
    /// A generator returns null when it has nothing to give, for example an empty list.
    /// </summary>
    public delegate ChestReward ReawardGenerator();

    [SerializeField]
    private string id;
    [SerializeField]
    private string chestName;
    [SerializeField]
    private float dropChestPercent;
    [SerializeField]
    private DropChestType type;



    [SerializeField]
    private string presetName;
    [SerializeField]
    private int rewardCount;

    [SerializeField]
    private bool forceDropBottle;
    [SerializeField]
    private float bottleChance;
    [SerializeField]
    private int bottleFrom;
    [SerializeField]
    private int bottleTo;
    /// <summary>
    /// Not serialized, so it stays empty until Init runs. The same holds for the scroll and thing
    /// lists.
    /// </summary>
    private List<ChanceContainer> bottleChances = new List<ChanceContainer>();

    [SerializeField]
    private bool forceDropScroll;
    [SerializeField]
    private float scrollChance;
    [SerializeField]
    private int scrollFrom;
    [SerializeField]
    private int scrollTo;
    private List<ChanceContainer> scrollChances = new List<ChanceContainer>();

    [SerializeField]
    private bool forceDropThing;
    [SerializeField]
    private float thingChance;
    [SerializeField]
    private int thingFrom;
    [SerializeField]
    private int thingTo;
    [SerializeField]
    private bool useFilterByHeroLevel;
    [SerializeField]
    private int heroLevelOffset;
    [SerializeField]
    private bool useFilterByHeroClass;
    [SerializeField]
    [EnumFlags]
    private CharacterClassEnum heroClassMask;
    [SerializeField]
    private bool useFilterByThingClass;
    [SerializeField]
    [EnumFlags]
    private ThingClassType thingClassMask;
    private List<ChanceContainer> thingChances = new List<ChanceContainer>();

    [SerializeField]
    private bool forceDropRune;
    [SerializeField]
    private float runeChance;
    [SerializeField]
    private int runeFrom;
    [SerializeField]
    private int runeTo;

    [SerializeField]
    private bool forceDropGold;
    [SerializeField]
    private float goldChance;
    [SerializeField]
    private int goldFrom;
    [SerializeField]
    private int goldTo;

    /// <summary>
    /// Ticket pool built by Generators. Drawn tickets are removed and come back only when the pool
    /// is empty or ResetGenerators clears it.
    /// </summary>
    private List<ReawardGenerator> generators = new List<ReawardGenerator>();


    public string Id
    {
        get
        {
            return id;
        }
    }

    public DropChestType Type
    {
        get
        {
            return type;
        }
    }

    public string Name
    {
        get
        {
            return chestName.Localized();
        }
    }

    public float DropPercent
    {
        get
        {
            return dropChestPercent;
        }
    }

    public string PresetName
    {
        get
        {
            return presetName;
        }
    }

    public ChestReward[] GenerateRewards()
    {
        // Example: rewardCount 4 with forced things rolling 2 and forced gold gives 2 things, 1
        // gold and 1 random slot.
        int count = rewardCount;
        List<ChestReward> result = new List<ChestReward>();
        if (forceDropThing)
        {
            // Random.Range with ints excludes the upper bound, hence thingTo + 1. At least one
            // thing is generated, and never more than the slots left.
            int thingsCount = Mathf.Max(1, UnityEngine .Random .Range(thingFrom, thingTo + 1));
            for (int i = 0; i < thingsCount && count > 0; count--, i++)
            {
                result.Add(GenerateThing());
            }
        }

        // Forced categories each take one slot while slots remain, in the order bottle, scroll,
        // gold, rune.
        if (count > 0 && forceDropBottle)
        {
            result.Add(GenerateBottle());
            count--;
        }

        if (count > 0 && forceDropScroll)
        {
            result.Add(GenerateScroll());
            count--;
        }

        if (count > 0 && forceDropGold)
        {
            result.Add(GenerateGold());
            count--;
        }

        if (count > 0 && forceDropRune)
        {
            result.Add(GenerateRune());
            count--;
        }

        // Each remaining slot draws and removes one ticket. A null reward still uses up its slot,
        // so the array can be shorter than rewardCount.
        for (int i = 0; i < count; i++ )
        {
            int genIndex = UnityEngine.Random.Range(0, Generators.Count);
            ChestReward reward = Generators[genIndex]();
            Generators.RemoveAt(genIndex);
            if (reward != null)
            {
                result.Add(reward);
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// The first ReadRow skips the header row. Each later row gives the id in column 0 and the
    /// weight in column 1. Rows of other inventory types are ignored, and entries are appended
    /// without clearing the lists.
    /// </summary>
    public void Init(CsvFileReader source)
    {
        CsvRow row = new CsvRow();
        source.ReadRow(row);
        while (source.ReadRow(row))
        {
            ChanceContainer chance = new ChanceContainer(row [0], Helper.ConvertToFloat(row [1]));
            switch (ThingsManager.Instance.GetThingType(chance.Id))
            {
                case InventoryType.Bottles:
                    bottleChances.Add(chance);
                    break;
                case InventoryType.Scrolls:
                    scrollChances.Add(chance);
                    break;
                case InventoryType.Weapons:
                case InventoryType.Clothes:
                case InventoryType.Armors:
                case InventoryType.Jewels:
                case InventoryType.Shoes:
                    thingChances.Add(chance);
                    break;
            }
        }
    }

    public string GenerateRewardsSerialization()
    {
        return SerializeRewards(GenerateRewards());
    }

    /// <summary>
    /// Joins each reward's serialization with commas and trims the trailing comma; an empty array
    /// gives "".
    /// </summary>
    public static string SerializeRewards(ChestReward[] rewards)
    {
        StringBuilder sb = new StringBuilder();
        foreach (ChestReward r in rewards)
        {
            sb.Append(r.Serialize());
            sb.Append(',');
        }

        return sb.ToString().TrimEnd(new char[]{ ',' });
    }

    /// <summary>
    /// An empty string gives an empty array. Splitting on commas means a single reward's
    /// serialization must contain no comma to round-trip.
    /// </summary>
    public static ChestReward[] DeserializeRewards(string serialization)
    {
        List<ChestReward> result = new List<ChestReward>();
        if (!serialization.IsNullOrEmpty())
        {
            string[] ss = serialization.Split(new char[] { ',' });
            foreach (string s in ss)
            {
                result.Add(new ChestReward(s));
            }
        }

        return result.ToArray();
    }

    public void ResetGenerators()
    {
        generators.Clear();
    }

    /// <summary>
    /// Rebuilt whenever empty, which also happens partway through GenerateRewards. Each category
    /// gets about 100 tickets in proportion to its chance, rounded half up. Bottle 10, scroll 10,
    /// thing 30, gold 50 gives 10, 10, 30 and 50 tickets. Three equal chances give 33 each, 99 in
    /// all.
    /// </summary>
    private List<ReawardGenerator> Generators
    {
        get
        {
            if (generators.Count == 0)
            {
                float chanceSum = bottleChance + scrollChance + thingChance + runeChance + goldChance;

                int optionsCount = (int)(bottleChance * 100 / chanceSum + 0.5f);
                for (int i = 0; i < optionsCount; i++)
                {
                    generators.Add(GenerateBottle);
                }

                optionsCount = (int)(scrollChance * 100 / chanceSum + 0.5f);
                for (int i = 0; i < optionsCount; i++)
                {
                    generators.Add(GenerateScroll);
                }

                optionsCount = (int)(thingChance * 100 / chanceSum + 0.5f);
                for (int i = 0; i < optionsCount; i++)
                {
                    generators.Add(GenerateThing);
                }

                optionsCount = (int)(goldChance * 100 / chanceSum + 0.5f);
                for (int i = 0; i < optionsCount; i++)
                {
                    generators.Add(GenerateGold);
                }

                optionsCount = (int)(runeChance * 100 / chanceSum + 0.5f);
                for (int i = 0; i < optionsCount; i++)
                {
                    generators.Add(GenerateRune);
                }
            }

            return generators;
        }
    }

    private ChestReward GenerateThing()
    {
        // The hero-level filter compares each item against the selected hero's level plus
        // heroLevelOffset: level 5 with offset 2 admits items needing level 7 or less.
        int heroLevel = PlayersManager.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType) + heroLevelOffset;

        // Works on a copy so filtering never shrinks thingChances.
        List<ChanceContainer> availableThings = new List<ChanceContainer>(thingChances);
        for (int i = 0; i < availableThings.Count; i ++)
        {
            // An item is dropped if any enabled filter rejects it: its level is too high, it
            // shares no hero class with heroClassMask, or its thing class is outside
            // thingClassMask.
            if (useFilterByHeroLevel && ThingsManager.Instance.GetMinHeroLeveForThingById(availableThings[i].Id) > heroLevel ||
                useFilterByHeroClass && (ThingsManager.Instance.GetSupportHeroesForThingById(availableThings[i].Id) & heroClassMask) == 0 ||
                useFilterByThingClass && (ThingsManager.Instance.GetThingClassByThingId(availableThings[i].Id) & thingClassMask) == 0)
            {
                availableThings.RemoveAt(i);
                // Steps back so the element shifted into this index is checked as well.
                i--;
            }
        }

        // Returns a single item, or null when every candidate was filtered out.
        return availableThings.Count > 0 ?
            new ChestReward(ChestRewardType.Thing, Helper.ThrowDice<ChanceContainer>(availableThings.ToArray()).Id,  1) :
            null;
    }

    private ChestReward GenerateBottle()
    {
        // The quantity is random within bottleFrom..bottleTo inclusive, and at least 1.
        return bottleChances.Count > 0 ?
            new ChestReward(ChestRewardType.Thing, Helper.ThrowDice<ChanceContainer>(bottleChances.ToArray()).Id, Mathf.Max(1, UnityEngine.Random.Range(bottleFrom, bottleTo + 1))) :
            null;
    }

    private ChestReward GenerateScroll()
    {
        return scrollChances.Count > 0 ?
            new ChestReward(ChestRewardType.Thing, Helper.ThrowDice<ChanceContainer>(scrollChances.ToArray()).Id, Mathf.Max(1, UnityEngine.Random.Range(scrollFrom, scrollTo + 1))) :
            null;
    }

    private ChestReward GenerateGold()
    {
        // Gold and runes carry no item id, only an amount of at least 1.
        return new ChestReward(ChestRewardType.Gold, null, Mathf.Max(1, UnityEngine.Random.Range(goldFrom, goldTo + 1)));
    }

    private ChestReward GenerateRune()
    {
        return new ChestReward(ChestRewardType.Rune, null, Mathf.Max(1, UnityEngine.Random.Range(runeFrom, runeTo + 1)));
    }
}
