/*
 * A single-use potion that restores a fraction of the owner's maximum mana and then removes
 * itself. Unlike the health potion, it plays no effect.
 */
using UnityEngine;

public class ThingBottleMana : ThingBottle
{
	[SerializeField]
	private float percentage;

	public override string Description
	{
		get
		{
			return string.Format(base.Description, percentage * 100f);
		}
	}

	public override string ShortInfo
	{
		get
		{
			return ThingBase.LOCALIZATION_KEY_MANA.Localized() + ": " + Parameters.ADDITIONAL_PARAMATER_COLOR_HEX + percentage * 100f + "%[-]";
		}
	}

	public override void Run(Hero owner)
	{
		if (owner.IsDeath)
		{
			return;
		}
		// The amount is truncated: MaxMana 90 at 0.25 gives 22.5, which becomes 22.
		owner.AddMana((int)((float)owner.MaxMana * percentage));
		owner.RemoveThing(this);
		base.Run(owner);
	}

	public override void Init(ReadWriteCsv.CsvRow row)
	{
		base.Init(row);
		percentage = Helper.ConvertToFloat(row[11]);
	}
}
