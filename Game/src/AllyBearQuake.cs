/*
 * Ally ability of the Third attack type: Run plays its animation only while it can activate and
 * the owner is alive, and IsActive always reports false.
 */
using UnityEngine;

public class AllyBearQuake : AllyAbilityBase
{
	public override AttackTypeEnum Type
	{
		get
		{
			return AttackTypeEnum.Third;
		}
	}

	public override bool IsActive
	{
		get
		{
			return false;
		}
	}

	public override bool Run()
	{
		if (CanActive && !owner.IsDeath)
		{
			StartAnimation(Type);
			return true;
		}
		return false;
	}

	public override void Stop()
	{
	}
}
