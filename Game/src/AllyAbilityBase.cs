/*
 * Base class for ally abilities. It holds a serialized id, priority, unlock conditions, a base
 * parameter set and a list of parameter nodes, plus an upgraded flag that acts as a level of 0 or
 * 1. Subclasses implement Type, Run and Stop and may override the stat getters and state flags.
 * StartAnimation plays the owner's attack animation and raises OnAbilityAnimationStarted. Init
 * must be called with the owner first: it restores the upgraded flag and parameter levels from a
 * semicolon-separated string and hooks parameter changes to OnAbilityLevelChanged. Parameters
 * merges the base values and levelled nodes into one reused object.
 */
using System;
using System.Text;
using UnityEngine;

public enum CastModeEnum
{
    Active,
    Passive
}

public abstract class AllyAbilityBase : CachedMonoBehaviour, IAbility, ILevel
{
    public event Action<AllyAbilityBase> OnAbilityAnimationStarted;
    public event Action<AllyAbilityBase> OnAbilityLevelChanged;
    public event Action<IAbility> OnDestroyInstance;

    [SerializeField]
    private string id;
    [SerializeField]
    private string nodeId;
    [SerializeField]
    private int priority;
    [SerializeField]
    private string abilityName;
    [SerializeField]
    private LevelCondition[] conditions;
    [SerializeField]
    private AbilityParameters[] parameters;
    [SerializeField]
    private Parameters baseValue;
    [SerializeField]
    private float lockTime = 2;

    /// <summary>
    /// Scratch object returned by Parameters; the same instance is cleared and refilled on every
    /// read.
    /// </summary>
    private Parameters cachedValue;
    
    protected bool upgraded;
    protected Ally owner;

    public Ally Owner { get { return owner; } }

    public float GetParameterProgress(ParameterEnum parameter)
    {
        return 1;
    }

    public int InstanceId { get { return GetInstanceID(); } }

    public string Id { get { return id; } }

    public string NodeId { get { return nodeId; } }

    public int Priority { get { return priority; } }

    public string LevelData
    {
        get
        {
            if (parameters == null)
            {
                return string.Empty;
            }
            // Starts with upgraded as "True" or "False", then one ';'-separated record per
            // parameter node. The result is empty whenever parameters is null, even if upgraded is
            // set.
            var result = new StringBuilder(upgraded.ToString());
            foreach (var item in parameters)
            {
                result.Append(';');
                result.Append(item.LevelData);
            }
            return result.ToString();
        }
    }

    public int Level { get { return upgraded ? 1 : 0; } }

    public int MaxLevel { get { return 1; } }

    /// <summary>
    /// Own level of 0 or 1 plus each parameter node's LevelSum; with parameters null only Level
    /// counts.
    /// </summary>
    public int LevelSum
    {
        get
        {
            int result = Level;
            if (parameters != null)
            {
                foreach (var item in parameters)
                {
                    result += item.LevelSum;
                }
            }
            return result;
        }
    }

    public bool IsAvailableToLevelUp
    {
        get
        {
            if (conditions == null || conditions.Length == 0)
            {
                return true;
            }
            // Becomes true as soon as any one condition is done; having no conditions also counts
            // as available.
            bool result = false;
            foreach (var condition in conditions)
            {
                result |= condition.IsDone;
            }
            return result;
        }
    }

    public virtual float LockTime { get { return lockTime; } }
    public virtual string Name { get { return abilityName; } }

    public ILevel GetNodeLevelData(string nodeId)
    {
        return GetNode(nodeId) as ILevel;
    }

    public IInfo GetNodeInfoData(string nodeId)
    {
        return GetNode(nodeId) as IInfo;
    }

    /// <summary>
    /// Searches this ability's own nodeId first, then asks each parameter in order; the first
    /// non-null node wins, and null is returned if none match.
    /// </summary>
    private MonoBehaviour GetNode(string nodeId)
    {
        if (this.nodeId.Equals(nodeId))
        {
            return this;
        }
        if (parameters != null)
        {
            foreach (var parameter in parameters)
            {
                var node = parameter.GetNode(nodeId);
                if (node != null)
                    return node;
            }
        }
        return null;
    }

    /// <summary>
    /// Every stat getter in the base returns 0 and ignores its argument; subclasses override the
    /// ones they affect.
    /// </summary>
    public virtual float GetStrength(float baseStrength)
    {
        return 0;
    }

    public virtual float GetAgility(float baseAgility)
    {
        return 0;
    }

    public virtual float GetIntelligence(float baseIntelligence)
    {
        return 0;
    }

    public virtual float GetHealthRegeneration(float baseHealthRegeneration)
    {
        return 0;
    }

    public virtual int GetMaxHealth(int baseMaxHealth)
    {
        return 0;
    }

    public virtual float GetManaRegeneration(float baseManaRegeneration)
    {
        return 0;
    }

    public virtual int GetMaxMana(int baseMaxMana)
    {
        return 0;
    }

