/*
 * Defines boosts that attach to a Hero and contribute to its stats. Each stat getter receives a
 * base value and returns the boost's amount for that stat, and the base class returns 0 for all of
 * them and false for the immortal, stun and invisible flags. Subclasses override only what they
 * change. LuckBoost and RageBoost return the base value times serialized coefficients.
 * SecondChanceBoost listens for its owner's death, waits 3.5 seconds, respawns the hero if it is
 * still dead, and then removes itself from the hero.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Boost base class. Describe in concrete implementation.
/// IsActive - if boost is activated, use it in trigger or in other script.
/// Use name field for localize name of the boost.
/// Use description for localize description of the boost.
/// Use icon name for load 
/// 
/// You must implement virtual methods. Than will use after this object will add in person.
/// You must send bood prefab to BoostManager.
/// 	Ex. SoulLinkBoost soulLink = Instantiate(soulLinkPrefab) as SoulLinkBoost;
/// 		BoostManager.Instance.ApplyBoost(hero, soulLink);
/// </summary>
public abstract class BoostBase : MonoBehaviour
{
	/// <summary>
	/// Destroy raises this with lastOwner already cleared, before the GameObject is destroyed.
	/// </summary>
	public event Action<BoostBase> OnDestroyInstance; 
	
	[SerializeField] private string boostName;
	
	[SerializeField] private string boostDescription;
	
	[SerializeField] private string iconName;

	[SerializeField] private string id;

	protected Hero lastOwner;
	
	public string Id { get { return id; } }
	
	public virtual string Name {
		get {
			return boostName;
		}
	}
	
	public virtual string Description {
		get {
			return boostDescription;
		}
	}
	
	public virtual string IconName {
		get {
			return iconName;
		}
	}
	
	public virtual bool IsActive {
		get {
			return true;
		}
	}
	
	/// <summary>
	/// Records the hero in lastOwner so that subclasses can reach it later, for example from event
	/// handlers or coroutines.
	/// </summary>
	public virtual void SetOwner (Hero owner)
	{
		lastOwner = owner;
	}
	
	public virtual float GetStrength (float baseValue)
	{
		return 0f;
	}

	public virtual float GetAgility (float baseValue)
	{
		return 0f;
	}
	
	public virtual float GetIntelligence (float baseValue)
	{
		return 0f;
	}
	
	public virtual float GetHealthRegeneration (float baseValue)
	{
		return 0f;
	}
	
	public virtual int GetMaxHealth (int baseValue)
	{
		return 0;
	}
	
	public virtual float GetManaRegeneration (float baseValue)
	{
		return 0f;
	}
	
	public virtual int GetMaxMana (int baseValue)
	{
		return 0;
	}
	
	public virtual float GetDamage (float baseValue)
	{
		return 0f;
	}
	
	public virtual float GetPhysicsResist (float baseValue)
	{
		return 0f;
	}
	
	public virtual float GetMagicResist (float baseValue)
	{
		return 0f;
	}
	
	public virtual int GetArmor (int baseValue)
	{
		return 0;
	}
	
	public virtual float GetAttackSpeed (float baseValue)
	{
		return 0f;
	}
	
	public virtual float GetMoveSpeed (float baseValue)
	{
		return 0f;
	}
	
	public virtual float GetDodgeChance (float baseValue)
	{
		return 0f;
	}
	
	public virtual float GetCriticalChance (float baseValue)
	{
		return 0f;
	}
	
	public virtual float GetCriticalDamageChance (float baseValue)
	{
		return 0f;
	}
	
	public virtual int GetAttackRange (int baseValue)
	{
		return 0;
	}
	
	public virtual float GetVisualRange (float baseValue)
	{
		return 0f;
	}
	
	public virtual bool IsImmortal {
		get { return false; }
	}
	
	public virtual bool IsStun {
		get { return false; }
	}
	
	public virtual bool IsInvisible {
		get { return false; }
	}
	
	/// <summary>
	/// Steps run in order: the owner is cleared, listeners are told, and then Unity's
	/// Object.Destroy removes the GameObject, which happens at the end of the frame.
	/// </summary>
	public virtual void Destroy ()
	{
		lastOwner = null;
		if (OnDestroyInstance != null) {
			OnDestroyInstance(this);
		}
		
		Destroy(gameObject);
	}
}

/// <summary>
/// Increase dodge and critical chance.
/// </summary>
public class LuckBoost : BoostBase, IDisplayedEffect
{
	[SerializeField] private float dodgeChanceCoef;
	
	[SerializeField] private float criticalDamageChanceCoef;

	#region interface

	public string EffectIconName { get { return "effect_icon_luck"; } }
	
	public bool EffectIsActive { get { return true; } }
	
	public string EffectName { get { return "DisplayedEffect_Luck_name"; } }

	#endregion

	/// <summary>
	/// For example, a base dodge chance of 0.1 with dodgeChanceCoef 1.5 returns 0.15.
	/// </summary>
	public override float GetDodgeChance (float baseValue)
	{
		return baseValue * dodgeChanceCoef;
	}
	
	public override float GetCriticalDamageChance (float baseValue)
	{
		return baseValue * criticalDamageChanceCoef;
	}
}

/// <summary>
/// Rage boost description. 
/// </summary>
public class RageBoost : BoostBase, IDisplayedEffect
{
	[SerializeField] private float damageCoef;
	
	[SerializeField] private float attackSpeedCoef;

	#region interface

	public string EffectIconName { get { return "effect_icon_rage"; } }
	
	public bool EffectIsActive { get { return true; } }
	
	public string EffectName { get { return "DisplayedEffect_Rage_name"; } }

	#endregion

	/// <summary>
	/// For example, a base damage of 20 with damageCoef 0.5 returns 10.
	/// </summary>
	public override float GetDamage (float baseValue)
	{
		return baseValue * damageCoef;
	}
	
	public override float GetAttackSpeed (float baseValue)
	{
		return baseValue * attackSpeedCoef;
	}
}

/// <summary>
/// Second chance boost.
/// </summary>
public class SecondChanceBoost : BoostBase, IDisplayedEffect
{
	/// <summary>
	/// This is true from SetOwner until a respawn happens, and EffectIsActive reports it.
	/// </summary>
	private bool isActive;

	#region interface

	public string EffectIconName { get { return "effect_icon_second_chance"; } }
	
	public bool EffectIsActive { get { return isActive; } }
	
	public string EffectName { get { return "DisplayedEffect_Second_Chance_name"; } }

	#endregion
	
	public override void SetOwner (Hero owner)
	{
		// Detaching from the previous owner stops a boost that moves between heroes from reacting
		// to the old hero's death. The new owner must be non-null, because it is subscribed
		// without a check.
		if (lastOwner != null) {
			lastOwner.OnDeath -= HeroDeath;
		}
		
		base.SetOwner(owner);
		
		owner.OnDeath += HeroDeath;
		
		lastOwner = owner;
		
		isActive = true;
	}
	
	public void HeroDeath (GamePerson person)
	{
		// The handler unsubscribes itself, so one owner death triggers at most one respawn
		// attempt. The boost reacts again only after another SetOwner.
		person.OnDeath -= HeroDeath;
		StartCoroutine(WaitAndRespawnHero(3.5f));
	}
	
	IEnumerator WaitAndRespawnHero (float delay)
	{
		yield return new WaitForSeconds(delay);
		
		// The hero is respawned only when the boost still has an owner and that owner is still
		// dead after the delay. A Destroy call during the wait clears lastOwner.
		if (lastOwner != null && lastOwner.IsDeath) {
			lastOwner.Respawn();
			lastOwner.RemoveBoost(this);
			isActive = false;
		}
	}

	public override void Destroy ()
	{
		if (lastOwner != null) {
			lastOwner.OnDeath -= HeroDeath;
		}
		base.Destroy();
	}

	/// <summary>
	/// Covers destruction that does not go through Destroy(), so the hero's OnDeath never keeps a
	/// handler pointing at a destroyed boost.
	/// </summary>
	private void OnDestroy ()
	{
		if (lastOwner != null) {
			lastOwner.OnDeath -= HeroDeath;
		}
	}
}
