using UnityEngine;

/// <summary>
/// Marks an enum field as a bit mask (e.g. an InventoryType mask), so it is edited as a set of
/// flags rather than as one value.
/// </summary>
public class EnumFlagsAttribute : PropertyAttribute
{
	public EnumFlagsAttribute()
	{
	}
}
