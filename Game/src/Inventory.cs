/*
 * Holds items in a fixed list of slots and layers their stat bonuses over a wrapped parameter
 * source. Add and remove calls pick a slot, hand the work to InventorySlot, and then raise
 * OnInventoryChanged, whose first handler rebuilds the cached list of all item IDs. Most stat
 * getters read a base value from the child container and add what every item in every slot returns
 * for that base and that ID list, so an item's bonus can depend on which other items are present.
 * Flags such as immortality and invisibility are ORed across the child and all items.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Inventory : IParametersContainer
{
	/// <summary>
	/// Slots are supplied by the caller and are never added or removed here, so Capacity is the
	/// slot count, not the item count.
	/// </summary>
	private List<InventorySlot> inventorySlots;
	/// <summary>
	/// Source of base values that the stat getters extend; it is read again on every getter call,
	/// with nothing cached.
	/// </summary>
	private IParametersContainer childContainer;

	public event Action<Inventory> OnInventoryChanged;

	/// <summary>
	/// IDs of every item across all slots, duplicates included. UpdateIDsCach rebuilds it on each
	/// change event, and it is passed to every item's bonus calculation.
	/// </summary>
	private List<string> allThingsIDs;

	public IParametersContainer ChildContainer { get { return childContainer; } }
	public int Capacity { get { return inventorySlots.Count; } }
	/// <summary>
	/// Returns a copy of the slot list, so callers can't reorder or replace slots, though the slot
	/// objects themselves are shared.
	/// </summary>
	public InventorySlot[] Slots { get { return inventorySlots.ToArray(); } }

	public Inventory(List<InventorySlot> inventorySlots, IParametersContainer childContainer)
	{
		this.inventorySlots = inventorySlots;
		this.childContainer = childContainer;

		this.allThingsIDs = new List<string>();
		// This handler is subscribed first, so it runs before any handler added later, and those
		// handlers already see the refreshed ID cache.
		this.OnInventoryChanged += this.UpdateIDsCach;
	}

	public ThingBase[] GetAllThings()
	{
		List<ThingBase> things = new List<ThingBase>();

		foreach (InventorySlot slot in this.inventorySlots)
			things.AddRange(new List<ThingBase>(slot.GetAllThings()));

		return things.ToArray();
	}

	public ThingBase[] GetThingsByType(InventoryType type)
	{
		List<ThingBase> things = new List<ThingBase>();

		// A slot's type mask can overlap several types, so each thing is filtered again below by
		// exact type equality.
		List<InventorySlot> slots = this.inventorySlots.FindAll(s => s.SupportType(type));

		foreach (InventorySlot slot in slots)
		{
			ThingBase[] slotThings = slot.GetAllThings();

			foreach (ThingBase thing in slotThings)
			{
				if (thing.Type.Equals(type))
					things.Add(thing);
			}
		}

		return things.ToArray();
	}

	/// <summary>
	/// Without an explicit slot, it uses the slot holding that ID with the fewest items; with
	/// counts 3 and 1 it reads from the slot with 1. It returns null when no slot, or the given
	/// slot, holds the ID.
	/// </summary>
	public ThingBase GetThing(string id, InventorySlot getFrom = null)
	{
		if (getFrom == null)
		{
			var slots = this.inventorySlots.FindAll(s => s.Contains(id));

			if (slots.Count > 0)
			{
				getFrom = slots[0];

				for (int i = 1; i < slots.Count; i++)
				{
					if (slots[i].Count < getFrom.Count)
						getFrom = slots[i];
				}
			}
		}

		return (getFrom != null && getFrom.Contains(id)) ? getFrom.GetThing(id) : null;
	}

	public bool TryAdd(ThingBase newThing, Hero owner, InventorySlot addTo = null)
	{
		// Rejects the item when the selected hero's level is below the item's minimum or the item
		// isn't allowed for that hero. Both checks use SelectHeroManager.SelectedHeroType rather
		// than the owner argument.
		if (SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType) < newThing.MinHeroLevel
		    || !SingletonMonoBehaviour<ThingsManager>.Instance.IsValidHeroesForThing(newThing.Id, SelectHeroManager.SelectedHeroType))
		{
			return false;
		}

		if (addTo == null)
		{
			// Candidate slots accept the item's type and are either empty or already hold the same
			// ID with room left. The fullest candidate wins: with candidate counts 0, 2 and 1 the
			// slot with 2 is used, keeping equal items together.
			var slots = this.inventorySlots.FindAll(s => s.SupportType(newThing.Type) && (s.IsEmpty || (s.Contains(newThing.Id) && s.HaveFreeSpace)));

			if (slots.Count > 0)
			{
				addTo = slots[0];

				for (int i = 1; i < slots.Count; i++)
				{
					if (slots[i].Count > addTo.Count)
						addTo = slots[i];
				}
			}
		}

		// These checks also vet a slot the caller passed in; capacity is enforced inside
		// InventorySlot.TryAdd.
		if (addTo != null
            && addTo.SupportType(newThing.Type)
            && (addTo.IsEmpty || addTo.Contains(newThing.Id))
            && addTo.TryAdd(newThing))
		{
			// Added is called only after the slot has accepted the item, and before listeners are
			// told of the change.
			newThing.Added(owner);

			if (OnInventoryChanged != null)
				OnInventoryChanged(this);

			return true;
		}

		return false;
	}

	/// <summary>
	/// Matches by reference. The loop stops at the first slot holding the item and returns false if
	/// that slot refuses to remove it.
	/// </summary>
	public bool TryRemove(ThingBase thing)
	{
		foreach (InventorySlot slot in this.inventorySlots)
		{
			if (slot.Contains(thing))
			{
				if (slot.TryRemove(thing))
				{
					if (OnInventoryChanged != null)
						OnInventoryChanged(this);

					return true;
				}
				else
				{ break; }
			}
		}

		return false;
	}

	/// <summary>
	/// Removes one item with this ID, by default from the matching slot with the fewest items,
	/// choosing the slot the same way GetThing does.
	/// </summary>
	public bool TryRemove(string id, InventorySlot removeFrom = null)
	{
		if (removeFrom == null)
		{
			var slots = this.inventorySlots.FindAll(s => s.Contains(id));

			if (slots.Count > 0)
			{
				removeFrom = slots[0];

				for (int i = 1; i < slots.Count; i++)
				{
					if (slots[i].Count < removeFrom.Count)
						removeFrom = slots[i];
				}
			}
		}

		if (removeFrom != null && removeFrom.Contains(id) && removeFrom.TryRemove(id))
		{
			if (OnInventoryChanged != null)
				OnInventoryChanged(this);

			return true;
		}

		return false;
	}

	/// <summary>
	/// With no slot given, the ID is removed from every slot that holds it. The event fires once,
	/// and only if something was removed.
	/// </summary>
	public bool TryRemoveAll(string id, InventorySlot removeFrom = null)
	{
		bool removed = false;

		if (removeFrom == null)
		{
			var slots = this.inventorySlots.FindAll(s => s.Contains(id));

			foreach (InventorySlot slot in slots)
				removed |= slot.TryRemoveAll(id);
		}
		else if (removeFrom.Contains(id))
		{
			removed |= removeFrom.TryRemoveAll(id);
		}

		if (removed)
		{
			if (OnInventoryChanged != null)
				OnInventoryChanged(this);

			return true;
		}

		return false;
	}

	public bool Contains(string id, InventorySlot checkIn = null)
	{
		if (checkIn == null)
		{
			foreach (InventorySlot slot in this.inventorySlots)
			{
				if (slot.Contains(id))
					return true;
			}
		}
		else
		{
			return checkIn.Contains(id);
		}

		return false;
	}

	/// <summary>
	/// Destroys every item through InventorySlot.Clear and raises the change event every time, even
	/// when nothing was held.
	/// </summary>
	public void Clear()
	{
		this.DoForAll(delegate(InventorySlot slot) {
			slot.Clear();
		});

		if (OnInventoryChanged != null)
			OnInventoryChanged(this);
	}

	/// <summary>
	/// Sum of every item's extra damage given the current ID cache; unlike the stat getters it has
	/// no base value from the child container.
	/// </summary>
	public float AdditionalDamage
	{
		get {
			float sum = 0f;

			this.DoForAll(delegate(InventorySlot slot) {
				sum += slot.GetAdditionalDamage(allThingsIDs);
			});

			return sum;
		}
	}

	/// <summary>
	/// Rebuilds the ID cache from scratch on each change; the Inventory argument is not used.
	/// </summary>
	private void UpdateIDsCach(Inventory inv)
	{
		ThingBase[] things = GetAllThings();

		this.allThingsIDs.Clear();

		foreach (ThingBase thing in things)
			this.allThingsIDs.Add(thing.Id);
	}

	#region IParametersContainer implementation

	/// <summary>
	/// The result is the base plus the item bonuses, and each item is given the base. With child
	/// Strength 10 and items returning 2 and 3 the total is 15. The other stat getters below follow
	/// the same pattern.
	/// </summary>
	public float Strength
	{
		get {
			float baseValue = this.ChildContainer.Strength;

			return baseValue + GetStrength(baseValue);
		}
	}

	public float Agility
	{
		get {
			float baseValue = this.ChildContainer.Agility;

			return baseValue + GetAgility(baseValue);
		}
	}

	public float Intelligence
	{
		get {
			float baseValue = this.ChildContainer.Intelligence;

			return baseValue + GetIntelligence(baseValue);
		}
	}

    /// <summary>
    /// Health is stored on the inventory itself and is neither read from nor passed to the child
    /// container; Mana below works the same way.
    /// </summary>
    public int Health
    {
        get;
        set;
    }

    public float HealthRegeneration
    {
        get {
			float baseValue = this.ChildContainer.HealthRegeneration;

			return baseValue + GetHealthRegeneration(baseValue);
		}
    }

    public int MaxHealth
    {
        get {
			int baseValue = this.ChildContainer.MaxHealth;

			return baseValue + GetMaxHealth(baseValue);
		}
    }

    public int Mana
    {
        get;
		set;
    }

    public float ManaRegeneration
    {
        get {
			float baseValue = this.ChildContainer.ManaRegeneration;

			return baseValue + GetManaRegeneration(baseValue);
		}
    }

    public int MaxMana
    {
        get {
			int baseValue = this.ChildContainer.MaxMana;

			return baseValue + GetMaxMana(baseValue);
		}
    }

    public float Damage
    {
        get {
			float baseValue = this.ChildContainer.Damage;

			return baseValue + GetDamage(baseValue);
		}
    }

    /// <summary>
    /// Items don't affect damage type; it comes straight from the child.
    /// </summary>
    public DamageTypeEnum DamageType { get { return this.ChildContainer.DamageType; } }

    public float PhysicsResist
    {
        get {
			float baseValue = this.ChildContainer.PhysicsResist;

			return baseValue + GetPhysicsResist(baseValue);
		}
    }

    public float MagicResist
    {
        get {
			float baseValue = this.ChildContainer.MagicResist;

			return baseValue + GetMagicResist(baseValue);
		}
    }

    public float MoveSpeed
    {
        get {
			float baseValue = this.ChildContainer.MoveSpeed;

			return baseValue + GetMoveSpeed(baseValue);
		}
    }

    public float AttackSpeed
    {
        get {
			float baseValue = this.ChildContainer.AttackSpeed;

			return baseValue + GetAttackSpeed(baseValue);
		}
    }

    public float DodgeChance
    {
        get {
			float baseValue = this.ChildContainer.DodgeChance;

			return baseValue + GetDodgeChance(baseValue);
		}
    }

    public float CriticalChance
    {
        get {
			float baseValue = this.ChildContainer.CriticalChance;

			return baseValue + GetCriticalChance(baseValue);
		}
    }

    public float CriticalDamageChance
    {
        get {
			float baseValue = this.ChildContainer.CriticalDamageChance;

			return baseValue + GetCriticalDamageChance(baseValue);
		}
    }

    public int AttackRange
    {
        get {
			int baseValue = this.ChildContainer.AttackRange;

			return baseValue + GetAttackRange(baseValue);
		}
    }

    public float VisualRange
    {
        get {
			float baseValue = this.ChildContainer.VisualRange;

			return baseValue + GetVisualRange(baseValue);
		}
    }

	/// <summary>
	/// True if the child or any item in any slot reports immortality; items can add the flag but
	/// can't clear it.
	/// </summary>
	public bool IsImmortal
	{
		get {
			bool result = this.ChildContainer.IsImmortal;

			this.DoForAll(delegate(InventorySlot slot) {
				result |= slot.IsImmortal;
			});

			return result;
		}
	}

	public bool IsStun
	{
		// Always false, whatever the child container or the items hold.
		get { return false; }
	}

	public bool IsInvisible
	{
		get {
			bool result = this.ChildContainer.IsInvisible;

			this.DoForAll(delegate(InventorySlot slot) {
				result |= slot.IsInvisible;
			});

			return result;
		}
	}

	/// <summary>
	/// Passes the damage to every item in every slot; the child container is not called here.
	/// </summary>
	public void Attack(Damage damage)
	{
		this.DoForAll(delegate(InventorySlot slot) {
			slot.Attack(damage);
		});
	}

	/// <summary>
	/// Each private Get* helper sums one stat across all slots using the shared ID cache; integer
	/// stats such as MaxHealth and AttackRange are summed as int.
	/// </summary>
	private float GetStrength(float baseValue)
	{
		float sum = 0f;

		this.DoForAll(delegate(InventorySlot slot) {
			sum += slot.GetStrength(baseValue, allThingsIDs);
        });

		return sum;
	}

	private float GetAgility(float baseValue)
	{
		float sum = 0f;

		this.DoForAll(delegate(InventorySlot slot) {
			sum += slot.GetAgility(baseValue, allThingsIDs);
        });

		return sum;
	}

	private float GetIntelligence(float baseValue)
	{
		float sum = 0f;

		this.DoForAll(delegate(InventorySlot slot) {
			sum += slot.GetIntelligence(baseValue, allThingsIDs);
        });

		return sum;
	}

    private float GetHealthRegeneration(float baseValue)
    {
		float sum = 0f;

		this.DoForAll(delegate(InventorySlot slot) {
			sum += slot.GetHealthRegeneration(baseValue, allThingsIDs);
        });

		return sum;
    }

    private int GetMaxHealth(int baseValue)
    {
		int sum = 0;

		this.DoForAll(delegate(InventorySlot slot) {
			sum += slot.GetMaxHealth(baseValue, allThingsIDs);
        });

		return sum;
    }

    private float GetManaRegeneration(float baseValue)
    {
		float sum = 0f;

		this.DoForAll(delegate(InventorySlot slot) {
			sum += slot.GetManaRegeneration(baseValue, allThingsIDs);
        });

		return sum;
    }

    private int GetMaxMana(int baseValue)
    {
		int sum = 0;

		this.DoForAll(delegate(InventorySlot slot) {
			sum += slot.GetMaxMana(baseValue, allThingsIDs);
        });

		return sum;
    }

    private float GetDamage(float baseValue)
    {
		float sum = 0f;

		this.DoForAll(delegate(InventorySlot slot) {
			sum += slot.GetDamage(baseValue, allThingsIDs);
        });

		return sum;
    }

    private float GetPhysicsResist(float baseValue)
    {
		float sum = 0f;

		this.DoForAll(delegate(InventorySlot slot) {
			sum += slot.GetPhysicsResist(baseValue, allThingsIDs);
        });

		return sum;
    }

    private float GetMagicResist(float baseValue)
    {
		float sum = 0f;

		this.DoForAll(delegate(InventorySlot slot) {
			sum += slot.GetMagicResist(baseValue, allThingsIDs);
        });

		return sum;
    }

    private float GetAttackSpeed(float baseValue)
    {
		float sum = 0f;

		this.DoForAll(delegate(InventorySlot slot) {
			sum += slot.GetAttackSpeed(baseValue, allThingsIDs);
        });

		return sum;
    }

    private float GetMoveSpeed(float baseValue)
    {
		float sum = 0f;

		this.DoForAll(delegate(InventorySlot slot) {
			sum += slot.GetMoveSpeed(baseValue, allThingsIDs);
        });

		return sum;
    }

    private float GetDodgeChance(float baseValue)
    {
		float sum = 0f;

		this.DoForAll(delegate(InventorySlot slot) {
			sum += slot.GetDodgeChance(baseValue, allThingsIDs);
        });

		return sum;
    }

    private float GetCriticalChance(float baseValue)
    {
		float sum = 0f;

		this.DoForAll(delegate(InventorySlot slot) {
			sum += slot.GetCriticalChance(baseValue, allThingsIDs);
        });

		return sum;
    }

    private float GetCriticalDamageChance(float baseValue)
    {
		float sum = 0f;

		this.DoForAll(delegate(InventorySlot slot) {
			sum += slot.GetCriticalDamageChance(baseValue, allThingsIDs);
        });

		return sum;
    }

    private int GetAttackRange(int baseValue)
    {
		int sum = 0;

		this.DoForAll(delegate(InventorySlot slot) {
			sum += slot.GetAttackRange(baseValue, allThingsIDs);
        });

		return sum;
    }

    private float GetVisualRange(float baseValue)
    {
		float sum = 0f;

		this.DoForAll(delegate(InventorySlot slot) {
			sum += slot.GetVisualRange(baseValue, allThingsIDs);
        });

		return sum;
    }

	#endregion

	/// <summary>
	/// Runs the action on each slot in list order.
	/// </summary>
	private void DoForAll(Action<InventorySlot> action)
	{
		for (int i = 0; i < this.inventorySlots.Count; i++)
			action(inventorySlots[i]);
	}
}
