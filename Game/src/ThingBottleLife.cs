/*
 * A single-use potion that restores a fraction of the owner's maximum health. It then removes
 * itself from the owner, plays the potion effect at the hero's title bar and hands over to the
 * base run.
 */
using UnityEngine;

public class ThingBottleLife : ThingBottle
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
			return ThingBase.LOCALIZATION_KEY_HEALTH.Localized() + ": " + Parameters.ADDITIONAL_PARAMATER_COLOR_HEX + percentage * 100f + "%[-]";
		}
	}

	public override void Run(Hero owner)
	{
		if (owner.IsDeath)
		{
			return;
		}
		// The heal amount is truncated toward zero: MaxHealth 90 with percentage 0.25 gives 22.5,
		// which becomes 22.
		owner.AddHealth((int)((float)owner.MaxHealth * percentage));
		owner.RemoveThing(this);
		SingletonMonoBehaviour<GamePlayEffectsManager>.Instance.PlayEffect(Vector3.zero, GamePlayEffectType.HpPotion, owner.titleBarPivot, 0f, null);
		base.Run(owner);
	}

	public override void Init(ReadWriteCsv.CsvRow row)
	{
		base.Init(row);
		// Column 11 holds a fraction, so 0.25 is shown as 25%.
		percentage = Helper.ConvertToFloat(row[11]);
	}
}
