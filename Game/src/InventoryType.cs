using System;

/// <summary>
/// Kind of a thing, used as a bit mask: a slot supports a type when (slot mask &amp; type) != 0.
/// Each thing has one single kind; the combined values are masks only.
/// </summary>
[Flags]
public enum InventoryType
{
	/// <summary>
	/// No kind: an empty slot or an empty mask.
	/// </summary>
	nothing = 0,

	/// <summary>
	/// What an empty slot reports; the same as nothing, so no slot supports it.
	/// </summary>
	Invalid = nothing,

	Weapons = 1 << 0,
	Clothes = 1 << 1,
	Armors = 1 << 2,
	Jewels = 1 << 3,
	Shoes = 1 << 4,
	Scrolls = 1 << 5,
	Bottles = 1 << 6,
	Books = 1 << 7,

	/// <summary>
	/// What a chest reward that is not a thing reports; it matches none of the thing kinds above.
	/// </summary>
	Active_weapons = 1 << 8,

	Quest = 1 << 9,

	/// <summary>
	/// The consumables that stack in one slot, i.e. scrolls and bottles.
	/// </summary>
	StackableConsumable = Scrolls | Bottles,
}
