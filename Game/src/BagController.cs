/*
 * Keeps a fixed array of inventory slots, each holding up to five items of one thing id, and turns
 * it to and from a comma-separated text of "id-count" entries. BagSlot stores one id and a count,
 * and answers display queries through the ThingsManager and PlayersManager singletons, giving
 * neutral values when it is empty. BagContainer builds its slots, loads them through Init once
 * until Reset clears the flag, and moves ids between a caller's list and one of its slots under a
 * shared lock. TryAddTo and TryRemoveFrom sort and shrink the caller's list in place, may put a
 * new slot object in the array, and raise OnBagChanged.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SimpleJSON;
using UnityEngine;

public class BagSlot
{
    private const int DEFAULT_CAPACITY = 5;

    private readonly int capacity;
    /// <summary>
    /// Kept when the count falls to zero, so Serialize still writes the old id; ThingId hides it,
    /// and TryAdd on an empty slot overwrites it.
    /// </summary>
    private string thingId;
    private int count;

    public BagSlot()
    {// standard constructor default slot
        capacity = DEFAULT_CAPACITY;
        thingId = string.Empty;
        count = 0;
    }

    /// <summary>
    /// Parses one "id-count" entry, so "sword-3" gives count 3; a bare id counts as one item, and a
    /// count that is not an integer makes Convert.ToInt32 throw a FormatException.
    /// </summary>
    public BagSlot(string serialize)
    {
        var splited = serialize.Split('-');
        capacity = DEFAULT_CAPACITY;
        thingId = splited[0];
        count = splited.Length > 1 ? Convert.ToInt32(splited[1]) : 1;
    }

    public bool HaveFreeSpace
    {
        get
        {
            return count < capacity;
        }
    }

    public bool IsEmpty
    {
        get
        {
            return count == 0;
        }
    }

    /// <summary>
    /// IsEmpty is tested first because ThingId is null on an empty slot.
    /// </summary>
    public bool Contains(string thingId)
    {
        return (!IsEmpty) && ThingId.Equals(thingId);
    }

    #region getters

    public int Count
    {
        get
        {
            return count;
        }
    }

    public int Capacity
    {
        get
        {
            return capacity;
        }
    }

    public string ThingId
    {
        get
        {
            return count > 0 ? thingId : null;
        }
    }

    public bool ThingAvailableByLevel
    {
        get
        {
            return count > 0
                    && SingletonMonoBehaviour<ThingsManager>.Instance.GetMinHeroLeveForThingById(thingId) <= SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType);
        }
    }

    public bool ThingValidByHeroClass
    {
        get
        {
            return count > 0
                    && SingletonMonoBehaviour<ThingsManager>.Instance.IsValidHeroesForThing(thingId, SelectHeroManager.SelectedHeroType);
        }
    }

    public int MinHeroesLevel
    {
        get
        {
            return count > 0 ? SingletonMonoBehaviour<ThingsManager>.Instance.GetMinHeroLeveForThingById(thingId) : 0;
        }
    }

    public InventoryType ThingType
    {
        get
        {
            return count > 0 ? SingletonMonoBehaviour<ThingsManager>.Instance.GetThingType(thingId) : default(InventoryType);
        }
    }

    public string IconName
    {
        get
        {
            return count > 0 ?  SingletonMonoBehaviour<ThingsManager>.Instance.GetThingIconName(thingId) : null;
        }
    }

    public Color BacklightColor
    {
        get
        {
            return count > 0 ? SingletonMonoBehaviour<ThingsManager>.Instance.GetColorByThingId(thingId) : Color.clear;
        }
    }

    #endregion

    public bool TryAdd(string thingId)
    {
        // The order matters: an empty slot takes any id without touching the null ThingId, and a
        // filled slot takes only its own id, and only while below capacity.
        if (IsEmpty || (ThingId.Equals(thingId) && HaveFreeSpace))
        {
            if (IsEmpty)
            {
                this.thingId = thingId;
            }
            count++;
            return true;
        }
        return false;
    }

    public bool TryRemoveOne()
    {
        return TryRemove(ThingId);
    }

    public bool TryRemove(string thingId)
    {
        if (count > 0 && ThingId.Equals(thingId))
        {
            count--;
            return true;
        }
        return false;
    }

    public string Serialize()
    {
        return thingId + '-' + count;
    }
}

public class BagContainer
{
    private readonly BagSlot[] slots;
    private bool isInit;
    public event Action OnBagChanged;
    private readonly object accesLocker = new object();

    public BagContainer()
    {
        slots = new BagSlot[0];
    }

    public BagContainer(int capacity)
    {
        slots = new BagSlot[capacity];
        for (int i = 0; i < slots.Length;++i)
        {
            slots[i] = new BagSlot();
        }
    }

    public bool IsInit
    {
        get
        {
            return isInit;
        }
    }

    /// <summary>
    /// Loads only on the first call after construction or Reset, and only if the entry count equals
    /// the slot count; on a mismatch the slots stay as they are, but isInit is still set.
    /// </summary>
    public void Init(string serialize)
    {
        lock (accesLocker)
        {
            if (!isInit)
            {
                var splited = serialize.Split(',');
                if (splited.Length == slots.Length)
                {
                    for (int i = 0; i < splited.Length; i++)
                    {
                        slots[i] = new BagSlot(splited[i]);
                    }
                }
            }
            isInit = true;
        }
    }

    public void Reset()
    {
        isInit = false;
    }

    public string Serialize()
    {
        var builder = new StringBuilder();
        foreach (var slot in slots)
        {
            builder.Append(slot.Serialize());
            builder.Append(',');
        }
        return builder.ToString().TrimEnd(new []{','});
    }

    public BagSlot[] SlotsContains(string thingId)
    {
        lock (accesLocker)
        {
            var resList = new List<BagSlot>();
            foreach (var slot in slots)
            {
                if (slot.Contains(thingId))
                {
                    resList.Add(slot);
                }
            }
            return resList.ToArray();
        }
    }

    public BagSlot[] Slots
    {
        get
        {
            lock (accesLocker)
            {
                // This is the internal array itself, so writes made through it skip the lock and
                // OnBagChanged.
                return slots;
            }
        }
    }

    public bool Contains(string thingId)
    {
        lock (accesLocker)
        {
            foreach (var slot in slots)
            {
                if (slot.Contains(thingId))
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Sorts the caller's list in place and adds only the run of ids equal to its first element,
    /// removing each added id from the list. The slot must be an element of this container, because
    /// Array.IndexOf compares references and gives -1 for any other slot. Callers must keep the
    /// returned slot, since it may be a new object. Example: an empty slot with the list
    /// [b,a,a,a,a,a,a] sorts it to six a then b. The slot is rebuilt holding one a, the loop adds
    /// four more up to capacity 5, and [a,b] remains.
    /// </summary>
    public BagSlot TryAddTo(List<string> addThingIds, BagSlot slot)
    {
        lock (accesLocker)
        {
            addThingIds.Sort();//sort for group items
            if (addThingIds.Count == 0)
            {
                return slot;
            }

            var addedThingId = addThingIds[0];
            if (slot.IsEmpty)//set new empty slot to addThingIds[0]
            {
                slot = slots[Array.IndexOf(slots, slot)] = new BagSlot(addThingIds[0]);
                addThingIds.RemoveAt(0);
            }
            else if (!slot.Contains(addedThingId) || !slot.HaveFreeSpace)
            {//holds another thing or is full
                return slot;
            }

            while (slot.HaveFreeSpace && addThingIds.Count > 0 && addedThingId.Equals(addThingIds[0]))
            {//add in slot until free space and list has same addThingId
                if (slot.TryAdd(addThingIds[0]))
                {
                    addThingIds.RemoveAt(0);
                }
            }
            // Reached only after at least one id was added; handlers run while the lock is still
            // held.
            if (OnBagChanged != null)
            {
                OnBagChanged();
            }
            return slot; 
        }
    }

    /// <summary>
    /// Sorts the caller's list in place and removes from the slot only the run of ids equal to its
    /// first element, taking each removed id off the list. Example: a slot holding three a with the
    /// list [a,a,a,a,b] gives up all three, leaving [a,b], and the emptied slot is replaced by a
    /// new empty one. The slot must belong to this container, as in TryAddTo. OnBagChanged fires
    /// even when nothing was removed.
    /// </summary>
    public BagSlot TryRemoveFrom(List<string> removeThingIds, BagSlot slot)
    {
        lock (accesLocker)
        {
            removeThingIds.Sort();//sort for group items
            if (removeThingIds.Count == 0)
            {
                return slot;
            }

            var removedThingId = removeThingIds[0];
            for (int i = 0; i < removeThingIds.Count && removedThingId.Equals(removeThingIds[i]); i++)
            {//remove items in slot
                if (slot.TryRemove(removeThingIds[i]))
                {
                    removeThingIds.RemoveAt(i);
                    // Steps back so that the element shifted into index i is checked next.
                    i--;
                }
            }
            if (slot.Count == 0)
            {
                slot = slots[Array.IndexOf(slots, slot)] = new BagSlot();
            }
            if (OnBagChanged != null)
            {
                OnBagChanged();
            }
            return slot;
        }
    }
}
