using System;

/// <summary>
/// Rarity class of a thing, used as a bit mask by drop chests: (class &amp; mask) != 0. The things
/// table gives it as a number in its class column (ThingBase.Init).
/// </summary>
[Flags]
public enum ThingClassType
{
	Base = 1 << 0,
	Rare = 1 << 1,
	Epic = 1 << 2,
	Legend = 1 << 3,
	Artifact = 1 << 4,
}
