/*
 * Using this bottle on a living hero adds a timed attack increase and removes the bottle; duration
 * and percentage come only from serialized values.
 */
using ReadWriteCsv;
using UnityEngine;

public class ThingBottleIncreaseAttack : ThingBottle
{
	[SerializeField] float duration;
	[SerializeField] float percentage;
	
	public override void Run(Hero owner)
	{
		if (owner.IsDeath)
			return;

		owner.AddEffect(new EffectIncreaseAttack(duration, percentage));
		owner.RemoveThing(this);
		base.Run(owner);
	}
}
