/*
 * A weapon whose short info puts a coloured damage line above the generic parameters. Its Attack
 * adds the weapon's damage bonus to outgoing damage.
 */
using System.Text;

public class ThingWeapon : ThingBase
{
	public override string ShortInfo
	{
		get
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (additionDamage > 0f)
			{
				stringBuilder.Append(ThingBase.LOCALIZATION_KEY_DAMAGE.Localized());
				stringBuilder.Append(": ");
				stringBuilder.Append(Parameters.POSITIVE_PARAMETER_COLOR_HEX);
				stringBuilder.Append("+");
				stringBuilder.Append(additionDamage);
				stringBuilder.Append("[-]");
				stringBuilder.Append('\n');
			}
			// The sign is written separately, so -5 appears as "-" followed by 5. A bonus of zero
			// adds no damage line.
			if (additionDamage < 0f)
			{
				stringBuilder.Append(ThingBase.LOCALIZATION_KEY_DAMAGE.Localized());
				stringBuilder.Append(": ");
				stringBuilder.Append(Parameters.NEGATIVE_PARAMETER_COLOR_HEX);
				stringBuilder.Append("-");
				stringBuilder.Append(-additionDamage);
				stringBuilder.Append("[-]");
				stringBuilder.Append('\n');
			}
			stringBuilder.Append(ParamatersInfo());
			return stringBuilder.ToString();
		}
	}

	public override void Attack(Damage damageInfo)
	{
		// The bonus is added as is, so a negative value lowers the damage.
		damageInfo.Amount += additionDamage;
	}
}
