/*
 * Describes one hit and its delivery. A Damage is the mutable request that AttackManager queues.
 * Run turns it into a read-only DamageInfo snapshot, sends that to the target as a TakeDamage
 * message, and then disposes the request. DamageInfo carries the hit's data and its two callbacks:
 * Successful passes the dealt amount to the positive callback, and Failed passes 0 to the negative
 * one. A second DamageInfo constructor copies an existing info but replaces the amount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Information about damage.
///
/// NOT MODIFY THIS FILE!!!
/// </summary>
public class DamageInfo
{
	private readonly GamePerson aggressor;
	private readonly GamePerson target;
	private readonly DamageTypeEnum type;
	private readonly float amount;
	
	private readonly List<EffectBase> effects;
	private readonly Hashtable properties;
	
	private readonly DamageCallback positiveCallback;
	private readonly DamageCallback negativeCallback;
	
	/// <summary>
	/// The effects list and properties table are reference types, so this info shares them with the
	/// Damage. Disposing the Damage nulls its own fields, but this info still holds its references.
	/// </summary>
	public DamageInfo (Damage source)
	{
		aggressor = source.Aggressor;
		target = source.Target;
		type = source.Type;
		amount = source.Amount;
		
		positiveCallback = source.PositiveCallback;
		negativeCallback = source.NegativeCallback;
		
		effects = source.Effects;
		properties = source.Properties;
	}
	
	/// <summary>
	/// Copies everything but the amount. For example, with 50 requested and 35 dealt, new
	/// DamageInfo(35f, info) has Amount 35 and the same callbacks and target.
	/// </summary>
	public DamageInfo (float actualDamageAmount, DamageInfo source)
	{
		aggressor = source.aggressor;
		target = source.target;
		type = source.type;
		amount = actualDamageAmount;
		
		positiveCallback = source.positiveCallback;
		negativeCallback = source.negativeCallback;
		
		effects = source.effects;
		properties = source.properties;
	}
	
	public GamePerson Aggressor { get { return aggressor; } }
	
	public GamePerson Target { get { return target; } }
	
	public DamageTypeEnum Type { get { return type; } }
	
	public float Amount { get { return amount; } }
	
	public List<EffectBase> Effects { get { return effects; } }
	
	public Hashtable Properties { get { return properties; } }
	
	public void Successful (float actualDamageAmount)
	{
		// Each callback receives this info plus the amount actually dealt. A null callback is
		// skipped.
		if (positiveCallback != null) {
			positiveCallback(this, actualDamageAmount);
		}
	}
	
	public void Failed ()
	{
		if (negativeCallback != null) {
			negativeCallback(this, 0);
		}
	}
}

/// <summary>
/// Describe a damage of person onto another person.
/// Damage can be sended only with AttackManager.Instance.Hit() method.
/// </summary>
public class Damage : IDisposable
{	
	private GamePerson aggressor;
	private GamePerson target;
	private DamageTypeEnum type;
	private float amount;
	
	private List<EffectBase> effects;
	private Hashtable properties;
	
	private DamageCallback positiveCallback;
	private DamageCallback negativeCallback;
	
	/// <summary>
	/// Starts with no people, type None, amount 0, and an empty effects list and properties table.
	/// </summary>
	public Damage ()
	{
		aggressor = null;
		target = null;
		type = DamageTypeEnum.None;
		amount = 0f;
		
		positiveCallback = null;
		negativeCallback = null;
		
		effects = new List<EffectBase>();
		properties = new Hashtable();
	}
	
	public Damage(GamePerson aggressor, GamePerson target, DamageTypeEnum type, float amount, DamageCallback positiveCallback = null, DamageCallback negativeCallback = null)
	{
		this.aggressor = aggressor;
		this.target = target;
		this.type = type;
		this.amount = amount;
		
		this.positiveCallback = positiveCallback;
		this.negativeCallback = negativeCallback;
		
		effects = new List<EffectBase>();
		properties = new Hashtable();
	}
	
	/// <summary>
	/// The chained constructor first creates an empty list, and then the caller's list replaces it,
	/// even when that list is null.
	/// </summary>
	public Damage(GamePerson aggressor, GamePerson target, DamageTypeEnum type, float amount, DamageCallback positiveCallback, DamageCallback negativeCallback, List<EffectBase> effects)
		: this(aggressor, target, type, amount, positiveCallback, negativeCallback)
	{
		this.effects = effects;
	}
	
	public Damage(GamePerson aggressor, GamePerson target, DamageTypeEnum type, float amount, DamageCallback positiveCallback, DamageCallback negativeCallback, List<EffectBase> effects, Hashtable properties)
		: this(aggressor, target, type, amount, positiveCallback, negativeCallback)
	{
		this.effects = effects;
		this.properties = properties;
	}
	
	public GamePerson Aggressor { get { return aggressor; } }
	
	public GamePerson Target { get { return target; } }
	
	public DamageTypeEnum Type { get { return type; } }
	
	/// <summary>
	/// Amount is the only data field that can change after construction, so it can be adjusted
	/// while the damage is queued and before Run takes its snapshot.
	/// </summary>
	public float Amount { get { return amount; } set { amount = value; } }
	
	public List<EffectBase> Effects { get { return effects; } }
	
	public Hashtable Properties { get { return properties; } }
	
	public DamageCallback PositiveCallback { get { return positiveCallback; } }
	
	public DamageCallback NegativeCallback { get { return negativeCallback; } }
	
	#region addons

	public void AddPositiveCallback (DamageCallback callback)
	{
		// Delegates are combined with +=, so every added callback runs in the order it was added,
		// after the one given to the constructor.
		positiveCallback += callback;
	}

	public void AddNegativeCallback (DamageCallback callback)
	{
		negativeCallback += callback;
	}

	/// <summary>
	/// Every read builds a new snapshot of the current values.
	/// </summary>
	public DamageInfo Info { get { return new DamageInfo(this); } }
	
	#endregion

	#region internal methods

	public void Run ()
	{
		// Delivery needs a non-null aggressor and a living target, and the target itself must be
		// non-null. Unity's SendMessage calls TakeDamage on every component of the target's
		// GameObject.
		if (aggressor != null && ! target.IsDeath) {
			target.SendMessage("TakeDamage", Info);
		}
		
		// The request is disposed whether or not it was delivered, so a Damage can be run only
		// once.
		Dispose();
	}
	
	public void Dispose ()
	{
		aggressor = null;
		target = null;
		effects = null;
		properties = null;
		positiveCallback = null;
		negativeCallback = null;
		GC.SuppressFinalize(this);
	}
	
	#endregion
}
