// Stand-in for Apex Path (Apex.Common: AttributeMask, EntityAttributesEnumAttribute): attribute flags carried by units and grid queries.
using System;

namespace Apex.Common
{
	/// <summary>
	/// Bit mask of entity attributes. The game's own attribute enum (GamePersonTypes) names the bits.
	/// </summary>
	[Flags]
	public enum AttributeMask
	{
		None = 0,
		All = ~0
	}

	/// <summary>
	/// Marks the enum whose values name the bits of AttributeMask.
	/// </summary>
	[AttributeUsage(AttributeTargets.Enum, AllowMultiple = false, Inherited = false)]
	public sealed class EntityAttributesEnumAttribute : Attribute
	{
		public EntityAttributesEnumAttribute()
		{
		}
	}
}
