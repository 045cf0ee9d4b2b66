/*
 * An abstract base for every character. It reads stats through a lazily built EffectsContainer
 * that wraps an instantiated CharacterClass. Damage is resolved only on the client-controlled
 * side, using precomputed 100-entry miss and critical sequences. Health changes, effects, targets
 * and movement are reported through events. Start links effect changes to UpdateParameters, Update
 * ticks the effects each frame, and OnDestroy clears listeners, removes effects and raises
 * OnObjectDestroyed. OnObjectDestroyed also releases any trouble subscriptions made by
 * WithTroubles. Death sets a flag that only Spawn clears, and DestroySelf fades the meshes before
 * destroying the parent object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public abstract class GamePerson : CachedMonoBehaviour, IMovement, IAttack, IGamePersonParameters
{
    #region fields

    public Transform infoBarPivot;
    public Transform titleBarPivot;
    [SerializeField]
    protected float durationAttackAnimation;
    [SerializeField]
    protected float etalonMoveSpeed;
    [SerializeField]
    protected ShotObject shotTemplate;
    [SerializeField]
    protected Transform shotPivot;
    [SerializeField]
    protected Projector shadow;
    [SerializeField]
    protected GameObject[] meshes;

    [SerializeField]
    protected GameObject[] particles;

    protected bool isPaused;

    #endregion

    /// <summary>
    /// Precomputed dodge outcomes consumed in order by IsMissing, with damageCounter as the cursor.
    /// </summary>
    private bool[] missDamages = new bool[100];

    private int damageCounter;

    /// <summary>
    /// Precomputed critical outcomes consumed by IsCritical, with attackCounter as the cursor.
    /// </summary>
    private bool[] criticalAttacks = new bool[100];

    private int attackCounter;

    private GamePerson lastTarget;

    private bool isDeath;

    private int? personId;

    private ControlTypeEnum controlType;

    private CharacterClass baseParameters;

    protected EffectsContainer effectsContainer;

    /// <summary>
    /// The range of the random multiplier applied to each outgoing hit, from 0.95 to 1.05.
    /// </summary>
    protected static Vector2 floatingDamageCoef = new Vector2(0.95f, 1.05f);

    #region properties

    public abstract PersonType PersonType { get; }

    #endregion

    #region events

    public event Action<GamePerson> OnSpawn;
    public event Action<GamePerson> OnDeath;
    public event Action<GamePerson, int, int> OnHealthChanged;
    public event Action<GamePerson, int, int> OnManaChanged;
    public event Action<GamePerson> OnEffectsChanged;
    public event Action<GamePerson, GamePerson> OnLastTargetChanged;
    public event Action<GamePerson, GamePerson> OnAttackTargetChanged;
    public event Action<GamePerson, GamePerson> OnAimOfPersecutionChanged;
    public event Action<GamePerson, Vector3, float> OnMoveToChanged;
    public event Action<GamePerson> OnObjectDestroyed;

    #endregion

    #region properies

    public GameObject[] Meshes
    {
        get { return meshes; }
    }
    /// <summary>
    /// Показать информацию.
    /// </summary>
    /// <param name="text">Что показать</param>
    public bool TryShowInfo(string text, Hashtable properties)
    {
        // Info is shown only for a server-controlled person, and the result says whether it was
        // shown. TrySetHealth and TrySetMana follow the same gate.
        bool ret = this.IsServerControlled;

        if (ret)
        {
            this.ShowInfo(text, properties);
        }

        return ret;
    }
    /// <summary>
    /// Установить количество здоровья
    /// </summary>
    /// <param name="health">Количество здоровья</param>
    public bool TrySetHealth(int health)
    {
        bool ret = this.IsServerControlled;

        if (ret)
        {
            this.Health = health;
        }

        return ret;
    }
    /// <summary>
    /// Установить количество маны
    /// </summary>
    /// <param name="mana">Количество маны</param>
    public bool TrySetMana(int mana)
    {
        bool ret = this.IsServerControlled;

        if (ret)
        {
            this.Mana = mana;
        }

        return ret;
    }
    /// <summary>
    /// Установить уровень
    /// </summary>
    /// <param name="level">уровень</param>
    public virtual bool TrySetLevel(int level)
    { 
        // The base never sets a level and reports failure. Subclasses may override this.
        return false;
    }

    public virtual bool TryPlayAttack(AttackTypeEnum type)
    {
        return false;
    }

    public int PersonId
    {
        get
        {
            // On the first read with no value set, the Unity instance ID is cached and returned.
            // An assigned id replaces it.
            return personId ?? (personId = GetInstanceID()).Value;
        }
        set
        {
            this.personId = value;
        }
    }

    public virtual ControlTypeEnum ControlType
    {
        // The getter is protected and the setter public, so outside code can assign the mode but
        // reads it only through IsClientControlled and IsServerControlled.
        protected get
        {
            return controlType;
        }
        set
        {
            controlType = value;
        }
    }

    public bool IsClientControlled
    {
        get
        {
            return ControlType.Equals(ControlTypeEnum.Client);
        }
    }

    public bool IsServerControlled
    {
        get
        {
            return ControlType.Equals(ControlTypeEnum.Server);
        }
    }

    public virtual EffectsContainer EffectsContainer
    {
        get
        {
            // The container is built on first access from whatever BaseParameters holds at that
            // moment. Assigning BaseParameters later does not rebuild it.
            return effectsContainer ?? (effectsContainer = new EffectsContainer(this, BaseParameters));
        }
    }

    /// <summary>
    /// In a match with a TroublesManager the parameters are read through a TroublesContainer that
    /// holds the group's active troubles, kept current as they start and end; elsewhere as they are.
    /// A trouble without an activity timer acts from its first use on.
    /// </summary>
    protected IParametersContainer WithTroubles(string group, IParametersContainer parameters)
    {
        // Without a TroublesManager instance the parameters come back unchanged and nothing is
        // subscribed.
        if (!SingletonMonoBehaviour<TroublesManager>.DoesInstanceExist())
        {
            return parameters;
        }
        TroublesContainer troubles = new TroublesContainer(parameters);
        foreach (TroubleBase trouble in SingletonMonoBehaviour<TroublesManager>.Instance.GetTroublesByGroup(group))
        {
            // At the start only troubles with UseCount above zero that are already active are
            // added. The handler below adds any trouble on activation without checking UseCount.
            if (trouble.UseCount > 0 && trouble.IsActive)
            {
                troubles.Add(trouble);
            }
        }
        Action<TroubleBase> troublesActivityChanged = (trouble) =>
        {
            // Events for other groups are ignored. For this group, the log shows each stat before
            // and after the troubles apply.
            if (trouble.Group.Equals(group))
            {
                if (trouble.IsActive)
                {
                    troubles.Add(trouble);
                }
                else
                {
                    troubles.Remove(trouble);
                }
                UnityDebugging.Debugging.DebugLog(Parent.name, name, "trouble", trouble.Id, trouble.IsActive ? "active:" : "ended:", "max health", parameters.MaxHealth, "->", troubles.MaxHealth, "damage", parameters.Damage, "->", troubles.Damage, "attack speed", parameters.AttackSpeed, "->", troubles.AttackSpeed, "move speed", parameters.MoveSpeed, "->", troubles.MoveSpeed, "physics resist", parameters.PhysicsResist, "->", troubles.PhysicsResist, "strength", parameters.Strength, "->", troubles.Strength);
            }
        };
        // This subscribes to a static event. The handler is removed when this person raises
        // OnObjectDestroyed, and each call to this method adds one more pair.
        TroublesManager.OnTroublesActivityChanged += troublesActivityChanged;
        OnObjectDestroyed += (person) => TroublesManager.OnTroublesActivityChanged -= troublesActivityChanged;
        return troubles;
    }

    public EffectBase[] Effects
    {
        get
        {
            return EffectsContainer.Effects;
        }
    }

    public void AddEffect(EffectBase effect)
    {
        EffectsContainer.Add(effect);
        // Hooking the effect's removal means expiry also raises OnEffectsChanged, which reaches
        // UpdateParameters through the Start subscription.
        effect.RemoveEffectEvent += EffectsChanged;
        // Null is passed because EffectsChanged ignores its argument.
        this.EffectsChanged(null);
    }


    public void RemoveAllEffects()
    {
        this.EffectsContainer.RemoveAll();
        EffectsChanged(null);
    }

    private void EffectsChanged(EffectBase effect)
    {
        if (this.OnEffectsChanged != null)
        {
            this.OnEffectsChanged(this);
        }
    }

    #region level
    public virtual void AddHealth(int amount)
    {
        // Negative amounts are clamped to zero, so AddHealth(-5) adds nothing and never lowers
        // health.
        this.Health += Mathf.Max(0, amount);
    }

    public virtual void AddMana(int amount)
    {
        // The base Mana setter does nothing, so AddMana and DebitMana have no effect unless a
        // subclass overrides Mana.
        this.Mana += Mathf.Max(0, amount);
    }

    public virtual void DebitMana(int amount)
    {
        amount = Mathf.Max(0, amount);
        this.Mana -= amount;
    }

    public virtual void AddExperience(int amount)
    {
    }

    #endregion

    #region parameters

    public IParametersContainer Parameters
    {
        get
        {
            return this.EffectsContainer;
        }
    }

    protected virtual CharacterClass BaseParameters
    {
        get
        {
            return baseParameters;
        }
        set
        {
            if (baseParameters != null)
            {
                // The setter destroys the previous instance's GameObject, then instantiates a copy
                // of the value under this transform with its local transform reset. Null just
                // clears it.
                Destroy(baseParameters.gameObject);
                baseParameters = null;
            }
            if (value != null)
            {
                baseParameters = Instantiate(value) as CharacterClass;
                baseParameters.Parent = CachedTransform;
                baseParameters.CachedTransform.ResetLocal();
            }
        }
    }

    public virtual CharacterClassEnum ClassType
    {
        get
        {
            return BaseParameters.ClassType;
        }
    }

    public virtual float Strength
    {
        get
        {
            return Parameters.Strength;
        }
    }

    public virtual float Agility
    {
        get
        {
            return Parameters.Agility;
        }
    }

    public virtual float Intelligence
    {
        get
        {
            return Parameters.Intelligence;
        }
    }

    public virtual int Health
    {
        get
        {
            // Stored health is capped on read, so stored 120 with MaxHealth 100 reads as 100.
            return Mathf.Min(Parameters.Health, Parameters.MaxHealth);
        }
        protected set
        {
            // The value is clamped to 0..MaxHealth, and OnHealthChanged is raised on every set,
            // even when nothing changed.
            Parameters.Health = Mathf.Clamp(value, 0, Parameters.MaxHealth);
            this.HealthChanged();
        }
    }

    protected void HealthChanged()
    {
        if (this.OnHealthChanged != null)
        {
            this.OnHealthChanged(this, Health, MaxHealth);
        }
    }

    public virtual int MaxHealth
    {
        get
        {
            return Parameters.MaxHealth;
        }
    }

    public virtual int Mana
    {
        get
        {
            // The base has no mana: it always reads 0 and ignores writes, so ManaChanged reports 0
            // of 0 unless overridden.
            return 0;
        }
        protected set
        {

        }
    }

    protected void ManaChanged()
    {
        if (this.OnManaChanged != null)
        {
            this.OnManaChanged(this, Mana, MaxMana);
        }
    }

    public virtual int MaxMana
    {
        get
        {
            return 0;
        }
    }

    public virtual float HealthRegenerationPerSecondPercent
    {
        get
        {
            return 0;
        }
    }

    public virtual float ManaRegenerationPerSecondPercent
    {
        get
        {
            return 0;
        }
    }

    public virtual float Damage
    {
        get
        {
            return Parameters.Damage;
        }
    }

    public virtual DamageTypeEnum DamageType
    {
        get
        {
            return Parameters.DamageType;
        }
    }

    public virtual float PhysicsResist
    {
        get
        {
            return Parameters.PhysicsResist;
        }
    }

    public virtual float MagicResist
    {
        get
        {
            return Parameters.MagicResist;
        }
    }

    public virtual int AttackRange
    {
        get
        {
            return Parameters.AttackRange;
        }
    }

    public virtual float VisualRange
    {
        get
        {
            return Parameters.VisualRange;
        }
    }

    public virtual float AttackSpeed
    {
        get
        {
            return Parameters.AttackSpeed;
        }
    }

    public virtual float AnimatorAttackSpeed
    {
        get
        {
            // Attack speed is scaled by the base animation length, so 1.5 × 0.8 gives a playback
            // value of 1.2.
            return Parameters.AttackSpeed * durationAttackAnimation;
        }
    }

    public virtual float MoveSpeed
    {
        get
        {
            return Parameters.MoveSpeed;
        }
    }

    public virtual float AnimatorMoveSpeed
    {
        get
        {
            // Move speed is divided by the reference speed, so 6 / 4 gives 1.5. A reference of 0
            // gives Infinity, or NaN when speed is also 0.
            return Parameters.MoveSpeed / etalonMoveSpeed;
        }
    }

    public virtual float DodgeChance
    {
        get
        {
            return Parameters.DodgeChance;
        }
    }

    public virtual float CriticalChance
    {
        get
        {
            return Parameters.CriticalChance;
        }
    }

    public virtual float CriticalDamageChance
    {
        get
        {
            return Parameters.CriticalDamageChance;
        }
    }

    public virtual bool IsImmortal
    {
        get
        {
            return Parameters.IsImmortal;
        }
    }

    public virtual bool IsStun
    {
        get
        {
            return Parameters.IsStun;
        }
    }

    public virtual bool IsInvisible
    {
        get
        {
            return Parameters.IsInvisible;
        }
    }

    public virtual bool IsDeath
    {
        get
        {
            return this.isDeath;
        }
    }

    protected virtual void UpdateParameters(GamePerson owner)
    {
    }

    #endregion

    protected virtual void Start()
    {
        // The handler is removed before it is added, so this path leaves at most one
        // UpdateParameters subscription.
        this.OnEffectsChanged -= this.UpdateParameters;
        this.OnEffectsChanged += this.UpdateParameters;
    }

    protected virtual void Update()
    {
        // The effects advance every frame, including while isPaused is set, since this override
        // does not check it.
        EffectsContainer.OnUpdate();
    }
    protected virtual void OnDestroy()
    {
        // The listeners are cleared before RemoveAllEffects, so its EffectsChanged call reaches
        // nobody. OnObjectDestroyed is kept so trouble handlers can unsubscribe.
        this.OnSpawn = null;
        this.OnDeath = null;
        this.OnHealthChanged = null;
        this.OnManaChanged = null;
        this.OnEffectsChanged = null;
        this.RemoveAllEffects();
        if (this.OnObjectDestroyed != null)
        {
            this.OnObjectDestroyed(this);
        }
    }

    public virtual void Pause()
    {
        this.isPaused = true;
    }

    public virtual void Resume()
    {
        this.isPaused = false;
    }

    protected static float FloatingDamageCoef
    {
        get
        {
            // This is a fresh random factor on every read, drawn with the float overload of
            // Random.Range between the x and y bounds.
            return UnityEngine.Random.Range(floatingDamageCoef.x, floatingDamageCoef.y);
        }
    }

    public Transform ShotPivot
    {
        get
        {
            return shotPivot;
        }
    }

    public bool IsValidLastTarget
    {
        get
        {
            // A target that is null, or a destroyed Unity object that compares equal to null, or a
            // dead one is not valid.
            return lastTarget != null && !lastTarget.IsDeath;
        }
    }
    public GamePerson LastTarget
    {
        get
        {
            return this.lastTarget;
        }
        protected set
        {
            // OnLastTargetChanged is raised only when the reference actually changes.
            if (this.lastTarget != value)
            {
                this.lastTarget = value;

                if (this.OnLastTargetChanged != null)
                {
                    this.OnLastTargetChanged(this, this.lastTarget);
                }
            }
        }
    }

    protected bool IsMissing
    {
        get
        {
            // Each read consumes one entry. When the cursor is back at 0, all 100 entries are
            // regenerated from the current DodgeChance. A dodge change therefore takes effect only
            // from the next refill.
            if (this.damageCounter == 0)
            {
                this.missDamages = Helper.GetSequenceOfEvents(this.DodgeChance, this.missDamages.Length);
            }

            bool result = this.missDamages[this.damageCounter];

            this.damageCounter++;
            if (this.damageCounter >= this.missDamages.Length)
            {
                this.damageCounter = 0;
            }

            return result;
        }
    }
    #endregion

    #region IGamePersonParameters

    /// <summary>
    /// Нанести урон объекту текущего класса
    /// </summary>
    /// <param name="damageInfo">Сведения об уроне: эффективность, физический или магический тип, эффекты</param>
    /// <returns>Фактическое кол-во урона</returns>
    public virtual float TakeDamage(DamageInfo damageInfo)
    {
        // Only the client-controlled side resolves damage. Elsewhere the call returns 0 and
        // neither callback on damageInfo runs.
        if (this.IsClientControlled)
        {
            float damageAmount = damageInfo.Amount;
            bool isMissing = false;

            // A "forced" property skips the dodge roll and consumes no sequence entry.
            if (!damageInfo.Properties.ContainsKey("forced"))
                isMissing = IsMissing;

            // Damage fails if the target is immortal, the amount is zero, or a dodge was rolled
            // while not stunned, so a stunned person cannot dodge. The miss text appears unless
            // the target is immortal.
            if (IsImmortal || damageAmount == 0 || (!IsStun && isMissing))
            {
                if (!IsImmortal)
                    ShowInfo(LocalizationExtentions.Localized("GS_AttackInfo_miss"), damageInfo.Properties);

                damageInfo.Failed();
                damageAmount = 0;
            }
            else
            {
                switch (damageInfo.Type)
                {
                    case DamageTypeEnum.Magic:
                        // Resist is subtracted flat and floored at zero, so 30 physical against
                        // resist 8 leaves 22. Other damage types skip resist.
                        damageAmount = Mathf.Max(0, damageAmount - this.MagicResist);
                        break;
                    case DamageTypeEnum.Physics:
                        damageAmount = Mathf.Max(0, damageAmount - this.PhysicsResist);
                        break;
                }

                // Mathf.RoundToInt rounds halves to even, so 22.5 becomes 22.
                damageAmount = Mathf.RoundToInt(damageAmount);

                this.ShowInfo(damageAmount.ToString(), damageInfo.Properties);
                // The full reduced amount is shown and reported even when it exceeds the remaining
                // health. The setter floors health at 0.
                Health -= (int)damageAmount;

                if (Health > 0)
                {
                    // The hit's effects apply only if the target survives. Otherwise Death runs
                    // and they are dropped.
                    foreach (var effect in damageInfo.Effects)
                    {
                        this.AddEffect(effect);
                    }
                }
                else
                {
                    Death();
                }

                damageInfo.Successful(damageAmount);
            }

            return damageAmount;
        }

        return 0;
    }

    protected bool IsCritical
    {
        get
        {
            // This works like IsMissing, but for CriticalChance, with its own cursor and 100-entry
            // table.
            if (attackCounter == 0)
            {
                criticalAttacks = Helper.GetSequenceOfEvents(CriticalChance, criticalAttacks.Length);
            }

            bool result = criticalAttacks[attackCounter];

            attackCounter++;

            if (attackCounter >= criticalAttacks.Length)
            {
                attackCounter = 0;
            }

            return result;
        }
    }

    protected virtual Damage InflictDamage(GamePerson target)
    {
        var isCritical = IsCritical;
        // CriticalDamageChance is used as a multiplier, so 40 damage with a factor of 2 gives 80.
        // The floating coefficient then makes it 76 to 84.
        var amount = this.Damage * (isCritical ? CriticalDamageChance : 1);

        var damage = new Damage(this, target, this.DamageType, amount, this.SuccessfulAttack, this.UnsuccessfulAttack, new List<EffectBase>(), new Hashtable());

        // This "Critical" flag is what ShowInfo uses to color the number red.
        if (isCritical)
            damage.Properties.Add("Critical", isCritical);

        damage.Amount *= FloatingDamageCoef;

        return damage;
    }

    protected virtual void ShowInfo(string text, Hashtable properties)
    {
        // The checks run in order: CustomColor gives white, then Critical gives red, then Poison
        // gives green. A critical poison hit therefore shows red.
        if (properties.ContainsKey("CustomColor"))
        {
            GamePersonInfoPanelControl.Instance.ShowInfo(this, text, Color.white);
        }
        else if (properties.ContainsKey("Critical"))
        {
            GamePersonInfoPanelControl.Instance.ShowInfo(this, text, Color.red);
        }
        else if (properties.ContainsKey("DamageClass") && properties["DamageClass"].Equals("Poison"))
        {
            GamePersonInfoPanelControl.Instance.ShowInfo(this, text, Color.green);
        }
        else
        {
            GamePersonInfoPanelControl.Instance.ShowInfo(this, text, Color.white);
        }
    }

    public virtual bool SetAttackTarget(GamePerson target)
    {
        if (this.OnAttackTargetChanged != null)
        {
            this.OnAttackTargetChanged(this, target);
        }

        return true;
    }

    public virtual GamePerson GetAttackTarget(List<GamePerson> targets)
    {
        // This picks the first candidate, or null for a null or empty list.
        return targets != null && targets.Count > 0 ? targets[0] : null;
    }

    #region Callbacks

    protected virtual void SuccessfulAttack(DamageInfo damageInfo, float actualDamageAmount)
    {
    }

    protected virtual void UnsuccessfulAttack(DamageInfo damageInfo, float actualDamageAmount)
    {
    }

    protected virtual void Spawn()
    {
        // Spawn restores health and mana to max, which raises OnHealthChanged, and clears the
        // pause and death flags before OnSpawn.
        this.Health = this.MaxHealth;
        this.Mana = this.MaxMana;
        this.isPaused = false;
        this.isDeath = false;

        if (this.OnSpawn != null)
        {
            this.OnSpawn(this);
        }
    }

    public virtual void DestroySelf()
    {
        // The coroutine is started by name, so the string must match the method name below.
        StartCoroutine("WaitAndDestroyObject");
    }

    protected virtual IEnumerator WaitAndDestroyObject()
    {
        // The shadow and particles hide at once. After 3 seconds each mesh fades over 1 second,
        // and the parent object is destroyed when the first mesh's fade finishes. With no meshes,
        // this coroutine never destroys the parent.
        shadow.enabled = false;
        foreach (GameObject particle in particles)
        {
            particle.SetActive(false);
        }
        yield return new WaitForSeconds(3f);
        for (int i = 0; i < meshes.Length; ++i)
        {
            if (i == 0)
            {
                TweenAlpha.Begin(meshes[i], 1f, 0f).AddOnFinished(delegate()
                {
                    Destroy(Parent.gameObject);
                });
            }
            else
            {
                TweenAlpha.Begin(meshes[i], 1f, 0f);
            }
        }
    }

    public virtual void DestroySelfForce()
    {
        Destroy(Parent.gameObject);
    }

    public virtual void KillSelf()
    {
        this.Death();
    }

    public virtual void KilledEnemy()
    {
    }

    #endregion

    /// <summary>
    /// Смерть.
    /// </summary>
    protected virtual void Death()
    {
        // The flag makes OnDeath fire once per life. Only Spawn clears it again.
        if (!this.isDeath)
        {
            this.isDeath = true;

            if (this.OnDeath != null)
            {
                this.OnDeath(this);
            }
        }
    }

    #endregion

    #region IMoveable

    public virtual bool CanMove
    {
        get
        {
            return false;
        }
    }

    public virtual GamePerson AimOfPersecution
    {
        get
        {
            // The base never has a chase target and ignores assignments, so
            // IsValidAimOfPersecution stays false unless overridden.
            return null;
        }
        protected set
        {
        }
    }

    public bool IsValidAimOfPersecution
    {
        get
        {
            return AimOfPersecution != null && !AimOfPersecution.IsDeath;
        }
    }

    public virtual bool SetAimOfPersecution(GamePerson target)
    {
        if (this.OnAimOfPersecutionChanged != null)
        {
            this.OnAimOfPersecutionChanged(this, target);
        }

        return true;
    }

    public virtual Vector3 MoveTo(Vector3 position, float moveSpeed)
    {
        if (this.OnMoveToChanged != null)
        {
            this.OnMoveToChanged(this, position, moveSpeed);
        }

        // The base only raises OnMoveToChanged and returns the requested position unchanged.
        return position;
    }

    public virtual GamePerson GetMovementTarget(List<GamePerson> targets)
    {
        return targets != null && targets.Count > 0 ? targets[0] : null;
    }

    public virtual void StopMovement()
    {

    }

    #endregion
}
