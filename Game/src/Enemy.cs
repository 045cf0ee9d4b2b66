/*
 * Abstract base for enemy characters: it layers an AI brain (Mind), a movement agent, animation, a
 * cast container and attack timing on top of GamePerson. Init wires casts, parameters, agent,
 * sensors and animation callbacks, then calls Spawn. While client controlled, the Mind runs
 * locally and the agent pathfinds; while server controlled, the agent takes manual moves.
 * AttackProcessing starts an attack animation and locks further attacks for 1/AttackSpeed seconds,
 * and the animation callbacks AttackHit and ShotActivate then deliver the damage. Death pays gold
 * to a hero killer, splits experience among all damagers by their share of damage, then tears down
 * AI, movement and selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(GamePersonAnimation))]
public abstract class Enemy : GamePerson
{
    #region Properties

    public override PersonType PersonType { get { return PersonType.Enemy; } }
    public abstract string Type { get; }

    #endregion


    /// <summary>
    /// Raised with true by TurnOnSelection and false by TurnOffSelection, before the selector
    /// object is toggled.
    /// </summary>
    public event Action<bool> OnSelectionChanged;
    
    /// <summary>
    /// Raised by AttackAnimationStarted with this enemy and the attack type, after a locally driven
    /// attack animation starts.
    /// </summary>
    public event Action<Enemy, AttackTypeEnum> OnStartAttackAnimation;

    #region Components

    /// <summary>
    /// Shown or hidden by the selection methods; both dereference it, so it must be assigned.
    /// </summary>
    [SerializeField]
    private Transform selector;

    protected EnemyAnimation animator;
    protected EnemyMovementAgent agent;
    private Mind mind;

    #endregion

    protected Mind Mind
    {
        // Looked up on the same GameObject on first access and cached.
        get { return this.mind ?? (this.mind = GetComponent<Mind>()); }
    }

    public override EffectsContainer EffectsContainer
    {
        // Created on first access from BaseParameters passed through WithTroubles with "wave",
        // then cached, so later changes to BaseParameters do not rebuild it.
        get { return this.effectsContainer ?? (this.effectsContainer = new EffectsContainer(this, WithTroubles("wave", BaseParameters))); }
    }

    public override ControlTypeEnum ControlType
    {
        protected get { return base.ControlType; }
        set
        {
            base.ControlType = value;
            // Stores the client-control flag in the Mind's memory under "fullControl" and runs the
            // Mind only when client controlled, so AI decisions are made locally only in that
            // mode.
            Mind.Memory.SetItem("fullControl", IsClientControlled);
            Mind.isActive = IsClientControlled;

            // Client control switches the agent to pathfinding and server control to manual moves;
            // if neither flag is set, the agent's mode is left unchanged.
            if (IsClientControlled)
                this.Agent.InitPathfindingMoveControlType();
            else if (IsServerControlled)
                this.Agent.InitManualMoveControlType();
        }
    }

    /// <summary>
    /// Used when not client controlled: it refuses while client controlled or without a valid last
    /// target, stops movement first, and returns whether the animator accepted the attack.
    /// </summary>
    public override bool TryPlayAttack(AttackTypeEnum type)
    {
        if (IsClientControlled)
            return false;
        
        if (!IsValidLastTarget)
            return false;
        
        StopMovement();
        return this.Animator.Attack(type);
    }

    public void ResetLastTarget()
    {
        LastTarget = null;
    }

    /// <summary>
    /// Total rounded damage per aggressor, accumulated in TakeDamage and read by Death to split
    /// experience; cleared by Init and DestroySelfForce.
    /// </summary>
    private Dictionary<GamePerson, float> abusers = new Dictionary<GamePerson, float>();

    #region Costs

    private EnemyCost costs;
    private string dropChestId;

    #endregion

    /// <summary>
    /// Last aggressor that hit this enemy; Death pays gold only when it is a Hero.
    /// </summary>
    private GamePerson lastAbuser;
    private Timer lockAttackTimer;

    private CastsContainer castsContainer;
    protected CastsContainer CastsContainer
    {
        get
        {
            return this.castsContainer ?? (this.castsContainer = new CastsContainer());
        }
    }

    public CastBase[] Casts
    {
        get { return this.CastsContainer.GetAllCasts(); }
    }

    public void AddCast(CastBase cast)
    {
        // The cast is bound to this enemy before it is stored.
        cast.Init(this);
        this.CastsContainer.Add(cast);
    }

    public void RemoveCast(string type)
    {
        this.CastsContainer.Remove(type);
    }

    public void RemoveAllCasts()
    {
        this.CastsContainer.Clear();
    }

    public void StopAllCasts()
    {
        this.CastsContainer.StopAll();
    }

    public bool IsFindTarget
    {
        get
        {
            return this.CastsContainer.IsFindTarget;
        }
    }

    public override bool IsImmortal
    {
        // Immortal if either the base state or the cast container reports it.
        get { return base.IsImmortal || CastsContainer.IsImmortal; }
    }

    public override bool IsInvisible
    {
        get { return base.IsInvisible || CastsContainer.IsInvisible; }
    }

    /// <summary>
    /// Pushes the current MoveSpeed to the agent and AttackRange to the "AttackArea" sensor; a
    /// missing sensor is skipped.
    /// </summary>
    protected override void UpdateParameters(GamePerson owner)
    {
        this.Agent.Speed = MoveSpeed;

        var sensor = this.Mind.GetSensor("AttackArea");
        if (sensor != null)
            sensor.Range = AttackRange;
    }

    protected override void Update()
    {
        // While paused, both the base update and facing the target are skipped.
        if (isPaused)
            return;

        base.Update();

        // Turns to face a valid last target every frame.
        if (IsValidLastTarget)
            RotationTo(LastTarget.Position - Position);
    }

    public override void Pause()
    {
        base.Pause();
        Animator.Pause();
        Agent.Pause();
        Mind.Pause();
    }

    public override void Resume()
    {
        base.Resume();
        Animator.Resume();
        Agent.Resume();
        Mind.Resume();
    }

    /// <summary>
    /// When true, AttackProcessing refuses every attack regardless of CanAttack.
    /// </summary>
    public bool ManualLockAttack
    {
        get;
        set;
    }

    /// <summary>
    /// Damage is resolved only while client controlled; otherwise it returns 0 and leaves health,
    /// aggressor records and memory untouched.
    /// </summary>
    public override float TakeDamage(DamageInfo damageInfo)
    {
        if (IsClientControlled)
        {
            // Records in memory whether the attacker stands within AttackRange;
            // CheckPositionAbuser also stores the point of attack.
            Mind.Memory.SetItem("isWasAttacked", CheckPositionAbuser(damageInfo.Aggressor.transform));

            lastAbuser = damageInfo.Aggressor;

            float damage = damageInfo.Amount;

            // A stunned enemy cannot dodge, so the miss roll below is ignored while stunned.
            var isLowDamageTaken = IsStun;

            bool miss = false;
            // Damage carrying a "forced" property skips the miss check entirely.
            if (!damageInfo.Properties.ContainsKey("forced"))
            {
                miss = IsMissing;
            }

            // The hit fails with 0 damage when the enemy is immortal, the amount is zero, or it
            // missed while not stunned; the miss text is shown in every case except immortality.
            if (IsImmortal || damage == 0 || !isLowDamageTaken && miss)
            {
                if (!IsImmortal)
                    ShowInfo("GS_AttackInfo_miss".Localized(), damageInfo.Properties);
                damageInfo.Failed();
                damage = 0;
            }
            else
            {
                switch (damageInfo.Type)
                {
                    // The matching resist is subtracted and the result clamped at 0: 25 magic
                    // damage against resist 10 gives 15, and against resist 30 gives 0. Other
                    // damage types are not reduced.
                    case DamageTypeEnum.Magic: damage = Mathf.Max(0, damage - this.MagicResist); break;
                    case DamageTypeEnum.Physics: damage = Mathf.Max(0, damage - this.PhysicsResist); break;
                    default: break;
                }

                // Rounded so the shown number, the recorded share and the health loss agree, e.g.
                // 14.6 becomes 15.
                damage = (float) Mathf.RoundToInt(damage);

                ShowInfo(damage.ToString(), damageInfo.Properties);

                // Only positive damage earns an aggressor a share of the experience.
                if (damage > 0f)
                {
                    if (abusers.ContainsKey(damageInfo.Aggressor))
                        abusers[damageInfo.Aggressor] += damage;
                    else
                        abusers.Add(damageInfo.Aggressor, damage);
                }

                // Health at or below zero triggers Death, and the hit's effects are applied only
                // to a survivor.
                Health -= (int) damage;

                if (Health > 0)
                {
                    foreach (var effect in damageInfo.Effects)
                        AddEffect(effect);
                }
                else
                    Death();

                // Reported as successful even when resists reduced the damage to 0.
                damageInfo.Successful((int) damage);
            }
            return damage;
        }
        return 0;
    }

    /// <summary>
    /// Returns true and stores the enemy's current position under "PointOfAttack" only when the
    /// attacker is within AttackRange, using full 3D distance; the flattened direction and the
    /// rotation step do not affect the result.
    /// </summary>
    private bool CheckPositionAbuser(Transform abuser)
    {
        var timeRotate = 0.1f;
        Vector3 poaPosition = Position;
        poaPosition.y = 0f;
        Vector3 posTarget = abuser.position;
        posTarget.y = 0f;
        Vector3 directionToMove = (posTarget - poaPosition).normalized * timeRotate;
        directionToMove.y = 0f;
        poaPosition = Position;
        Vector3 oldPosition = poaPosition;
        if (Vector3.Distance(poaPosition, abuser.position) > timeRotate)
        {
            poaPosition.y = oldPosition.y;
        }
        if (Vector3.Distance(abuser.position, oldPosition) < AttackRange)
        {
            mind.Memory.SetItem("PointOfAttack", oldPosition);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Scales the base damage by the global difficulty coefficient and FloatingDamageCoef, e.g. 20
    /// × 1.5 × 1 = 30.
    /// </summary>
    protected override Damage InflictDamage(GamePerson target)
    {
        var damage = base.InflictDamage(target);
        damage.Amount *= SingletonMonoBehaviour<HeroManager>.Instance.DificultCoef * FloatingDamageCoef;
        return damage;
    }

    /// <summary>
    /// Ignores directions whose squared length is at most rotateFactor (0.1), which keeps
    /// LookRotation away from near-zero vectors; y is zeroed so the enemy turns only around the
    /// vertical axis.
    /// </summary>
    protected void RotationTo(Vector3 direction)
    {
        if (direction.sqrMagnitude > rotateFactor)
        {
            direction.y = 0;
            Rotation = Quaternion.LookRotation(direction);
        }
    }

    /// <summary>
    /// Attacks are allowed only when the lock timer is idle and the enemy is neither paused nor
    /// stunned.
    /// </summary>
    protected bool CanAttack
    {
        get { return !LockAttackTimer.IsWork && !isPaused && !IsStun; }
    }

    /// <summary>
    /// Records the target whenever CanAttack holds and returns true, but plays the animation and
    /// starts the lock only when client controlled and the target is valid.
    /// </summary>
    protected virtual bool AttackProcessing(GamePerson attackPerson)
    {
        if (ManualLockAttack)
            return false;
        
        if (CanAttack)
        {
            LastTarget = attackPerson;
            if (IsValidLastTarget && IsClientControlled)
            {
                Animator.Attack();
                TurnOffAttack();
                AttackAnimationStarted(AttackTypeEnum.Default);
            }
            return true;
        }
        return false;
    }

    private Timer LockAttackTimer
    {
        get { return this.lockAttackTimer ?? (this.lockAttackTimer = SingletonMonoBehaviour<TimerManager>.Instance.GetTimer(gameObject, false)); }
    }
    
    /// <summary>
    /// Locks attacks for 1/AttackSpeed seconds, e.g. 0.5 s at AttackSpeed 2. Removing the handler
    /// before adding it keeps exactly one subscription.
    /// </summary>
    protected void TurnOffAttack()
    {
        LockAttackTimer.StartTimer(1f / AttackSpeed);
        LockAttackTimer.OnTimeOutTick -= TurnOnAttack;
        LockAttackTimer.OnTimeOutTick += TurnOnAttack;
    }

    /// <summary>
    /// Timeout handler: it unsubscribes itself, then stops and resets the timer so CanAttack
    /// becomes true again. Init also calls it directly to clear a leftover lock.
    /// </summary>
    private void TurnOnAttack(Timer t)
    {
        t.OnTimeOutTick -= TurnOnAttack;
        t.StopTimer();
        t.ResetTimer();
    }

    protected void AttackAnimationStarted(AttackTypeEnum type)
    {
        if (OnStartAttackAnimation != null)
            OnStartAttackAnimation(this, type);
    }
    
    /// <summary>
    /// Called from the animator's OnAttackHitRunned; it spawns a pooled projectile at shotPivot
    /// carrying damage computed at launch time.
    /// </summary>
    protected virtual void ShotActivate()
    {
        if (IsValidLastTarget && shotTemplate != null)
        {
            var obj = ObjectPoolController.Instantiate(shotTemplate.gameObject);
            var shot = obj.GetComponent<ShotObject>();

            shot.Position = shotPivot.position;
            shot.Init(InflictDamage(LastTarget));
            shot.StartFlight();
        }
    }
    
    /// <summary>
    /// Called from the animator's OnAttackHitted; melee damage is computed at that moment and
    /// passed to the AttackManager.
    /// </summary>
    protected virtual void AttackHit()
    {
        if (IsValidLastTarget)
            SingletonMonoBehaviour<AttackManager>.Instance.Hit(InflictDamage(LastTarget));
    }

    /// <summary>
    /// Rejects null or dead targets. Movement is stopped even if AttackProcessing then refuses, and
    /// the base target is set only when client controlled.
    /// </summary>
    public override bool SetAttackTarget(GamePerson target)
    {
        if (target == null || target.IsDeath)
            return false;

        StopMovement();

        if (AttackProcessing(target))
        {
            if (IsClientControlled)
                base.SetAttackTarget(target);
            
            return true;
        }
        return false;
    }

    public override GamePerson GetAttackTarget(List<GamePerson> targets)
    {
        // Keeps the current target while it is still among the candidates; otherwise the base
        // picks one.
        return (IsValidLastTarget && targets.Contains(LastTarget)) ? LastTarget : base.GetAttackTarget(targets);
    }

    /// <summary>
    /// Prepares the enemy for a new life. BaseParameters is assigned before MoveSpeed and
    /// AttackRange are read, and Spawn runs last, after every part has been wired.
    /// </summary>
    public virtual void Init(CharacterClass parameters, EnemyCost costs, float visualRange, Route route, Vector3 spawnPosition, CastBase[] casts)
    {
        if (casts != null)
        {
            foreach(var addCast in casts)
                AddCast (addCast);
        }
        TurnOffSelection();
        BaseParameters = parameters;

        Agent.Init(spawnPosition);
        Agent.TurnOn();
        Agent.Speed = MoveSpeed;

        var sensor = this.Mind.GetSensor("VisibleArea");
        if (sensor != null)
            sensor.Range = visualRange;

        sensor = this.Mind.GetSensor("AttackArea");
        if (sensor != null)
            sensor.Range = AttackRange;

        Mind.Resume();

        Mind.Memory.SetItem("isWasAttacked", false);

        Animator.Reset();
         
        // Unsubscribing first prevents duplicate handlers when the same instance is initialised
        // again.
        Animator.OnAttackHitted -= AttackHit;
        Animator.OnAttackHitted += AttackHit;

        Animator.OnAttackHitRunned -= ShotActivate;
        Animator.OnAttackHitRunned += ShotActivate;
        Mind.Memory.SetItem("EnemyRoute", route);

        // The Mind runs only while client controlled, matching the ControlType setter.
        Mind.isActive = IsClientControlled;

        this.costs = costs;

        // Clears damage records from a previous life and re-enables the collider that Death
        // disabled.
        abusers.Clear();
        collider.enabled = true;

        // Clears any attack lock left from a previous life.
        TurnOnAttack(LockAttackTimer);

        Spawn();
    }

    protected override void Spawn()
    {
        base.Spawn();

        // After the base spawn, an info bar is assigned to this enemy.
        SingletonMonoBehaviour<GamePersonInfoPanelControl>.Instance.AssignInfoBar(this);
    }

    /// <summary>
    /// Releases the Mind and the agent and drops the parameter and target references before the
    /// base teardown.
    /// </summary>
    public override void DestroySelfForce()
    {
        this.abusers.Clear();

        this.Mind.Release();
        this.Agent.Release();

        this.BaseParameters = null;
        
        this.LastTarget = null;
        this.lastAbuser = null;

        base.DestroySelfForce();
    }

    /// <summary>
    /// Reason attached to the gold credit for a kill; its serialized form prefixes the type name
    /// and a comma to the base serialization.
    /// </summary>
    private class KillEnemyReasonChange : ReasonChange
    {
        public KillEnemyReasonChange(int currentValue, int changeAmount) : base(currentValue, changeAmount) { }

        public override string Serialize
        {
            get { return typeof(KillEnemyReasonChange) + "," + base.Serialize; }
        }

    }

    protected override void Death()
    {
        SingletonMonoBehaviour<DropChestsManager>.Instance.TryDropChest(dropChestId, this);

        // Level 1 is used for the experience lookup when the killer is not a hero.
        var level = 1;

        if (lastAbuser != null && lastAbuser.PersonType == PersonType.Hero)
        {
            level = ((Hero)lastAbuser).Level;
            var gold = costs.GetGold(level);

            // The reason records the balance before the credit together with the amount.
            SingletonMonoBehaviour<PlayersManager>.Instance.CreditGold(gold, new KillEnemyReasonChange(SingletonMonoBehaviour<PlayersManager>.Instance.Gold, gold));

            // Overwritten, not added, with the gold from this kill.
            SingletonMonoBehaviour<PlayersManager>.Instance.GettedGoldInGame = gold;

            SingletonMonoBehaviour<GamePlayEffectsManager>.Instance.PlayEffect(titleBarPivot.position, GamePlayEffectType.Money);

            lastAbuser.KilledEnemy();
        }

        // Each damager receives a share of GetExp(level) in proportion to its damage: with 100
        // experience and damage of 30 and 10, they get 75 and 25. With no records, no experience
        // is given.
        float totalDamage = 0f;
        foreach (var person in abusers)
            totalDamage += person.Value;

        foreach (var person in abusers)
            person.Key.AddExperience(Mathf.RoundToInt(costs.GetExp(level) * person.Value / totalDamage));

        // AI and movement are stopped before the death animation and the base death, then the
        // collider is disabled so the body cannot be hit.
        CleanEnemy();

        Animator.Death();
        base.Death();

        collider.enabled = false;

        TurnOffSelection();

        DestroySelf();
    }

    /// <summary>
    /// Stops the AI and the agent and clears parameters and references; Death also calls it.
    /// </summary>
    public void CleanEnemy()
    {
        Mind.isActive = false;
        Mind.Release();

        StopMovement();
        Agent.TurnOff();

        BaseParameters = null;

        LastTarget = null;
        lastAbuser = null;
    }

    public string DropChestId
    {
        get
        {
            return this.dropChestId;
        }
        set
        {
            this.dropChestId = value;
        }
    }

    public EnemyCost Costs
    {
        get
        {
            return this.costs;
        }
    }

    #region Components

    public virtual EnemyAnimation Animator
    {
        get { return animator ?? (animator = GetComponent<EnemyAnimation>()); }
    }

    public virtual EnemyMovementAgent Agent
    {
        // Searched from this object upward through its parents, then cached.
        get { return agent ?? (agent = GetComponentInParent<EnemyMovementAgent>()); }
    }

    #endregion

    public override bool CanMove
    {
        // Movement is allowed only while the animator is in the Idle or Walk state.
        get { return Animator.CurrentState.Equals(State.Idle) || Animator.CurrentState.Equals(State.Walk); }
    }

    public override bool SetAimOfPersecution(GamePerson target)
    {
        // Enemies never accept a persecution target.
        return false;
    }

    public bool BlinkTo(Vector3 position)
    {
        // On success, the persecution aim is cleared and the new point is stored so the Mind
        // continues from there.
        if (Agent.BlinkTo(position))
        {
            Mind.Memory.SetItem("aimOfPersecution", null);
            Mind.Memory.SetItem("pointOfMovement", position);

            return true;
        }
        return false;
    }

    public override Vector3 MoveTo(Vector3 position, float moveSpeed)
    {
        // When client controlled, a move request drops the current target.
        if (IsClientControlled)
            LastTarget = null;
        
        if (CanMove)
        {
            // The speed is set only when a walkable destination is found; the base move runs only
            // when client controlled.
            if (Agent.MoveToWalkableDestination(position))
            {
                Agent.Speed = moveSpeed;
                
                if (IsClientControlled)
                    return base.MoveTo(Agent.Destination, moveSpeed);
            }
        }
        else
            StopMovement();

        // Every path that does not return the base result records and returns the agent's current
        // destination.
        Mind.Memory.SetItem("pointOfMovement", Agent.Destination);

        return Agent.Destination;
    }

    public override GamePerson GetMovementTarget(List<GamePerson> targets)
    {
        // Always picks the first candidate; an empty list makes the indexer throw
        // ArgumentOutOfRangeException.
        return targets[0];
    }

    public override void StopMovement()
    {
        // Stops only a living agent that is not already stopped.
        if (!IsDeath && !Agent.CurrentMoveState.Equals(BaseMovementAgent.State.Stopped))
            Agent.Stop();
    }

    /// <summary>
    /// Squared-length threshold used by RotationTo.
    /// </summary>
    const float rotateFactor = 0.1f;

    public void TurnOnSelection()
    {
        if (this.OnSelectionChanged != null)
            this.OnSelectionChanged(true);
        
        selector.gameObject.SetActive(true);
    }

    public void TurnOffSelection()
    {
        if (this.OnSelectionChanged != null)
            this.OnSelectionChanged(false);
        
        selector.gameObject.SetActive(false);
    }

}
