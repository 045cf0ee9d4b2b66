/*
 * Wraps another IParametersContainer and layers boosts on top of its stats. Each numeric getter
 * reads the value from the wrapped container, asks every active boost for its contribution
 * computed from that same base value, and returns base plus the sum. The three state flags are
 * ORed: the wrapped container's flag first, then each active boost's flag. Health and Mana are not
 * forwarded; they are plain properties stored here. One lock guards the boost list and is taken by
 * Add, Remove, Clear and by the iteration helper that every aggregating getter goes through.
 */
using System.Collections.Generic;


/// <summary>
/// Supported getter statistics only!
/// </summary>
public class BoostsContainer: IParametersContainer
{
  /// <summary>
  /// Boosts in insertion order; Add keeps each instance at most once.
  /// </summary>
  private readonly List<BoostBase> boosts = new List<BoostBase>();
  /// <summary>
  /// Monitor shared by Add, Remove, Clear and DoForAll, so a sum computed in DoForAll never
  /// overlaps a list change made on another thread.
  /// </summary>
  private readonly object accesLocker = new object();

  /// <summary>
  /// Source of base values, set once in the constructor and read on every getter call, so it must
  /// be non-null before any stat is read.
  /// </summary>
  private IParametersContainer childContainer;

  #region Construct methods
  public BoostsContainer(IParametersContainer childContainer)
  {
    this.childContainer = childContainer;
  }
  #endregion // Construct methods

  #region Extern methods
  public IParametersContainer ChildContainer
  {
    get { return childContainer; }
  }

  /// <summary>
  /// Returns a copied array, so the caller can iterate it while boosts are added or removed.
  /// </summary>
  public BoostBase[] GetAllBoosts()
  {
    return boosts.ToArray();
  }

  /// <summary>
  /// Matches the exact runtime type only: a boost whose class derives from boostType does not
  /// count.
  /// </summary>
  public bool Contains(System.Type boostType)
  {    
    return boosts.Exists(b => b.GetType().Equals(boostType));
  }

  /// <summary>
  /// The duplicate check uses BoostBase equality (reference equality unless overridden), so adding
  /// the same instance twice leaves one entry, while two distinct instances of one boost type are
  /// both kept.
  /// </summary>
  public void Add(BoostBase newBoost)
  {
    lock (accesLocker)
    {
      if (!boosts.Contains(newBoost))
      {
        boosts.Add(newBoost);
      }
    }
  }

  /// <summary>
  /// Returns false when the boost was not in the list.
  /// </summary>
  public bool Remove(BoostBase boost)
  {
    lock (accesLocker)
    {
      return boosts.Remove(boost);
    }
  }

  public void Clear()
  {
    lock (accesLocker)
    {
      boosts.Clear();
    }
  }
  #endregion // Extern methods

  #region Getters
  /// <summary>
  /// Example: child Strength 10 and two active boosts returning 2 and 3 for that base give 15; an
  /// inactive boost adds 0 whatever it would return.
  /// </summary>
  public float Strength
  {
    get
    {
      float baseStrength = ChildContainer.Strength;

      return baseStrength + GetStrength(baseStrength);
    }
  }

  public float Agility
  {
    get
    {
      float baseAgility = ChildContainer.Agility;

      return baseAgility + GetAgility(baseAgility);
    }
  }

  public float Intelligence
  {
    get
    {
      float baseIntelligence = ChildContainer.Intelligence;

      return baseIntelligence + GetIntelligence(baseIntelligence);
    }
  }

  /// <summary>
  /// Stored on this object rather than read from the child container, so setting it here leaves the
  /// wrapped container's Health untouched.
  /// </summary>
  public int Health { get; set; }

  public float HealthRegeneration
  {
    get
    {
      float baseHealthRegeneration = ChildContainer.HealthRegeneration;

      return baseHealthRegeneration + GetHealthRegeneration(baseHealthRegeneration);
    }
  }

