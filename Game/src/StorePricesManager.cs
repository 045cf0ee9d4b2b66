/*
 * Loads per-price settings from a CSV config and serves the store's price components through
 * lookups by id, type, group and subgroup. Every query goes through the Prices property. On first
 * use it collects StorePrice components from this object if the serialized list is empty, loads
 * the static settings table once, and passes each price its matching row through Init.
 * LoadPreferences reads the cached CSV synchronously and then requests fresh data. That request's
 * callback only overwrites the cache, so new values take effect on a later load.
 */
using System;
using System.Collections.Generic;
using ReadWriteCsv;
using UnityEngine;
using System.IO;

/// <summary>
/// Holds one CSV row: column 0 is the price id, column 1 the count, and columns 2 to 4 optional
/// costs. An empty optional cell becomes null rather than zero. Convert.ToInt32 throws
/// FormatException on a non-numeric cell, so one bad row aborts the whole load.
/// </summary>
public class StorePricesSettingsContainer
{
    public readonly string id;
    public readonly int count;
    public readonly int? buyGoldCost;
    public readonly int? buyRuneCost;
    public readonly int? sellGoldCost;
    public readonly int? sellRuneCost;

    public StorePricesSettingsContainer(CsvRow data)
    {
        this.id = data[0];
        this.count = Convert.ToInt32(data[1]);
        this.buyGoldCost = !data[2].IsNullOrEmpty() ? (int?)Convert.ToInt32(data[2]) : null;
        this.buyRuneCost = !data[3].IsNullOrEmpty() ? (int?)Convert.ToInt32(data[3]) : null;
        this.sellGoldCost = !data[4].IsNullOrEmpty() ? (int?)Convert.ToInt32(data[4]) : null;
    }
}

public class StorePricesManager : SingletonMonoBehaviour<StorePricesManager>
{
    /// <summary>
    /// isInit is per instance while loadedPreferences is static, so a second manager reuses the
    /// table already read. Prices whose Id has no row are never passed to Init.
    /// </summary>
    private List<StorePrice> Prices
    {
        get
        {
            if (this.prices.Count == 0)
            {
                this.prices = new List<StorePrice>(GetComponents<StorePrice>());
            }
            if (this.isInit == false)
            {
                if (loadedPreferences == null || loadedPreferences.Count == 0)
                {
                    this.LoadPreferences();
                }
                foreach (StorePrice price in prices)
                {
                    if (loadedPreferences.ContainsKey(price.Id) == true)
                    {
                        price.Init(loadedPreferences[price.Id]);
                    }
                }
                isInit = true;
            }
            return this.prices;
        }
    }

    private void LoadPreferences()
    {

        using (var stream = new MemoryStream(PreloadCSVConfigsManager.LoadCsvFile("PricePreferences")))
        {
            using (var reader = new CsvFileReader(stream))
            {
                var row = new CsvRow();
                // The first read skips the header line.
                reader.ReadRow(row);
                loadedPreferences = new Dictionary<String, StorePricesSettingsContainer>();
                while (reader.ReadRow(row))
                {
                    // The single CsvRow is reused for every line, which works because the
                    // container copies the cells into its fields at once. Add throws
                    // ArgumentException on a duplicate id in column 0.
                    loadedPreferences.Add(row[0], new StorePricesSettingsContainer(row));
                }
            }
        }
        LoadFromWWWManager.LoadDataRequest("PricePreferences", data =>
        {
            PreloadCSVConfigsManager.SaveCsvFile("PricePreferences", data);
        });
    }

    public float GoldToRuneExchangeValue
    {
        get { return this.goldToRuneExchangeValue; }
    }

    public float RuneToGoldExchangeValue
    {
        get { return this.runeToGoldExchangeValue; }
    }

    /// <summary>
    /// Linear search by Id that returns null when nothing matches. The cast throws
    /// InvalidCastException if the match is not a T.
    /// </summary>
    public T GetPriceById<T>(string id) where T : StorePrice
    {
        StorePrice found = this.Prices.Find((StorePrice price) =>
        {
            return price.Id.Equals(id);
        });
        return found == null ? null : (T)found;
    }

    /// <summary>
    /// Compares exact runtime types, so subclasses of T are not returned. For example,
    /// GetPricesByType&lt;StoreThingPrice&gt;() skips TutorialStoreThingPrice components, and
    /// GetThingPriceByThingId inherits this.
    /// </summary>
    public List<T> GetPricesByType<T>() where T : StorePrice
    {
        var prices = new List<T>();
        foreach (StorePrice price in Prices)
        {
            if (price.GetType().Equals(typeof(T)))
            {
                prices.Add((T)price);
            }
        }
        return prices;
    }

    public StoreThingPrice GetThingPriceByThingId(string id)
    {
        List<StoreThingPrice> prices = this.GetPricesByType<StoreThingPrice>();
        return prices.Find((StoreThingPrice price) =>
        {
            return price.ThingId.Equals(id);
        });
    }

    /// <summary>
    /// Distinct group names in first-seen order: groups A, B, A give [A, B].
    /// </summary>
    public string[] GetAllGroups()
    {
        var groups = new List<string>();
        foreach (StorePrice price in Prices)
        {
            if (!groups.Contains(price.Group))
            {
                groups.Add(price.Group);
            }
        }
        return groups.ToArray();
    }

    /// <summary>
    /// Returns null for a null or empty group, but an empty array when the group exists and nothing
    /// matches; the same holds for the two GetPricesBy group methods below.
    /// </summary>
    public string[] GetAllSubgroupsFromGroup(string group)
    {
        if (group.IsNullOrEmpty())
            return null;

        var subGroup = new List<string>();
        foreach (StorePrice price in Prices)
        {
            if (price.Group.Equals(group) && !subGroup.Contains(price.Subgroup))
            {
                subGroup.Add(price.Subgroup);
            }
        }
        return subGroup.ToArray();
    }

    public StorePrice[] GetPricesByGroup(string group)
    {
        return group.IsNullOrEmpty() ? null : this.Prices.FindAll((price) =>
        {
            return price.Group.Equals(group);
        }).ToArray();
    }

    public StorePrice[] GetPricesByGroupAndSubgroup(string group, string subgroup)
    {
        return group.IsNullOrEmpty() ? null : this.Prices.FindAll((price) =>
        {
            return price.Subgroup.Equals(subgroup) && price.Group.Equals(group);
        }).ToArray();
    }

    [SerializeField]
    private List<StorePrice> prices = new List<StorePrice>();
    [SerializeField]
    private float goldToRuneExchangeValue;
    [SerializeField]
    private float runeToGoldExchangeValue;

    /// <summary>
    /// Static, so it is shared by all managers and loaded only when null or empty.
    /// </summary>
    private static Dictionary<string, StorePricesSettingsContainer> loadedPreferences;
    private bool isInit;
}