    public virtual float GetDamage(float baseDamage)
    {
        return 0;
    }

    public virtual float GetPhysicsResist(float basePhysicsResist)
    {
        return 0;
    }

    public virtual float GetMagicResist(float baseMagicResist)
    {
        return 0;
    }

    public virtual int GetArmor(int baseArmor)
    {
        return 0;
    }

    public virtual int GetAttackRange(int baseAttackRange)
    {
        return 0;
    }

    public virtual float GetVisualRange(float baseVisualRange)
    {
        return 0;
    }

    public virtual float GetAttackSpeed(float baseAttackSpeed)
    {
        return 0;
    }

    public virtual float GetMoveSpeed(float baseMoveSpeed)
    {
        return 0;
    }

    public virtual float GetDodgeChance(float baseDodgeChance)
    {
        return 0;
    }

    public virtual float GetCriticalChance(float baseCriticalChance)
    {
        return 0;
    }

    public virtual float GetCriticalDamageChance(float baseCriticalDamageChance)
    {
        return 0;
    }

    public virtual bool IsImmortal
    {
        get { return false; }
    }

    public virtual bool IsInvisible
    {
        get { return false; }
    }

    public virtual bool IsActive
    {
        get { return true; }
    }

    public virtual bool CanActive
    {
        // Base IsActive is true, so CanActive stays false unless a subclass overrides IsActive.
        get { return upgraded && owner != null && !IsActive; }
    }

    public virtual void Attack(Damage attackInfo) { }

    public virtual void Hit(DamageInfo hitInfo) { }

    protected void StartAnimation(AttackTypeEnum type)
    {
        // Default-type abilities play no animation and raise no event.
        if (owner != null && type != AttackTypeEnum.Default)
        {
            owner.Animator.Attack(type);
            if (OnAbilityAnimationStarted != null)
            {
                OnAbilityAnimationStarted(this);
            }
        }
    }

    public virtual void Reset()
    { }
    
    public abstract AttackTypeEnum Type { get; }

    public abstract bool Run();

    public abstract void Stop();

    public virtual void LevelUp()
    {
        // Only the first upgrade raises the level event; calls made once upgraded change nothing.
        if (IsAvailableToLevelUp && !upgraded)
        {
            upgraded = true;
            LevelChanged();
        }
    }

    public virtual void LevelDowngrade()
    {
        // Raises the level event even when the ability was not upgraded.
        upgraded = false;
        LevelChanged();
    }

    private void LevelChanged()
    {
        if (OnAbilityLevelChanged != null)
        {
            OnAbilityLevelChanged(this);
        }
    }

    protected Parameters Parameters
    {
        get
        {
            if (cachedValue == null)
            {
                cachedValue = new Parameters();
            }
            else
            {
                // Reused rather than allocated, so a reference kept from an earlier read is the
                // same object that later reads refill.
                cachedValue.Clear();
            }
            // Base values count only once upgraded, and nodes with Level above 0 then add theirs.
            // If the ability is not upgraded and every node is at level 0, the emptied object is
            // returned.
            if (upgraded && baseValue != null)
            {
                cachedValue.CopyFrom(baseValue);
            }
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    if (parameter.Level > 0)
                    {
                        parameter.GetParameters(cachedValue);
                    }
                }
            }
            return cachedValue;
        }
    }

    public virtual void Init(Ally owner, string levelData)
    {
        this.owner = owner;
        // Level data is parsed only when parameter nodes exist; the owner is set in every case.
        if (parameters != null)
        {
            if (!levelData.IsNullOrEmpty())
            {
                var recordsData = levelData.Split(';');
                // First record is the upgraded flag as text; Convert.ToBoolean accepts "True" or
                // "False" in any letter case.
                upgraded = Convert.ToBoolean(recordsData[0]);
                for (int i = 1; i < recordsData.Length; i++)
                {
                    // Each later record is split on '|' into a key and a number, and every node
                    // receives every record. For example, "True;a|2" sets upgraded and calls
                    // InitLevel("a", 2) on each node.
                    var s = recordsData[i].Split('|');
                    foreach (var parameter in parameters)
                    {
                        parameter.InitLevel(s[0], Convert.ToInt32(s[1]));
                    }
                }
            }
            foreach (var parameter in parameters)
            {
                // Any node change is reported as this ability's level change, so the manager
                // relays it with the owner.
                parameter.Init(p => {
                    LevelChanged();
                });
            }
        }
    }

    public virtual void Destroy()
    {
        // Owner is cleared first, so the owner checks in CanActive and in animation callbacks fail
        // during teardown.
        owner = null;
        Destroy(gameObject);
    }

    /// <summary>
    /// Raised for any destruction of the GameObject, not only through Destroy(), so listeners can
    /// drop this IAbility.
    /// </summary>
    private void OnDestroy()
    {
        if (OnDestroyInstance != null)
        {
            OnDestroyInstance(this);
        }
    }
}
