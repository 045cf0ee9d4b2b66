/*
 * Implements an abstract, server-controlled allied hero on top of GamePerson. Init, or Respawn at
 * the current position, starts the parent movement agent and sets its speed. It also hooks the
 * animator's hit event to ShotActivate and then spawns, which registers an info bar and refreshes
 * parameters. Combat runs through LastTarget: SetAttackTarget stores it, Update turns toward it
 * each frame, TryPlayAttack stops movement and plays the attack, and each animation hit fires a
 * pooled shot at it. Abilities are built from AbilitiesManager data into a lazily created
 * container, most computed stats return fixed values, and Death clears parameters and target and
 * disables the collider.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
//---
[RequireComponent(typeof(GamePersonAnimation))]
public abstract class Ally : GamePerson
{
    #region constants

    /// <summary>
    /// Used twice: as the minimum squared distance before RotationTo turns the hero, and as extra
    /// seconds added after a particle effect's duration before ActivateEffectCoroutine stops it.
    /// </summary>
    private const float ROTATE_FACTOR = 0.1f;

    public const int MAX_AMOUNT_THINGS = 4;
    public const int MAX_HERO_LEVEL = 65;

    #endregion

    #region Variables

    protected AllyAnimation animator;
    protected AllyMovementAgent agent;

    /// <summary>
    /// Static, so every Ally shares both coefficients; destroying any single ally resets both to 1
    /// for all of them.
    /// </summary>
    public static float coolDownCoef = 1f;
    public static float manaCostCoef = 1f;

    private GamePerson lastAggressor;
    private List<IDisplayedEffect> displayedEffects = new List<IDisplayedEffect>();

    private AbilitiesContainer abilitiesContainer;

    private int gettedExperience;
    private int level;
    private int maxMana;
    private int maxHealth;
    private float lastMoveSpeed;

    #endregion

    #region Function
    public event System.Action<Ally, int> OnLevelChanged;
    public event System.Action<Ally, int, int> OnExperienceChanged;
    public event System.Action<Ally> OnKill;
    public event System.Action<Ally> OnRespawn;
    public event System.Action<List<AbilityBase>> OnUpgradeAbilities;
    public event System.Action<Ally> OnUpdateDisplayedEffects;

    public abstract HeroType Type { get; }

    public override PersonType PersonType { get { return PersonType.Ally; } }
    /// <summary>
    /// Always reports Server control; the setter discards any assigned value.
    /// </summary>
    public override ControlTypeEnum ControlType
    {
        protected get { return ControlTypeEnum.Server; }
        set { }
    }

    public void SetLevel (int level)
    {
        Level = level;
    }

    public override bool TryPlayAttack(AttackTypeEnum type)
    {
        // Without a valid target nothing is stopped or played; otherwise movement halts first and
        // the result is whatever the animator reports for that attack type.
        if (!IsValidLastTarget)
            return false;
        StopMovement();
        return Animator.Attack(type);
    }

    #endregion

    #region Get Set

    public override EffectsContainer EffectsContainer
    {
        get
        {
            if (effectsContainer == null)
                effectsContainer = new EffectsContainer(this, AbilitiesContainer); // Пока что эффекты сервера и клиента будут делать одно дело
            return effectsContainer;
        }
    }


    /// <summary>
    /// Builds a fresh array on every read by casting each stored ability; a stored ability that is
    /// not an AllyAbilityBase makes the cast throw.
    /// </summary>
    public AllyAbilityBase[] Abilities
    {
        get {
            var allAbilitys = AbilitiesContainer.GetAllAbilities();
            var Abilitys = new AllyAbilityBase[allAbilitys.Length];
            for (int i=0; i<allAbilitys.Length; i++)
                Abilitys[i] = (AllyAbilityBase)allAbilitys[i];
            return Abilitys;
        }
    }
    public void PlayAbility(AttackTypeEnum type)
    {
        var allAbilitys = AbilitiesContainer.GetAllAbilities();
        // Runs only the first ability whose Type matches; if none matches, nothing happens.
        foreach (var ability in allAbilitys)
        {
            var ally = (AllyAbilityBase)ability;
            if (ally.Type == type)
            {
                ally.Run();
                break;
            }
        }
    }

    protected AbilitiesContainer AbilitiesContainer
    {
        get
        {
            // Created on first access from whatever BaseParameters holds at that moment, and the
            // same container is kept afterwards even when BaseParameters is replaced.
            if (abilitiesContainer == null)
                abilitiesContainer = new AbilitiesContainer(BaseParameters);
            return abilitiesContainer;
        }
    }

    public void InitAbilities(string abilitiesKey, string[] abilitiesData)
    {
        var abilities = SingletonMonoBehaviour<AbilitiesManager>.Instance.GetAllyAbilities(abilitiesKey);
        foreach(var ability in abilities)
        {
            for (int i = 0; i < abilitiesData.Length; i++)
            {
                // Matches by substring, so the first data entry containing the Id anywhere is
                // used; for Id "A1" and entry "A1=3", Init receives "3". An ability with no
                // matching entry is neither initialised nor added to the container.
                if (abilitiesData[i].Contains(ability.Id))
                {
                    ability.Init(this, abilitiesData[i].Replace(ability.Id + "=", string.Empty));
                    AbilitiesContainer.Add(ability);
                    break;
                }
            }
        }
    }

    // Binding for base parameters
    public int Level
    {
        get { return BaseParameters.Level; }
        protected set
        {
            // Writes through to BaseParameters, so parameters must already be assigned, then
            // notifies OnLevelChanged listeners with the new level.
            BaseParameters.Level = value;
            if (OnLevelChanged != null)
                OnLevelChanged(this, value);
        }
    }

    public override int Health
    { 
        get { return base.Health; }
        protected set
		{ 
            // Clamped to the range zero to MaxHealth before HealthChanged runs: with MaxHealth
            // 100, setting 130 stores 100 and setting -5 stores 0.
            Parameters.Health = Mathf.Clamp(value, 0, MaxHealth);
			HealthChanged();
		}
    }

    // Mana
    public override int Mana
    {
        // Reads are capped at MaxMana, so stored mana above a lowered maximum reports as the
        // maximum until the next write clamps it.
        get { return Mathf.Min(Parameters.Mana, Parameters.MaxMana); }
        protected set
        {
            Parameters.Mana = Mathf.Clamp(value, 0, Parameters.MaxMana);
			ManaChanged();
        }
    }

    #region computing characteristics

    /// <summary>
    /// Every characteristic in this region returns a fixed zero, false or None, except MoveSpeed
    /// and AnimatorMoveSpeed, which follow the speed given to Init; with zero regeneration
    /// percents, a Regeneration component owned by an ally accrues nothing.
    /// </summary>
    public override float HealthRegenerationPerSecondPercent
    {
        get { return 0f; }
    }
    public override float ManaRegenerationPerSecondPercent
    {
        get { return 0f; }
    }
    public override float Damage
    {
        get { return 0; }
    }
    public override DamageTypeEnum DamageType
    {
        get { return DamageTypeEnum.None;}
    }
    public override float PhysicsResist
    {
        get { return 0f; }
    }
    public override float MagicResist
    {
        get { return 0f; }
    }
    public override float MoveSpeed
    {
        get { return lastMoveSpeed; }
    }
    public override float AnimatorMoveSpeed
    {
        // Scales the animation by speed relative to etalonMoveSpeed: if that is 4 and the ally
        // moves at 6, the animator gets 1.5.
        get { return lastMoveSpeed / etalonMoveSpeed; }
    }
    public override float DodgeChance
    {
        get { return 0f; }
    }
    public override float CriticalChance
    {
        get { return 0f; }
    }
    public override float CriticalDamageChance
    {
        get { return 0f; }
    }
    public override bool IsImmortal
    {
        get { return false; }
    }
    public override bool IsStun
    {
        get { return false; }
    }
    public override bool IsInvisible
    {
        get { return false; }
    }

    #endregion

    /// <summary>
    /// Multiplied by Time.deltaTime as the Slerp fraction in RotationTo; subclasses can raise it to
    /// turn faster.
    /// </summary>
    protected virtual float RotationSpeed
    {
        get { return 2f; }
    }

    #endregion

    #region MonoBehaviour functions

    protected override void Start ()
    {
        base.Start();

        // Removing before adding keeps UpdateParameters subscribed at most once from here on, so
        // each effect change recomputes parameters.
        OnEffectsChanged -= UpdateParameters;
        OnEffectsChanged += UpdateParameters;
    }

    protected override void Update()
    {
        base.Update();

        if (IsValidLastTarget)
            RotationTo(LastTarget.Position - Position);
    }

    protected override void OnDestroy()
    {
        StopAllCoroutines();

        // Drops the subscribers of these four events so they are no longer called or referenced
        // after destruction.
        OnLevelChanged = null;
        OnExperienceChanged = null;
        OnKill = null;
        OnUpgradeAbilities = null;

        coolDownCoef = 1f;
        manaCostCoef = 1f;

        base.OnDestroy();
    }

    #endregion

    #region Interface

    public override void Pause()
    {
        base.Pause();

        Animator.Pause();
        // The agent is paused only while the object is active; an inactive ally's agent is left
        // untouched.
        if (gameObject.activeSelf)
            Agent.Pause();
    }

    public override void Resume()
    {
        base.Resume();

        Animator.Resume();
        if (gameObject.activeSelf)
            Agent.Resume();
    }

    /// <summary>
    /// False while paused or stunned; in this class IsStun is always false, so only pausing blocks
    /// attacks unless a subclass overrides IsStun.
    /// </summary>
    protected bool CanAttack
    { get { return !isPaused && !IsStun; }

    }

    #region bussines logics

    // Получение урона
    public override float TakeDamage(DamageInfo damageInfo)
    {        
        return 0f;
    }

    #endregion // bussines logics

    #endregion // Interface

    #region In World functions

    // Поворот в сторону цели
    private void RotationTo(Vector3 direction)
    {
        // A squared length above 0.1 means the target is more than about 0.32 units away; closer
        // targets are ignored so LookRotation never gets a near-zero vector. Zeroing y keeps the
        // turn horizontal, and at 60 fps with RotationSpeed 2 each frame covers about 3% of the
        // remaining angle.
        if (direction.sqrMagnitude > ROTATE_FACTOR)
        {
            direction.y = 0;
            Rotation = Quaternion.Slerp(Rotation, Quaternion.LookRotation(direction), Time.deltaTime * RotationSpeed);
        }
    }

    public override bool SetAttackTarget(GamePerson target)
    {
        // A null or dead target is rejected, and the previous LastTarget is kept.
        if (target == null || target.IsDeath)
            return false; 
        LastTarget = target;
        return true;
    }

    protected virtual void ShotActivate()
    {
        // Called on each animation hit; does nothing without a valid target or a shot template,
        // otherwise takes a shot from the object pool, places it at shotPivot and launches it at
        // LastTarget.
        if (IsValidLastTarget && shotTemplate != null)
        {
            ShotObject shotObject = ObjectPoolController.Instantiate(shotTemplate.gameObject).GetComponent<ShotObject>();
            shotObject.Position = shotPivot.position;
            shotObject.Init(LastTarget);
            shotObject.StartFlight();
        }
    }

    public virtual void Init(CharacterClass parameters, int level, int experience, float visualRange, float moveSpeed, Vector3 spawnPosition)
    {
        // Level is written into the parameters before they become BaseParameters, so Level reads
        // it at once without raising OnLevelChanged.
        parameters.Level = level;
        BaseParameters = parameters;        

        Agent.Init(spawnPosition);
        Agent.TurnOn();
        //---
        Agent.Speed = lastMoveSpeed = moveSpeed;
        //---
        Animator.Reset();
        // Removing before adding keeps a single ShotActivate handler across repeated Init and
        // Respawn calls.
        Animator.OnAttackHitRunned -= ShotActivate;
        Animator.OnAttackHitRunned += ShotActivate;
        //---
        collider.enabled = true;
        Spawn();
    }

    protected override void Spawn()
    {
        base.Spawn();
        // Each spawn, including respawns, asks the info panel to attach a bar to this ally, then
        // calls UpdateParameters.
        SingletonMonoBehaviour<GamePersonInfoPanelControl>.Instance.AssignInfoBar(this);
        Animator.Reset();        
        UpdateParameters(this);
    }

    public void Respawn()
    {
        // Cancels running coroutines, such as pending effect stops, before restarting the agent at
        // the ally's current position.
        StopAllCoroutines();

        Agent.Init(Position);
        Agent.TurnOn();
        //---
        Animator.Reset();
        Animator.OnAttackHitRunned -= ShotActivate;
        Animator.OnAttackHitRunned += ShotActivate;
        //---
        collider.enabled = true;
        StopMovement();
        Spawn();
        // OnRespawn fires only after Spawn has re-registered the info bar and refreshed
        // parameters.
        if (OnRespawn != null)
            OnRespawn(this);
    }

    public override void DestroySelfForce()
    {
        // Releases the agent rather than turning it off as Death does, then clears parameters and
        // target before the base teardown.
        Agent.Release();
        BaseParameters = null;
        LastTarget = null;
        base.DestroySelfForce();
    }

    #region death

    protected override void Death()
    {
        // Movement and agent stop and parameters and target are cleared before base.Death runs;
        // the collider is disabled afterwards, so the dead ally is no longer hit by colliders or
        // raycasts while the death animation plays.
        StopMovement();
        Agent.TurnOff();
        BaseParameters = null;
        LastTarget = null;

        base.Death();
        //---
        Animator.Death();

        base.collider.enabled = false;
        DestroySelf();
    }

    protected override IEnumerator WaitAndDestroyObject()
    {
        // Destroys Parent's game object, with everything under it, five seconds after the
        // coroutine starts.
        yield return new WaitForSeconds(5f);
        Destroy(Parent.gameObject);
    }

    #endregion // death
    #endregion // In World functions

    #region common functions    

    public override void KilledEnemy()
    {
        if (OnKill != null)
        {
            OnKill(this);
        }
    }

    #endregion // common functions

    public virtual AllyAnimation Animator
    {
        // Looked up on this object and cached once found; virtual so subclasses can supply another
        // animation component.
        get { return animator ?? (animator = GetComponent<AllyAnimation>()); }
    }

    public AllyMovementAgent Agent
    {
        // Searched from this object upward through its parents and cached once found.
        get { return agent ?? (agent = GetComponentInParent<AllyMovementAgent>()); }
    }

    public override bool CanMove
    {
        // Movement is allowed only in the Idle or Walk animation states; BearHeroAlly widens this.
        get { return Animator.CurrentState.Equals(State.Idle) || Animator.CurrentState.Equals(State.Walk); }
    }

    public override bool SetAimOfPersecution(GamePerson target)
    {
        return false;
    }

    public bool BlinkTo(Vector3 position)
    {
        return Agent.BlinkTo(position);
    }

    public override Vector3 MoveTo(Vector3 position, float moveSpeed)
    {
        // Ignores both arguments and just reports the agent's current destination.
        return Agent.Destination;
    }

    public override GamePerson GetMovementTarget(List<GamePerson> targets)
    {
        return null;
    }    

    public override void StopMovement()
    {
        if (isPaused || Agent.CurrentMoveState.Equals(BaseMovementAgent.State.Stopped))
            return;
        Agent.Stop();
    }

    #region Util
    protected virtual void ActivateEffect(ParticleSystem effect)
    {
        // Started by method name, so StopAllCoroutines in Respawn or OnDestroy cancels it.
        StartCoroutine("ActivateEffectCoroutine", effect);
    }

    protected virtual IEnumerator ActivateEffectCoroutine(ParticleSystem effect)
    {
        effect.Play();
        // Waits the system's duration plus 0.1 s; with a 2 s duration the effect stops after 2.1
        // s.
        yield return new WaitForSeconds(effect.duration + ROTATE_FACTOR);
        effect.Stop();
    }

    #endregion
}
