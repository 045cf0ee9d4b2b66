/*
 * Layers active effects over a child parameter source. Each modified stat reads the child value
 * and adds the deltas of all effects, each computed against that same child value, so effects
 * never compound. Flags are or-combined with the child's, and Hit passes damage through every
 * effect in list order. Add lets existing effects absorb a matching newcomer and otherwise stores,
 * starts and subscribes it; an effect leaves through Remove when it raises RemoveEffectEvent.
 * OnUpdate fans out to each effect's Update, and ContainerUpdatedEvent fires after every change.
 */
using System.Collections.Generic;
using System;

public class EffectsContainer : IParametersContainer 
{
    /// <summary>
    /// The source of unmodified stats; every modified getter reads through it, so it must not be
    /// null.
    /// </summary>
    private IParametersContainer childContainer;
    private readonly GamePerson owner;
    private readonly List<EffectBase> effects;

    public IParametersContainer ChildContainer
    {
        get { return childContainer; }
    }

    /// <summary>
    /// ToArray returns a copy, so callers can iterate it while effects are added or removed.
    /// </summary>
    public EffectBase[] Effects
    {
        get { return effects.ToArray(); }
    }

    public event Action<GamePerson> UpdateEvent;

    /// <summary>
    /// Fires after Add, Remove and RemoveAll, including when Add only refreshed an existing effect.
    /// </summary>
    public event Action ContainerUpdatedEvent;

    public EffectsContainer(GamePerson owner, IParametersContainer childContainer)
    {
        this.owner = owner;
        this.childContainer = childContainer;
        effects = new List<EffectBase>();
    }

    public float Strength
    {
        get
        {
            var baseValue = ChildContainer.Strength;
            return baseValue + GetStrength(baseValue);
        }
    }

    public float Agility
    {
        get
        {
            var baseValue = ChildContainer.Agility;
            return baseValue + GetAgility(baseValue);
        }
    }

    public float Intelligence
    {
        get
        {
            var baseValue = ChildContainer.Intelligence;
            return baseValue + GetIntelligence(baseValue);
        }
    }

    /// <summary>
    /// Health and Mana are plain stored values; they are not read through the child and no effect
    /// changes them.
    /// </summary>
    public int Health { get; set; }

    public float HealthRegeneration
    {
        get
        {
            var baseValue = ChildContainer.HealthRegeneration;
            return baseValue + GetHealthRegeneration(baseValue);
        }
    }

    public int MaxHealth
    {
        get
        {
            var baseValue = ChildContainer.MaxHealth;
            return baseValue + GetMaxHealth(baseValue);
        }
    }

    public int Mana { get; set; }

    public float ManaRegeneration
    {
        get
        {
            var baseValue = ChildContainer.ManaRegeneration;
            return baseValue + GetManaRegeneration(baseValue);
        }
    }

    public int MaxMana
    {
        get
        {
            var baseValue = ChildContainer.MaxMana;
            return baseValue + GetMaxMana(baseValue);
        }
    }

    public float Damage
    {
        get
        {
            var baseValue = ChildContainer.Damage;
            // Example: child damage 100 with reductions of 0.3 and 0.2 gives 100 - 30 - 20 = 50,
            // because both deltas are taken from the same base of 100.
            return baseValue + GetDamage(baseValue);
        }
    }

    /// <summary>
    /// Passed straight through, so no effect can change the damage type.
    /// </summary>
    public DamageTypeEnum DamageType
    {
        get { return ChildContainer.DamageType; }
    }

    public float PhysicsResist
    {
        get
        {
            var baseValue = ChildContainer.PhysicsResist;
            return baseValue + GetPhysicsResist(baseValue);
        }
    }

    public float MagicResist
    {
        get
        {
            var baseValue = ChildContainer.MagicResist;
            return baseValue + GetMagicResist(baseValue);
        }
    }

    public float MoveSpeed
    {
        get
        {
            var baseValue = ChildContainer.MoveSpeed;
            return baseValue + GetMoveSpeed(baseValue);
        }
    }

    public float AttackSpeed
    {
        get
        {
            var baseValue = ChildContainer.AttackSpeed;
            return baseValue + GetAttackSpeed(baseValue);
        }
    }

    public float DodgeChance
    {
        get
        {
            var baseValue = ChildContainer.DodgeChance;
            return baseValue + GetDodgeChance(baseValue);
        }
    }

    public float CriticalChance
    {
        get
        {
            var baseValue = ChildContainer.CriticalChance;
            return baseValue + GetCriticalChance(baseValue);
        }
    }

    public float CriticalDamageChance
    {
        get
        {
            var baseValue = ChildContainer.CriticalDamageChance;
            return baseValue + GetCriticalDamageChance(baseValue);
        }
    }

    public int AttackRange
    {
        get
        {
            var baseValue = ChildContainer.AttackRange;
            return baseValue + GetAttackRange(baseValue);
        }
    }

    public float VisualRange
    {
        get
        {
            var baseValue = ChildContainer.VisualRange;
            return baseValue + GetVisualRange(baseValue);
        }
    }

    public bool IsImmortal
    {
        get
        {
            // Starts from the child's flag; any effect that reports true makes the result true.
            var result = ChildContainer.IsImmortal;
            DoForAll(slot => result |= slot.IsImmortal);
            return result;
        }
    }

    public bool IsStun
    {
        get
        {
            var result = ChildContainer.IsStun;
            DoForAll(slot => result |= slot.IsStun);
            return result;
        }
    }

    public bool IsInvisible
    {
        get
        {
            var result = ChildContainer.IsInvisible;
            DoForAll(slot => result |= slot.IsInvisible);
            return result;
        }
    }

