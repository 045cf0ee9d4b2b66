/*
 * A single-use potion that restores health and mana over time. It adds one regeneration effect for
 * each to the owner and then removes itself.
 */
using UnityEngine;

public class ThingBottleRegeneration : ThingBottle
{
	[SerializeField]
	private float duration;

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
			return string.Format(base.ShortInfo, percentage * 100f);
		}
	}

	public override void Run(Hero owner)
	{
		if (owner.IsDeath)
		{
			return;
		}
		// The total fraction is spread over the duration: 0.5 over 10 gives each effect 0.05
		// alongside the duration.
		owner.AddEffect(new EffectManaRegeneration(duration, percentage / duration));
		owner.AddEffect(new EffectHealthRegeneration(duration, percentage / duration));
		owner.RemoveThing(this);
		base.Run(owner);
	}

	public override void Init(ReadWriteCsv.CsvRow row)
	{
		base.Init(row);
		// Duration comes from column 10 and the fraction from column 11.
		duration = Helper.ConvertToFloat(row[10]);
		percentage = Helper.ConvertToFloat(row[11]);
	}
}
