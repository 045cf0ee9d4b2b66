/*
 * Using this bottle on a living hero adds an acceleration effect (duration 15, percentage 0.5 by
 * default) and removes the bottle.
 */
using UnityEngine;

public class ThingBottleAcceleration : ThingBottle
{
	[SerializeField] float duration = 15;
	[SerializeField] float percentage = 0.5f;

	public override void Run(Hero owner)
	{
		if (owner.IsDeath)
			return;

		owner.AddEffect(new EffectAcceleration(duration, percentage));
		owner.RemoveThing(this);
		base.Run(owner);
	}
}
