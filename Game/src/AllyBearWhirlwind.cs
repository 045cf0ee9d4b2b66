/*
 * Ally ability of the Second attack type: Run stops the owner's movement and plays the animation
 * if it can activate and the owner is alive.
 */
using UnityEngine;

public class AllyBearWhirlwind : AllyAbilityBase
{
	public override AttackTypeEnum Type
	{
		get
		{
			return AttackTypeEnum.Second;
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
			owner.StopMovement();
			StartAnimation(Type);
			return true;
		}
		return false;
	}

	public override void Stop()
	{
	}
}