  /// <summary>
  /// Contributions are summed as whole numbers, so any rounding of a boost's effect happens inside
  /// the boost.
  /// </summary>
  public int MaxHealth
  {
    get
    {
      int baseMaxHealth = ChildContainer.MaxHealth;

      return baseMaxHealth + GetMaxHealth(baseMaxHealth);
    }
  }

  public int Mana { get; set; }

  public float ManaRegeneration
  {
    get
    {
      float baseManaRegeneration = ChildContainer.ManaRegeneration;

      return baseManaRegeneration + GetManaRegeneration(baseManaRegeneration);
    }
  }

  public int MaxMana
  {
    get
    {
      int baseMaxMana = ChildContainer.MaxMana;

      return baseMaxMana + GetMaxMana(baseMaxMana);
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
  /// Passed straight through; boosts cannot change the damage type.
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
      float basePhysicsResist = ChildContainer.PhysicsResist;

      return basePhysicsResist + GetPhysicsResist(basePhysicsResist);
    }
  }

  public float MagicResist
  {
    get
    {
      float baseMagicResist = ChildContainer.MagicResist;

      return baseMagicResist + GetMagicResist(baseMagicResist);
    }
  }

  public float MoveSpeed
  {
    get
    {
      float baseMoveSpeed = ChildContainer.MoveSpeed;

      return baseMoveSpeed + GetMoveSpeed(baseMoveSpeed);
    }
  }

  public float AttackSpeed
  {
    get
    {
      float baseAttackSpeed = ChildContainer.AttackSpeed;

      return baseAttackSpeed + GetAttackSpeed(baseAttackSpeed);
    }
  }

  public float DodgeChance
  {
    get 
    {
      float baseDodgeChance = ChildContainer.DodgeChance;

      return baseDodgeChance + GetDodgeChance(baseDodgeChance);
    }
  }

  public float CriticalChance
  {
    get
    {
      float baseCriticalChance = ChildContainer.CriticalChance;

      return baseCriticalChance + GetCriticalChance(baseCriticalChance);
    }
  }

  public float CriticalDamageChance
  {
    get
    {
      float baseCriticalDamageChance = ChildContainer.CriticalDamageChance;

      return baseCriticalDamageChance + GetCriticalDamageChance(baseCriticalDamageChance);
    }
  }

  public int AttackRange
  {
    get
    {
      int baseAttackRange = ChildContainer.AttackRange;

      return baseAttackRange + GetAttackRange(baseAttackRange);
    }
  }

  public float VisualRange
  {
    get
    {
      float baseVisualRange = ChildContainer.VisualRange;

      return baseVisualRange + GetVisualRange(baseVisualRange);
    }
  }

  /// <summary>
  /// An inactive boost ORs in the current result, leaving it unchanged, and once any source reports
  /// true the result stays true. Example: child false, one active boost false, one active boost
  /// true gives true.
  /// </summary>
  public bool IsImmortal
  {
    get
    {
      bool result = ChildContainer.IsImmortal;

      DoForAll(trouble => result |= (trouble.IsActive ? trouble.IsImmortal : result));

      return result;
    }
  }

  public bool IsStun
  {
    get
    {
      bool result = ChildContainer.IsStun;

      DoForAll(trouble => result |= (trouble.IsActive ? trouble.IsStun : result));

      return result;
    }
  }

  public bool IsInvisible
  {
    get
    {
      bool result = ChildContainer.IsInvisible;

      DoForAll(trouble => result |= (trouble.IsActive ? trouble.IsInvisible : result));

      return result;
    }
  }
  #endregion // Getters

  #region Private methods
  /// <summary>
  /// Every boost receives the same child value, not a running total, so two boosts that each derive
  /// their amount from the base do not compound on one another.
  /// </summary>
  private float GetStrength(float baseValue)
  {
    float sum = 0;

    DoForAll(boost => sum += (boost.IsActive ? boost.GetStrength(baseValue) : 0));

    return sum;
  }

  private float GetAgility(float baseValue)
  {
    float sum = 0;

    DoForAll(boost => sum += (boost.IsActive ? boost.GetAgility(baseValue) : 0));

    return sum;
  }

