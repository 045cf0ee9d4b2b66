/*
 * A scroll that gives every enemy within range of the owner a damage reduction effect for the
 * scroll's duration. It then removes itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThingScrollDamageReduction : ThingScroll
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
		// The search is centred on the owner's position. The scroll is consumed even when the list
		// is empty.
		List<GamePerson> enemiesInRange = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(owner.Position, range);
		foreach (GamePerson item in enemiesInRange)
		{
			item.AddEffect(new EffectDamageReduction(duration, percentage));
		}
		owner.RemoveThing(this);
		base.Run(owner);
	}

	public override void Init(ReadWriteCsv.CsvRow row)
	{
		base.Init(row);
		// The fraction comes from column 12, after the base scroll columns.
		percentage = Helper.ConvertToFloat(row[12]);
	}
}
