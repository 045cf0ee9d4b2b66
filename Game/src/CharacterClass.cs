/*
 * Abstract base that turns serialized per-level settings into a character's stats. Primary
 * attributes grow linearly from level 1, and derived stats such as max health, max mana, resists,
 * dodge and critical chance are recomputed from those attributes on every read, with no caching.
 * Health, Mana and ClassType are left to subclasses. The three state flags are fixed false here; a
 * BoostsContainer can wrap this class to add boosts on top.
 */
using UnityEngine;


public abstract class CharacterClass : CachedMonoBehaviour, IParametersContainer
{
  #region Coefficient parameters

  public const float PHYSICS_RESIST_TO_DAMAGE_COEF = 0.04f;
  public const float MAGIC_RESIST_TO_DAMAGE_COEF = 0.04f;
  public const float ARMOR_TO_DAMAGE_COEF = 1.0f;
  public const int DEFAULT_ATTACK_RANGE = 4;

  #endregion // Coefficient parameters

  #region Public parameters
  public abstract CharacterClassEnum ClassType { get; }  
  #endregion // Public parameters

  #region Leveling data
  [SerializeField]
  private int level = 1;
  [SerializeField]
  private int healthCoef = 10;
  [SerializeField]
  private float baseHealthRegeneration = 0.01f;
  [SerializeField]
  private int manaCoef = 10;
  [SerializeField]
  private float baseManaRegeneration = 0.01f;
  [SerializeField]
  private float strengthPerLevel;
  [SerializeField]
  private float agilityPerLevel;
  [SerializeField]
  private float intelligencePerLevel;
  [SerializeField]
  private float physicsResistCoef = 1.0f;
  [SerializeField]
  private float magicResistCoef = 1.0f;
  [SerializeField]
  private float dodgeChanceCoef = 0.04f;
  [SerializeField]
  protected float criticalChanceCoef = 0.04f;
  #endregion // Leveling data

  #region Base parameters
  [SerializeField]
  private float baseStrength;
  [SerializeField]
  private float baseAgility;
  [SerializeField]
  private float baseIntelligence;
  [SerializeField]
  private int baseMaxHealth;
  [SerializeField]
  private int baseMaxMana;
  [SerializeField]
  protected float baseDamage;
  [SerializeField]
  protected DamageTypeEnum damageType;
  [SerializeField]
  private float basePhysicsResist;
  [SerializeField]
  private float baseMagicResist;
  [SerializeField]
  private float baseMoveSpeed;
  [SerializeField]
  protected float baseAttackSpeed;
  [SerializeField]
  private float baseDodgeChance;
  [SerializeField]
  protected float baseCriticalChance = 0;
  [SerializeField]
  protected float baseCriticalDamageChance = 0;
  #endregion // Base parameters

  #region Additional parameters
  [SerializeField]
  private float visualRange;
  #endregion // Additional  parameters

  #region After kill award
  [SerializeField]
  private int goldAward;
  [SerializeField]
  private int experienceAward;
  #endregion // After kill award

  /// <summary>
  /// Multiplier on max health and damage; those getters floor it at 1 because subclasses can write
  /// the field directly, past the setter's floor.
  /// </summary>
  protected float parametersCoef = 1;

  #region Extern methods

  public float ParametersCoef
  {
    get { return parametersCoef; }
    set { parametersCoef = Mathf.Max(1, value); }
  }

  public virtual int Level
  {
    get { return level; }
    set { level = value;}
  }

  public float HealthRegeneration
  {
    get { return baseHealthRegeneration; }
  }

  public float ManaRegeneration
  {
    get { return baseManaRegeneration; }
  }

  public virtual float Strength
  {
    // Level 1 yields the base value and each further level adds the per-level amount. Example:
    // base 10, 2 per level, level 4 gives 16.
    get { return baseStrength + (Level - 1) * strengthPerLevel; }
  }

  public virtual float Agility
  {
    get { return baseAgility + (Level - 1) * agilityPerLevel; }
  }

  public virtual float Intelligence
  {
    get { return baseIntelligence + (Level - 1) * intelligencePerLevel; }
  }

  public abstract int Health { get; set; }

  public virtual int MaxHealth
  {
    // Result truncated to int. Example: baseMaxHealth 100, Strength 12, healthCoef 10 and
    // coefficient 1.5 give (100 + 120) * 1.5 = 330.
    get { return (int)((baseMaxHealth + Strength * healthCoef) * Mathf.Max(1, parametersCoef)); }
  }

  public abstract int Mana { get; set; }

  public virtual int MaxMana
  {
    // Unlike MaxHealth, not scaled by parametersCoef.
    get { return baseMaxMana + (int)(Intelligence * manaCoef); }
  }

  public virtual float Damage
  {
    get { return baseDamage * Mathf.Max(1, parametersCoef); }
  }

  public virtual DamageTypeEnum DamageType
  {
    get { return damageType; }
  }

  public virtual float PhysicsResist
  {
    // The attribute part is truncated before adding: Strength 12.6 with coefficient 1 adds 12.
    get { return basePhysicsResist + (int)(Strength * physicsResistCoef); }
  }

  public virtual float MagicResist
  {
    get { return baseMagicResist + (int)(Intelligence * magicResistCoef); }
  }

  public virtual float MoveSpeed
  {
    get { return baseMoveSpeed; }
  }

  public virtual float AttackSpeed
  {
    get { return baseAttackSpeed; }
  }

  public virtual float DodgeChance
  {
    // Example: Agility 10 with the default 0.04 coefficient adds 0.4.
    get { return baseDodgeChance + Agility * dodgeChanceCoef; }
  }

  public virtual float CriticalChance
  {
    get { return (baseCriticalChance + Agility * criticalChanceCoef); }
  }

  public virtual float CriticalDamageChance
  {
    get { return baseCriticalDamageChance; }
  }

  public virtual int AttackRange
  {
    get { return DEFAULT_ATTACK_RANGE; }
  }

  /// <summary>
  /// Always false here; a wrapping BoostsContainer can still report true from active boosts.
  /// </summary>
  public bool IsImmortal
  {
    get { return false; }
  }

  public bool IsStun
  {
    get { return false; }
  }

  public bool IsInvisible
  {
    get { return false; }
  }

  public virtual float VisualRange
  {
    get { return visualRange; }
  }

  #endregion // Extern methods
}
