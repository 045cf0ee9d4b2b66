/*
 * Using this bottle on a living hero grants immortality for duration, then removes the bottle.
 * Init reads duration from column 10, and both description texts insert it as placeholder {0}.
 */
using ReadWriteCsv;
using UnityEngine;

public class ThingBottleImmortality : ThingBottle
{
	[SerializeField] float duration = 10;

	public override string Description
	{
		get
		{
			return string.Format(base.Description, duration);
		}
	}

	public override string ShortInfo
	{
		get
		{
			return string.Format(base.ShortInfo, duration);
		}
	}

	public override void Run(Hero owner)
	{
		if (owner.IsDeath)
			return;

		owner.AddEffect(new EffectImmortality(duration));
		owner.RemoveThing(this);
		base.Run(owner);
	}

	public override void Init(CsvRow row)
	{
		base.Init(row);
		duration = Helper.ConvertToFloat(row[10]);
	}
}
