/*
 * Ally ability of the Default attack type whose Run always reports success without acting.
 */
using UnityEngine;

public class AllyFoxFastAttack : AllyAbilityBase
{
	public override AttackTypeEnum Type
	{
		get
		{
			return AttackTypeEnum.Default;
		}
	}

	public override bool Run()
	{
		return true;
	}

	public override void Stop()
	{
	}
}
