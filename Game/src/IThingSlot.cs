/// <summary>
/// A slot in a panel that shows and holds things (bag, inventory or a chest reward), so things can be
/// swapped, bought or sold between slots.
/// </summary>
public interface IThingSlot
{
	int Capacity { get; }

	int Count { get; }

	int FreeSpaceCount { get; }

	bool HaveFreeSpace { get; }

	bool IsEmpty { get; }

	/// <summary>
	/// Id of the thing held, or null when there is none.
	/// </summary>
	string ThingId { get; }

	InventoryType ThingType { get; }

	UISprite Icon { get; }

	bool IsSelected { get; set; }

	bool SupportType(InventoryType type);

	bool Contains(string thingId);

	/// <summary>
	/// Returns the part of count that did not fit.
	/// </summary>
	int TryAdd(string thingId, int count);

	/// <summary>
	/// Returns the part of count that could not be removed.
	/// </summary>
	int TryRemove(string thingId, int count);

	void UpdateSlot(bool immediately = false);
}
