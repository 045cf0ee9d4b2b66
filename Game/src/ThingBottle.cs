/*
 * Makes bottle items skip use by a dead owner and raise a static event on each use; Init reads
 * only heroes, rank, level and a cooldown from column 9.
 */
using System;
using UnityEngine;
using ReadWriteCsv;

public abstract class ThingBottle : ThingWithCooldown
{
	public static event Action<ThingBottle> OnUseThingBottle;

	public override void Run(Hero owner)
	{
		if (owner.IsDeath)
			return;

		if (OnUseThingBottle != null)
			OnUseThingBottle(this);

		base.Run(owner);
	}

	public override void Init(CsvRow row)
	{
		InitValidHeroes(row);
		rank = Helper.ConvertToFloat(row[7]);
		minHeroLevel = Helper.ConvertToInt(row[8]);
		cooldown = Helper.ConvertToFloat(row[9]);
	}
}