    public DamageInfo Hit(DamageInfo hitInfo)
    {
        // Each effect receives the previous effect's output, so order matters: a shield added
        // first absorbs damage before later effects see it.
        DoForAll(slot => hitInfo = slot.Hit(hitInfo));
        return hitInfo;
    }

    private float GetStrength(float baseValue)
    {
        var sum = 0f;
        DoForAll(effect => sum += effect.GetStrength(baseValue));
        return sum;
    }

    private float GetAgility(float baseValue)
    {
        var sum = 0f;
        DoForAll(effect => sum += effect.GetAgility(baseValue)); 
        return sum;
    }

    private float GetIntelligence(float baseValue)
    {
        var sum = 0f;
        DoForAll(effect => sum += effect.GetIntelligence(baseValue)); 
        return sum;
    }

    private float GetHealthRegeneration(float baseValue)
    {
        var sum = 0f;
        DoForAll(effect => sum += effect.GetHealthRegeneration(baseValue)); 
        return sum;
    }

    private int GetMaxHealth(int baseValue)
    {
        var sum = 0;
        DoForAll(effect => sum += effect.GetMaxHealth(baseValue)); 
        return sum;
    }

    private float GetManaRegeneration(float baseValue)
    {
        var sum = 0f;
        DoForAll(effect => sum += effect.GetManaRegeneration(baseValue)); 
        return sum;
    }

    private int GetMaxMana(int baseValue)
    {
        var sum = 0;
        DoForAll(effect => sum += effect.GetMaxMana(baseValue)); 
        return sum;
    }

    private float GetDamage(float baseValue)
    {
        var sum = 0f;
        DoForAll(effect => sum += effect.GetDamage(baseValue)); 
        return sum;
    }

    private float GetPhysicsResist(float baseValue)
    {
        var sum = 0f;
        DoForAll(effect => sum += effect.GetPhysicsResist(baseValue)); 
        return sum;
    }

    private float GetMagicResist(float baseValue)
    {
        var sum = 0f;
        DoForAll(effect => sum += effect.GetMagicResist(baseValue)); 
        return sum;
    }

    private int GetArmor(int baseValue)
    {
        var sum = 0;
        DoForAll(effect => sum += effect.GetArmor(baseValue)); 
        return sum;
    }

    private float GetAttackSpeed(float baseValue)
    {
        var sum = 0f;
        DoForAll(effect => sum += effect.GetAttackSpeed(baseValue)); 
        return sum;
    }

    private float GetMoveSpeed(float baseValue)
    {
        var sum = 0f;
        DoForAll(effect => sum += effect.GetMoveSpeed(baseValue)); 
        return sum;
    }

    private float GetDodgeChance(float baseValue)
    {
        var sum = 0f;
        DoForAll(effect => sum += effect.GetDodgeChance(baseValue)); 
        return sum;
    }

    private float GetCriticalChance(float baseValue)
    {
        var sum = 0f;
        DoForAll(effect => sum += effect.GetCriticalChance(baseValue)); 
        return sum;
    }

    private float GetCriticalDamageChance(float baseValue)
    {
        var sum = 0f;
        DoForAll(effect => sum += effect.GetCriticalDamageChance(baseValue)); 
        return sum;
    }

    private int GetAttackRange(int baseValue)
    {
        var sum = 0;
        DoForAll(effect => sum += effect.GetAttackRange(baseValue)); 
        return sum;
    }

    private float GetVisualRange(float baseValue)
    {
        var sum = 0f;
        DoForAll(effect => sum += effect.GetVisualRange(baseValue)); 
        return sum;
    }

    private void DoForAll(Action<EffectBase> action)
    {
        for (var i = 0; i < effects.Count; i++)
            action(effects[i]);
    }

    public void Add(EffectBase effect)
    {
        // Each existing effect may absorb the newcomer by returning null, which ends the loop; the
        // list is not modified inside the loop, so the foreach stays valid.
        foreach (var slot in effects)
        {
            effect = slot.ContainerWillBeChanged(effect);
            if (effect == null)
            {
                // An absorbed effect is never started or subscribed, yet listeners still hear
                // about the refresh.
                OnContainerUpdated();
                return;
            }
        }
        // Reached only when no existing effect absorbed the newcomer.
        effects.Add(effect);
        // Started with the owner given at construction; from here the effect ticks through
        // UpdateEvent and leaves through RemoveEffectEvent.
        effect.Start(owner);
        UpdateEvent += effect.Update;
        effect.RemoveEffectEvent += Remove;
        OnContainerUpdated();
    }

    /// <summary>
    /// Runs from an effect's RemoveEffectEvent or from a direct call; the handlers are detached
    /// before End, so the effect cannot reach the container again while it shuts down.
    /// </summary>
    public void Remove(EffectBase effect)
    {
        UpdateEvent -= effect.Update;
        effect.RemoveEffectEvent -= Remove;
        effects.Remove(effect);
        // For timed effects End destroys the timer's GameObject.
        effect.End(owner);
        OnContainerUpdated();
    }

    public void RemoveAll()
    {
        // Handlers are detached and End is called inside the loop, but the list is cleared only
        // afterwards, so the foreach is not disturbed.
        foreach (var effect in effects)
        {
            UpdateEvent -= effect.Update;
            effect.RemoveEffectEvent -= Remove;
            effect.End(owner);
        }
        effects.Clear();
        OnContainerUpdated();
    }

    /// <summary>
    /// Passes the owner to every subscribed Update; with no effects UpdateEvent is null and nothing
    /// runs.
    /// </summary>
    public void OnUpdate()
    {
        if (UpdateEvent != null)
            UpdateEvent(owner);
    }

    private void OnContainerUpdated()
    {
        if (ContainerUpdatedEvent != null)
            ContainerUpdatedEvent();
    }
}
