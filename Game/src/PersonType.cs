using System;

/// <summary>
/// Side of a game person, used as a bit mask by sensors: (mask &amp; person.PersonType) != 0. AI data
/// and the multiplayer messages carry it as an int.
/// </summary>
[Flags]
public enum PersonType
{
	/// <summary>
	/// No side; as a sensor mask it matches nobody.
	/// </summary>
	Neutral = 0,

	Hero = 1 << 0,
	Ally = 1 << 1,
	Altar = 1 << 2,
	Enemy = 1 << 3,
	Boss = 1 << 4,
}
