/*
 * The base for cooldown scrolls. Run raises the static use event before the base run, skipping
 * both for a dead owner, and Init reads the shared scroll columns.
 */
using System;
using UnityEngine;

public abstract class ThingScroll : ThingWithCooldown
{
	[SerializeField]
	protected float duration = 15f;

	[SerializeField]
	protected float range = 4f;

	public static event Action<ThingScroll> OnUseThingScroll;

	public override void Run(Hero owner)
	{
		if (owner.IsDeath)
		{
			return;
		}
		if (ThingScroll.OnUseThingScroll != null)
		{
			ThingScroll.OnUseThingScroll(this);
		}
		base.Run(owner);
	}

	public override void Init(ReadWriteCsv.CsvRow row)
	{
		// This Init does not call the base Init. It fills each field itself from columns 7 to 11,
		// and subclasses then read column 12.
		InitValidHeroes(row);
		rank = Helper.ConvertToFloat(row[7]);
		minHeroLevel = Helper.ConvertToInt(row[8]);
		cooldown = Helper.ConvertToFloat(row[9]);
		duration = Helper.ConvertToFloat(row[10]);
		range = Helper.ConvertToFloat(row[11]);
	}
}
