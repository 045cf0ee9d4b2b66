/*
 * A scroll that slows every enemy within range of the owner for the scroll's duration. It then
 * removes itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThingScrollSlowdown : ThingScroll
{
	[SerializeField]
	private float percentage;

	public override string Description
	{
		get
		{
			return string.Format(base.Description, percentage * 100f, duration);
		}
	}

	public override string ShortInfo
	{
		get
		{
			return string.Format(base.ShortInfo, percentage * 100f, duration);
		}
	}

	public override void Run(Hero owner)
	{
		if (owner.IsDeath)
		{
			return;
		}
		// The search is centred on the owner. The scroll is consumed even if no enemy is found.
		List<GamePerson> enemiesInRange = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(owner.Position, range);
		foreach (GamePerson item in enemiesInRange)
		{
			item.AddEffect(new EffectSlowdown(duration, percentage));
		}
		owner.RemoveThing(this);
		base.Run(owner);
	}

	public override void Init(ReadWriteCsv.CsvRow row)
	{
		base.Init(row);
		// The slowdown fraction is read from column 12.
		percentage = Helper.ConvertToFloat(row[12]);
	}
}
