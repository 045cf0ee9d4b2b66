/*
 * A scroll that applies a magic damage-over-time effect, owned by the caster, to all enemies in
 * range. It then removes itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThingScrollPoisoning : ThingScroll
{
	[SerializeField]
	private int fullDamage = 1000;

	public override string Description
	{
		get
		{
			return string.Format(base.Description, fullDamage, duration);
		}
	}

	public override string ShortInfo
	{
		get
		{
			return string.Format(base.ShortInfo, fullDamage, duration);
		}
	}

	public override void Run(Hero owner)
	{
		if (owner.IsDeath)
		{
			return;
		}
		List<GamePerson> enemiesInRange = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(owner.Position, range);
		foreach (GamePerson item in enemiesInRange)
		{
			// Each target gets the same fullDamage total and the hash of the pair DamageClass and
			// Poison.
			item.AddEffect(new EffectDamagePerSecond(duration, fullDamage, owner, Helper.Hash(new object[] { "DamageClass", "Poison" }), DamageTypeEnum.Magic));
		}
		owner.RemoveThing(this);
		base.Run(owner);
	}

	public override void Init(ReadWriteCsv.CsvRow row)
	{
		base.Init(row);
		// Column 12, read as an integer, replaces the default of 1000.
		fullDamage = Helper.ConvertToInt(row[12]);
	}
}
