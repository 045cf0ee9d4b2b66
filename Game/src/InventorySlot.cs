/*
 * A single inventory cell that holds a list of items, accepts types by bitmask and is limited by a
 * count. Adding checks only free space, leaving type and ID compatibility to the caller, as
 * Inventory handles them. Each removal path calls Destroy on the item it takes out, so items leave
 * a slot only by being destroyed. Stat queries pass the base value and the shared ID list to every
 * item and sum the answers, which Inventory then adds across slots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InventorySlot
{
	/// <summary>
	/// Bit flags of accepted types. SupportType requires any overlap, so a mask with bits 0110
	/// accepts a type 0010 but not 1000.
	/// </summary>
	private readonly InventoryType typeMask;
	private readonly int capacity;

	/// <summary>
	/// Insertion order matters: the first item drives ThingId, the icon and the color, and removal
	/// by ID takes the most recent match.
	/// </summary>
	private readonly List<ThingBase> things = new List<ThingBase>();

	public InventoryType TypeMask { get { return this.typeMask; } }

	public bool SupportType(InventoryType type) { return ((typeMask&type) != 0); }

    /// <summary>
    /// These describe the first item only and fall back to null, Invalid or clear when the slot is
    /// empty.
    /// </summary>
    public string ThingId { get { return (this.things.Count > 0) ? this.things[0].Id : null; } }
	public InventoryType ThingType { get { return (this.things.Count > 0) ? this.things[0].Type : InventoryType.Invalid; } }
    public string IconName { get { return (this.things.Count > 0) ? this.things[0].IconName : null; } }
    public Color BacklightColor { get { return (this.things.Count > 0) ? this.things[0].BacklightColor : Color.clear; } }
	public int Capacity { get { return this.capacity; } }
	public int Count { get { return this.things.Count; } }

	public bool IsEmpty { get { return this.things.Count == 0; } }

	/// <summary>
	/// Uses int.MaxValue as capacity, so HaveFreeSpace stays true for any reachable count.
	/// </summary>
	public InventorySlot(InventoryType typeMask) : this(typeMask, int.MaxValue) {}

    public InventorySlot(InventoryType typeMask, int capacity)
	{
		this.typeMask = typeMask;
		this.capacity = capacity;
	}

	public ThingBase[] GetAllThings()
	{
		return this.things.ToArray();
	}


	/// <summary>
	/// Doesn't check type or ID; callers must ensure the slot supports the item and keep IDs
	/// consistent if that matters.
	/// </summary>
	public bool TryAdd(ThingBase newThing)
	{
		if (this.HaveFreeSpace)
		{
			this.things.Add(newThing);
			return true;
		}

		return false;
	}

	public bool HaveFreeSpace { get { return this.things.Count < this.capacity; } }

	// Works only if slot contains one thing type at the moment
	public bool TryRemoveOne()
	{
		// On an empty slot ThingId is null and the loop in TryRemove(string) runs no iterations,
		// so this returns false.
		return this.TryRemove(this.ThingId);
	}

	public bool TryRemove(ThingBase thing)
	{
		// List.Remove drops the first equal entry, and Destroy runs only if the entry was actually
		// present.
		if (this.things.Remove(thing))
		{
			thing.Destroy();

			return true;
		}

		return false;
	}

	public bool TryRemove(string id)
	{
		// Scans from the end, so the most recently added item with this ID is destroyed and
		// removed.
		for (int i = things.Count-1; i >= 0; i--)
		{
			if (this.things[i].Id.Equals(id))
			{
				this.things[i].Destroy();
				this.things.RemoveAt(i);

				return true;
			}
		}

		return false;
	}

	public bool TryRemoveAll(string id)
	{
		bool removed = false;

		// Iterating backward keeps the indices of unvisited items stable as RemoveAt shifts the
		// later ones down.
		for (int i = things.Count-1; i >= 0; i--)
		{
			if (this.things[i].Id.Equals(id))
			{
				this.things[i].Destroy();
				this.things.RemoveAt(i);

				removed = true;
			}
		}

		return removed;
	}

	public ThingBase GetThing(string id)
	{
		return things.Find(item => item.Id.Equals(id));
	}

	public bool Contains(string id)
	{
		return (this.things.Find(thing => thing.Id.Equals(id)) != null);
	}

	public bool Contains(ThingBase thing)
	{
		return things.Contains(thing);
	}

	public void Clear()
	{
		// Each item is destroyed before the list is emptied.
		foreach (ThingBase thing in things)
			thing.Destroy();

		things.Clear();
	}

	public void Attack(Damage damageInfo)
	{
		this.DoForAll(delegate(ThingBase thing) {
			thing.Attack(damageInfo);
		});
	}

	/// <summary>
	/// Each item gets the full ID list from Inventory, so a bonus can depend on items in any slot.
	/// </summary>
	public float GetAdditionalDamage(List<string> thingsIDs)
	{
		float sum = 0f;

		this.DoForAll(delegate(ThingBase thing) {
			sum += thing.GetAdditionalDamage(thingsIDs);
        });

		return sum;
	}

	public float GetStrength(float baseStrength, List<string> thingsIDs)
	{
		float sum = 0f;

		this.DoForAll(delegate(ThingBase thing) {
			sum += thing.GetStrength(baseStrength, thingsIDs);
        });

		return sum;
	}

	public float GetAgility(float baseValue, List<string> thingsIDs)
	{
		float sum = 0f;

		this.DoForAll(delegate(ThingBase thing) {
			sum += thing.GetAgility(baseValue, thingsIDs);
        });

		return sum;
	}

	public float GetIntelligence(float baseValue, List<string> thingsIDs)
	{
		float sum = 0f;

		this.DoForAll(delegate(ThingBase thing) {
			sum += thing.GetIntelligence(baseValue, thingsIDs);
        });

		return sum;
	}

    public float GetHealthRegeneration(float baseValue, List<string> thingsIDs)
    {
		float sum = 0f;

		this.DoForAll(delegate(ThingBase thing) {
			sum += thing.GetHealthRegeneration(baseValue, thingsIDs);
        });

		return sum;
    }

    /// <summary>
    /// Integer stats are summed as int, so the item answers are never rounded here.
    /// </summary>
    public int GetMaxHealth(int baseValue, List<string> thingsIDs)
    {
		int sum = 0;

		this.DoForAll(delegate(ThingBase thing) {
			sum += thing.GetMaxHealth(baseValue, thingsIDs);
        });

		return sum;
    }

    public float GetManaRegeneration(float baseValue, List<string> thingsIDs)
    {
		float sum = 0f;

		this.DoForAll(delegate(ThingBase thing) {
			sum += thing.GetManaRegeneration(baseValue, thingsIDs);
        });

		return sum;
    }

    public int GetMaxMana(int baseValue, List<string> thingsIDs)
    {
		int sum = 0;

		this.DoForAll(delegate(ThingBase thing) {
			sum += thing.GetMaxMana(baseValue, thingsIDs);
        });

		return sum;
    }

    public float GetDamage(float baseValue, List<string> thingsIDs)
    {
		float sum = 0f;

		this.DoForAll(delegate(ThingBase thing) {
			sum += thing.GetDamage(baseValue, thingsIDs);
        });

		return sum;
    }

    public float GetPhysicsResist(float baseValue, List<string> thingsIDs)
    {
		float sum = 0f;

		this.DoForAll(delegate(ThingBase thing) {
			sum += thing.GetPhysicsResist(baseValue, thingsIDs);
        });

		return sum;
    }

    public float GetMagicResist(float baseValue, List<string> thingsIDs)
    {
		float sum = 0f;

		this.DoForAll(delegate(ThingBase thing) {
			sum += thing.GetMagicResist(baseValue, thingsIDs);
        });

		return sum;
    }

    public float GetAttackSpeed(float baseValue, List<string> thingsIDs)
    {
		float sum = 0f;

		this.DoForAll(delegate(ThingBase thing) {
			sum += thing.GetAttackSpeed(baseValue, thingsIDs);
        });

		return sum;
    }

    public float GetMoveSpeed(float baseValue, List<string> thingsIDs)
    {
		float sum = 0f;

		this.DoForAll(delegate(ThingBase thing) {
			sum += thing.GetMoveSpeed(baseValue, thingsIDs);
        });

		return sum;
    }

    public float GetDodgeChance(float baseValue, List<string> thingsIDs)
    {
		float sum = 0f;

		this.DoForAll(delegate(ThingBase thing) {
			sum += thing.GetDodgeChance(baseValue, thingsIDs);
        });

		return sum;
    }

    public float GetCriticalChance(float baseValue, List<string> thingsIDs)
    {
		float sum = 0f;

		this.DoForAll(delegate(ThingBase thing) {
			sum += thing.GetCriticalChance(baseValue, thingsIDs);
        });

		return sum;
    }

    public float GetCriticalDamageChance(float baseValue, List<string> thingsIDs)
    {
		float sum = 0f;

		this.DoForAll(delegate(ThingBase thing) {
			sum += thing.GetCriticalDamageChance(baseValue, thingsIDs);
        });

		return sum;
    }

    public int GetAttackRange(int baseValue, List<string> thingsIDs)
    {
		int sum = 0;

		this.DoForAll(delegate(ThingBase thing) {
			sum += thing.GetAttackRange(baseValue, thingsIDs);
        });

		return sum;
    }

    public float GetVisualRange(float baseValue, List<string> thingsIDs)
    {
		float sum = 0f;

		this.DoForAll(delegate(ThingBase thing) {
			sum += thing.GetVisualRange(baseValue, thingsIDs);
        });

		return sum;
    }

	/// <summary>
	/// ORs the flag over all items; an empty slot reports false.
	/// </summary>
	public bool IsImmortal
	{
		get {
			bool result = false;

			this.DoForAll(delegate(ThingBase thing) {
				result |= thing.IsImmortal;
			});

			return result;
		}
	}

	public bool IsInvisible
	{
		get {
			bool result = false;

			this.DoForAll(delegate(ThingBase thing) {
				result |= thing.IsInvisible;
			});

			return result;
		}
	}

	/// <summary>
	/// Index loop over the items in insertion order.
	/// </summary>
	private void DoForAll(Action<ThingBase> action)
	{
		for (int i = 0; i < this.things.Count; i++)
			action(things[i]);
	}
}
