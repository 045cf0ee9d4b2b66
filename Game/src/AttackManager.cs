/*
 * Collects damage requests and applies them once per frame. Every Hit overload wraps its arguments
 * in a Damage and passes it to Hit(Damage), which filters it: after game over, or when the
 * aggressor is missing or server-controlled, the damage is disposed unused. Damage aimed at a
 * server-controlled target goes to OnNeedSendDamage subscribers and is then disposed. Any other
 * damage is pooled. LateUpdate empties the pool and runs each damage. ForceHit skips all filtering
 * and pools directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attack manager.
///
/// NOT MODIFY THIS FILE!!!
/// </summary>
public class AttackManager : SingletonMonoBehaviour<AttackManager>
{
	public static event Action<Damage> OnNeedSendDamage;

	public const string DAMAGE_FORCED = "forced";

	public const string DAMAGE_PASSIVE = "passive";

	private readonly List<Damage> poolDamages = new List<Damage>();

	#region internal methods
	
	private void GameOver ()
	{
		poolDamages.Clear();
	}
	
	private void LateUpdate ()
	{
		// Copying and then clearing means any Hit or ForceHit made while these damages run lands
		// in the emptied list for the next LateUpdate, instead of changing the collection being
		// looped over.
		Damage[] hits = poolDamages.ToArray();
		poolDamages.Clear();
		
		foreach (Damage damage in hits) {
			damage.Run();
		}
	}
	
	protected override void OnDestroy ()
	{
		// The event is static and outlives this instance, so it is cleared here to drop every
		// subscriber.
		OnNeedSendDamage = null;
		poolDamages.Clear();
		base.OnDestroy();
	}
	
	#endregion
	
	#region public methods
	
	public void Hit (GamePerson aggressor, GamePerson target, DamageTypeEnum type, float amount)
	{		
		Hit(new Damage(aggressor, target, type, amount, null, null));
	}
	
	public void Hit (GamePerson aggressor, GamePerson target, DamageTypeEnum type, float amount, DamageCallback positiveCallback, DamageCallback negativeCallback)
	{
		Hit(new Damage(aggressor, target, type, amount, positiveCallback, negativeCallback));
	}
	
	public void Hit (GamePerson aggressor, GamePerson target, DamageTypeEnum type, float amount, DamageCallback positiveCallback, DamageCallback negativeCallback, Hashtable properties)
	{
		Hit(new Damage(aggressor, target, type, amount, positiveCallback, negativeCallback, new List<EffectBase>(), properties));
	}
	
	public void Hit (GamePerson aggressor, GamePerson target, DamageTypeEnum type, float amount, DamageCallback positiveCallback, DamageCallback negativeCallback, List<EffectBase> effects)
	{
		Hit(new Damage(aggressor, target, type, amount, positiveCallback, negativeCallback, effects));
	}
	
	public void Hit (GamePerson aggressor, GamePerson target, DamageTypeEnum type, float amount, DamageCallback positiveCallback, DamageCallback negativeCallback, List<EffectBase> effects, Hashtable properties)
	{
		Hit(new Damage(aggressor, target, type, amount, positiveCallback, negativeCallback, effects, properties));
	}
	
	public void Hit (Damage damage)
	{
		if (GameManager.IsGameOver) {
			damage.Dispose();
			return;
		}
		
		// The aggressor is checked before the target, and Target is dereferenced without a null
		// check, so a Damage that gets past this point must have a target.
		if (damage.Aggressor == null || damage.Aggressor.IsServerControlled) {
			damage.Dispose();
			return;
		}
		
		// Subscribers get the live Damage and it is disposed as soon as they return, which nulls
		// its references. A handler must copy what it needs synchronously.
		if (damage.Target.IsServerControlled) {
			if (OnNeedSendDamage != null) {
				OnNeedSendDamage(damage);
			}
			
			damage.Dispose();
			return;
		}
		
		poolDamages.Add(damage);
	}
	
	/// <summary>
	/// No game-over or control checks apply here. Damage.Run still skips delivery when the
	/// aggressor is null or the target is dead.
	/// </summary>
	public void ForceHit (Damage damage)
	{
		poolDamages.Add(damage);
	}
	
	#endregion
}
