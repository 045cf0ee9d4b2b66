/*
 * Wraps another IParametersContainer and layers ability bonuses on top of it. Each stat getter
 * reads the wrapped container's value as the base and passes that base to every active ability
 * held here. It returns the base plus the sum of their bonuses. Abilities live in one list keyed
 * by Id, guarded by a single lock that the add, remove, stop, clear and iteration paths all take.
 * Each added ability has the container subscribed to its destroy notification, so an instance
 * destroyed elsewhere drops out of the list. Health and Mana are stored here rather than read from
 * the wrapped container, and attack and hit events are forwarded to every ability.
 */
using System;
using System.Collections.Generic;

public class AbilitiesContainer : IParametersContainer
{
	/// <summary>
	/// Supplies every base stat value; the stat getters dereference it without a null check, so it
	/// has to be set at construction.
	/// </summary>
	IParametersContainer childContainer;

	readonly List<IAbility> abilities = new List<IAbility>();
	/// <summary>
	/// Shared by every mutating and iterating member. A C# lock is reentrant on one thread, so a
	/// nested lock taken while another member already holds it does not deadlock.
	/// </summary>
	readonly object accesLocker = new object();

	public AbilitiesContainer(IParametersContainer childContainer)
	{
		this.childContainer = childContainer;
	}

	public IParametersContainer ChildContainer
	{
		get
		{
			return childContainer;
		}
	}

	/// <summary>
	/// Returns a copy, so callers may iterate it while abilities are added or removed.
	/// </summary>
	public IAbility[] GetAllAbilities()
	{
		return abilities.ToArray();
	}

	/// <summary>
	/// Returns the first ability whose Id equals id, or null when none matches.
	/// </summary>
	public IAbility GetAbility(string id)
	{
		return abilities.Find((IAbility ability) => ability.Id.Equals(id));
	}

	/// <summary>
	/// An ability whose Id is already present is ignored, so the first one added with a given Id
	/// wins. The check and the insert share one lock, so two threads cannot both pass the check.
	/// </summary>
	public void Add(IAbility newAbility)
	{
		lock (accesLocker)
		{
			if (abilities.Find((IAbility ability) => ability.Id.Equals(newAbility.Id)) == null)
			{
				// The method group binds to the IAbility overload of Remove, so an instance that
				// reports its own destruction leaves the list. For AbilityBase this fires from
				// Unity's OnDestroy.
				newAbility.OnDestroyInstance += Remove;
				abilities.Add(newAbility);
			}
		}
	}

	/// <summary>
	/// Destroys and drops every ability with this Id; Add keeps Ids unique, so this normally
	/// matches at most one.
	/// </summary>
	public void Remove(string abilityId)
	{
		lock (accesLocker)
		{
			// Walks backwards so RemoveAt does not shift the indices still to be visited.
			for (int i = abilities.Count - 1; i >= 0; i--)
			{
				if (abilities[i].Id.Equals(abilityId))
				{
					// For AbilityBase, the Unity object is destroyed later in the frame. Its
					// OnDestroyInstance then calls Remove(IAbility), which finds the entry already
					// gone and does nothing.
					abilities[i].Destroy();
					abilities.RemoveAt(i);
				}
			}
		}
	}

	/// <summary>
	/// Asks each ability to stop but keeps them all in the list.
	/// </summary>
	public void StopAll()
	{
		lock (accesLocker)
		{
			foreach (var ability in abilities)
			{
				ability.Stop();
			}
		}
	}

	public bool Contains(string abilityId)
	{
		lock (accesLocker)
		{
			return (abilities.Find((IAbility ability) => ability.Id.Equals(abilityId)) != null);
		}
	}

	/// <summary>
	/// Destroys every ability inside the foreach, then empties the list in one step afterwards;
	/// removing inside the foreach would invalidate the enumerator.
	/// </summary>
	public void Clear()
	{
		lock (accesLocker)
		{
			foreach (var ability in abilities)
			{
				ability.Destroy();
			}

			abilities.Clear();
		}
	}

    #region IParametersContainer

	/// <summary>
	/// Every numeric stat follows this pattern: each active ability computes its bonus against the
	/// same base, not a running total. Example: base 10 with active bonuses 2 and 3 gives 15. Two
	/// abilities each returning 10% of base 10 add 1 each for 12, not a compounded 12.1.
	/// </summary>
	public float Strength
	{
        get
        {
            float baseValue = ChildContainer.Strength;
            return baseValue + GetStrength(baseValue);
        }
	}

    public float Agility
    {
        get
        {
            float baseValue = ChildContainer.Agility;
            return baseValue + GetAgility(baseValue);
        }
    }