  private float GetIntelligence(float baseValue)
  {
    float sum = 0;

    DoForAll(boost => sum += (boost.IsActive ? boost.GetIntelligence(baseValue) : 0));

    return sum;
  }

  private float GetDamage(float baseDamage)
  {   
    float sum = 0;

    DoForAll(boost => sum += (boost.IsActive ? boost.GetDamage(baseDamage) : 0));

    return sum;
  }

  private float GetPhysicsResist(float basePhysicsResist)
  {
    float sum = 0;

    DoForAll(boost => sum += (boost.IsActive ? boost.GetPhysicsResist(basePhysicsResist) : 0));

    return sum;
  }

  private float GetMagicResist(float baseMagicResist)
  {
    float sum = 0;

    DoForAll(boost => sum += (boost.IsActive ? boost.GetMagicResist(baseMagicResist) : 0));

    return sum;
  }

  private int GetArmor(int baseArmor)
  {
    int sum = 0;

    DoForAll(boost => sum += (boost.IsActive ? boost.GetArmor(baseArmor) : 0));

    return sum;
  }

  private float GetAttackSpeed(float baseAttackSpeed)
  {
    float sum = 0;

    DoForAll(boost => sum += (boost.IsActive ? boost.GetAttackSpeed(baseAttackSpeed) : 0));

    return sum;
  }

  private float GetMoveSpeed(float baseMoveSpeed)
  {
    float sum = 0;

    DoForAll(boost => sum += (boost.IsActive ? boost.GetMoveSpeed(baseMoveSpeed) : 0));

    return sum;
  }

  private float GetDodgeChance(float baseDodgeChance)
  {
    float sum = 0;

    DoForAll(boost => sum += (boost.IsActive ? boost.GetDodgeChance(baseDodgeChance) : 0));

    return sum;
  }

  private float GetCriticalChance(float baseCriticalChance)
  {
    float sum = 0;

    DoForAll(boost => sum += (boost.IsActive ? boost.GetCriticalChance(baseCriticalChance) : 0));

    return sum;
  }

  private float GetCriticalDamageChance(float baseCriticalDamageChance)
  {
    float sum = 0;

    DoForAll(boost => sum += (boost.IsActive ? boost.GetCriticalDamageChance(baseCriticalDamageChance) : 0));

    return sum;
  }

  private float GetHealthRegeneration(float baseHealthRegeneration)
  {
    float sum = 0;

    DoForAll(boost => sum += (boost.IsActive ? boost.GetHealthRegeneration(baseHealthRegeneration) : 0));

    return sum;
  }

  private int GetMaxHealth(int baseValue)
  {
    int sum = 0;

    DoForAll(boost => sum += (boost.IsActive ? boost.GetMaxHealth(baseValue) : 0));

    return sum;
  }

  private float GetManaRegeneration(float baseManaRegeneration)
  {
    float sum = 0;

    DoForAll(boost => sum += (boost.IsActive ? boost.GetManaRegeneration(baseManaRegeneration) : 0));

    return sum;
  }

  private int GetMaxMana(int baseValue)
  {
    int sum = 0;

    DoForAll(boost => sum += (boost.IsActive ? boost.GetMaxMana(baseValue) : 0));

    return sum;
  }

  private int GetAttackRange(int baseAttackRange)
  {
    int sum = 0;

    DoForAll(boost => sum += (boost.IsActive ? boost.GetAttackRange(baseAttackRange) : 0));

    return sum;
  }

  private float GetVisualRange(float baseVisualRange)
  {
    float sum = 0;

    DoForAll(boost => sum += (boost.IsActive ? boost.GetVisualRange(baseVisualRange) : 0));

    return sum;
  }

  /// <summary>
  /// Index loop run entirely under the lock, with the callback invoked inside it, so each aggregate
  /// is computed over one consistent list.
  /// </summary>
  private void DoForAll(System.Action<BoostBase> action)
  {
    lock (accesLocker)
    {
      for (int i = 0; i < boosts.Count; i++)
      {
        action.Invoke(boosts[i]);
      }
    }
  }
  #endregion // Private methods
}
