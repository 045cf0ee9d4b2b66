/// <summary>
/// A panel that owns bag and inventory slots (shop, talent tree, hero choice).
/// </summary>
public interface IThingSlotSource
{
	IThingSlot[] BagSlots { get; }

	IThingSlot[] InventorySlots { get; }
}