    public float Intelligence
    {
        get
        {
            float baseValue = ChildContainer.Intelligence;
            return baseValue + GetIntelligence(baseValue);
        }
    }

    /// <summary>
    /// Health and Mana are plain stored values, neither read from nor written to the wrapped
    /// container.
    /// </summary>
    public int Health { get; set; }

    public float HealthRegeneration
    {
        get
        {
            float baseValue = ChildContainer.HealthRegeneration;
            return baseValue + GetHealthRegeneration(baseValue);
        }
    }

    public int MaxHealth
    {
        get
        {
            int baseValue = ChildContainer.MaxHealth;
            return baseValue + GetMaxHealth(baseValue);
        }
    }

    public int Mana { get; set; }

    public float ManaRegeneration
    {
        get
        {
            float baseValue = ChildContainer.ManaRegeneration;
            return baseValue + GetManaRegeneration(baseValue);
        }
    }

    public int MaxMana
    {
        get
        {
            int baseValue = ChildContainer.MaxMana;
            return baseValue + GetMaxMana(baseValue);
        }
    }

    public float Damage
    {
        get
        {
            float baseDamage = ChildContainer.Damage;
            return baseDamage + GetDamage(baseDamage);
        }
    }

    /// <summary>
    /// Passed straight through; abilities have no say in the damage type.
    /// </summary>
    public DamageTypeEnum DamageType
    {
        get
        {
            return ChildContainer.DamageType;
        }
    }

    public float PhysicsResist
    {
        get
        {
            float baseValue = ChildContainer.PhysicsResist;
            return baseValue + GetPhysicsResist(baseValue);
        }
    }

    public float MagicResist
    {
        get
        {
            float baseValue = ChildContainer.MagicResist;
            return baseValue + GetMagicResist(baseValue);
        }
    }

    public float MoveSpeed
    {
        get
        {
            float baseValue = ChildContainer.MoveSpeed;
            return baseValue + GetMoveSpeed(baseValue);
        }
    }

    public float AttackSpeed
    {
        get
        {
            float baseValue = ChildContainer.AttackSpeed;
            return baseValue + GetAttackSpeed(baseValue);
        }
    }

    public float DodgeChance
    {
        get
        {
            float baseValue = ChildContainer.DodgeChance;
            return baseValue + GetDodgeChance(baseValue);
        }
    }

    public float CriticalChance
    {
        get
        {
            float baseValue = ChildContainer.CriticalChance;
            return baseValue + GetCriticalChance(baseValue);
        }
    }

    public float CriticalDamageChance
    {
        get
        {
            float baseValue = ChildContainer.CriticalDamageChance;
            return baseValue + GetCriticalDamageChance(baseValue);
        }
    }

    public int AttackRange
    {
        get
        {
            int baseValue = ChildContainer.AttackRange;
            return baseValue + GetAttackRange(baseValue);
        }
    }

    public float VisualRange
    {
        get
        {
            float baseValue = ChildContainer.VisualRange;
            return baseValue + GetVisualRange(baseValue);
        }
    }

    /// <summary>
    /// True if the wrapped container or any active ability reports immortality. For an inactive
    /// ability the lambda OR-s value with itself, leaving it unchanged.
    /// </summary>
    public bool IsImmortal
    {
        get
        {
            bool value = ChildContainer.IsImmortal;
            DoForAll((IAbility ability) => value |= (ability.IsActive) ? ability.IsImmortal : value);
            return value;
        }
    }

    /// <summary>
    /// Always false, whatever the wrapped container or the abilities report.
    /// </summary>
    public bool IsStun
    {
        get
        {
            return false;
        }
    }

    public bool IsInvisible
    {
        get
        {
            bool value = ChildContainer.IsInvisible;
            DoForAll((IAbility ability) => value |= (ability.IsActive) ? ability.IsInvisible : value);
            return value;
        }
    }

    /// <summary>
    /// Forwarded to every held ability whether or not it is active, unlike the stat bonuses.
    /// </summary>
    public void Attack(Damage attackInfo)
    {
        DoForAll((IAbility ability) => ability.Attack(attackInfo));
    }

    public void Hit(DamageInfo hitInfo)
    {
        DoForAll((IAbility ability) => ability.Hit(hitInfo));
    }
    #endregion

    #region IAbility
    /// <summary>
    /// Each of these helpers starts from zero and adds only active abilities' bonuses. An empty
    /// list or no active ability therefore leaves the base unchanged.
    /// </summary>
    float GetStrength(float baseValue)
    {
        float sum = 0;
        DoForAll((IAbility ability) => sum += (ability.IsActive) ? ability.GetStrength(baseValue) : 0);

        return sum;
    }

