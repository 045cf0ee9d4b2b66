/*
 * Adds a serialized cooldown, default 10, exposed read-only through Cooldown.
 */
using UnityEngine;

public abstract class ThingWithCooldown : ThingBase
{
	[SerializeField]
	protected float cooldown = 10f;

	public float Cooldown
	{
		get
		{
			return cooldown;
		}
	}
}