    float GetAgility(float baseValue)
    {
        float sum = 0;
        DoForAll((IAbility ability) => sum += (ability.IsActive) ? ability.GetAgility(baseValue) : 0);

        return sum;
    }

    float GetIntelligence(float baseValue)
    {
        float sum = 0;
        DoForAll((IAbility ability) => sum += (ability.IsActive) ? ability.GetIntelligence(baseValue) : 0);

        return sum;
    }

    float GetDamage(float baseDamage)
    {
        float sum = 0;
        DoForAll((IAbility ability) => sum += (ability.IsActive) ? ability.GetDamage(baseDamage) : 0);

        return sum;
    }

    float GetPhysicsResist(float basePhysicsResist)
    {
        float sum = 0;
        DoForAll((IAbility ability) => sum += (ability.IsActive) ? ability.GetPhysicsResist(basePhysicsResist) : 0);

        return sum;
    }

    float GetMagicResist(float baseMagicResist)
    {
        float sum = 0;
        DoForAll((IAbility ability) => sum += (ability.IsActive) ? ability.GetMagicResist(baseMagicResist) : 0);

        return sum;
    }

    int GetArmor(int baseArmor)
    {
        int sum = 0;
        DoForAll((IAbility ability) => sum += (ability.IsActive) ? ability.GetArmor(baseArmor) : 0);

        return sum;
    }

    float GetAttackSpeed(float baseAttackSpeed)
    {
        float sum = 0;
        DoForAll((IAbility ability) => sum += (ability.IsActive) ? ability.GetAttackSpeed(baseAttackSpeed) : 0);

        return sum;
    }

    float GetMoveSpeed(float baseMoveSpeed)
    {
        float sum = 0;
        DoForAll((IAbility ability) => sum += (ability.IsActive) ? ability.GetMoveSpeed(baseMoveSpeed) : 0);

        return sum;
    }

    float GetDodgeChance(float baseDodgeChance)
    {
        float sum = 0;
        DoForAll((IAbility ability) => sum += (ability.IsActive) ? ability.GetDodgeChance(baseDodgeChance) : 0);

        return sum;
    }

    float GetCriticalChance(float baseCriticalChance)
    {
        float sum = 0;
        DoForAll((IAbility ability) => sum += (ability.IsActive) ? ability.GetCriticalChance(baseCriticalChance) : 0);

        return sum;
    }

    float GetCriticalDamageChance(float baseCriticalDamageChance)
    {
        float sum = 0;
        DoForAll((IAbility ability) => sum += (ability.IsActive) ? ability.GetCriticalDamageChance(baseCriticalDamageChance) : 0);

        return sum;
    }

    float GetHealthRegeneration(float baseHealthRegeneration)
    {
        float sum = 0;
        DoForAll((IAbility ability) => sum += (ability.IsActive) ? ability.GetHealthRegeneration(baseHealthRegeneration) : 0);

        return sum;
    }

    int GetMaxHealth(int baseValue)
    {
        int sum = 0;
        DoForAll((IAbility ability) => sum += (ability.IsActive) ? ability.GetMaxHealth(baseValue) : 0);

        return sum;
    }

    float GetManaRegeneration(float baseManaRegeneration)
    {
        float sum = 0;
        DoForAll((IAbility ability) => sum += (ability.IsActive) ? ability.GetManaRegeneration(baseManaRegeneration) : 0);

        return sum;
    }

    int GetMaxMana(int baseValue)
    {
        int sum = 0;
        DoForAll((IAbility ability) => sum += (ability.IsActive) ? ability.GetMaxMana(baseValue) : 0);

        return sum;
    }

    int GetAttackRange(int baseAttackRange)
    {
        int sum = 0;
        DoForAll((IAbility ability) => sum += (ability.IsActive) ? ability.GetAttackRange(baseAttackRange) : 0);

        return sum;
    }

    float GetVisualRange(float baseVisualRange)
    {
        float sum = 0;
        DoForAll((IAbility ability) => sum += (ability.IsActive) ? ability.GetVisualRange(baseVisualRange) : 0);

        return sum;
    }
    #endregion

	/// <summary>
	/// Target of OnDestroyInstance; when the ability is no longer in the list, List.Remove simply
	/// returns false.
	/// </summary>
	void Remove(IAbility removeAbility)
	{
		lock (accesLocker)
		{
			abilities.Remove(removeAbility);
		}
	}

	/// <summary>
	/// Iterates the live list under the lock, rereading Count on each pass. All stat getters,
	/// Attack and Hit go through here, so they are serialized with Add, Remove and Clear.
	/// </summary>
	void DoForAll(Action<IAbility> action)
	{
		lock (accesLocker)
		{
			for (int i = 0; i < abilities.Count; i++)
			{
				action(abilities[i]);
			}
		}
	}
}
