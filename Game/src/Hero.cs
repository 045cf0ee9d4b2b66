/*
 * Abstract base for player-controlled heroes, driven by touch input and a Mind component. Its
 * abilities, inventory, boosts and regeneration are built on first use and chained together.
 * Abilities, things, level and experience are saved through PlayersManager and ThingsManager, and
 * events report each change to the UI and AI. Start routes the ability, thing, boost and effect
 * change events to UpdateParameters, which pushes speed and sensor ranges and rebuilds the
 * displayed effects. A touch sets a pursuit aim in Mind memory, and SetAttackTarget starts an
 * attack animation plus a cooldown timer. Respawn connects the animation hit callbacks and input;
 * Death disconnects them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Apex.Common;
using Apex.WorldGeometry;
using UnityEngine;

[RequireComponent(typeof(GamePersonAnimation))]
public abstract class Hero : GamePerson
{
    /// <summary>
    /// Used twice: as the squared-distance threshold in RotationTo and as extra seconds of wait in
    /// ActivateEffectCoroutine.
    /// </summary>
    private const float ROTATE_FACTOR = 0.1f;
    public const int MAX_AMOUNT_THINGS = 4;
    /// <summary>
    /// Cap applied by the Experience setter; a stored level above it is pulled back down there.
    /// </summary>
    public const int MAX_HERO_LEVEL = 65;

    protected HeroAnimation animator;
    protected HeroMovementAgent agent;
    private Mind mind;
    /// <summary>
    /// Set by TakeDamage and used by GetMovementTarget as a fallback target while it is alive and
    /// in range.
    /// </summary>
    private GamePerson lastAggressor;
    /// <summary>
    /// Fetched lazily from TimerManager; CanAttack is false while it runs.
    /// </summary>
    private Timer lockAttackTimer;
    private AudioListener listener;
    private AbilitiesContainer abilitiesContainer;
    private Inventory inventory;
    private BoostsContainer boostsContainer;
    private Regeneration regeneration;
    /// <summary>
    /// Running total of what AddExperience received on this object, kept apart from the saved
    /// per-level experience.
    /// </summary>
    private int gettedExperience;
    private int deadTimes;
    private int useBottleTimes;
    private int useScrollTimes;
    public abstract HeroType Type { get; }
    /*event for AI and UI*/
    public event Action<Hero, Vector3, float> OnSetTouchDestination;
    public event Action<Hero, GamePerson> OnSetTouchTarget;
    public event Action<Hero, int> OnLevelChanged;
    /// <param name="int">GettedExperience</param>
    /// <param name="int">ExperienceToNextLevel</param>
    public event Action<Hero, int, int> OnExperienceChanged;
    public event Action<Hero> OnKill;
    public event Action<Hero> OnRespawn;
    public event Action<List<AbilityBase>> OnUpgradeAbilities;
    public event Action<Hero> OnAbilitiesChanged;
    public event Action<Hero> OnThingsChanged;
    public event Action<Hero> OnBoostsChanged;
    public event Action<Hero> OnUpdateDisplayedEffects;
    public event Action<Hero, AttackTypeEnum> OnStartAttackAnimation;
    
    #region Properties
    public float WinAnimationDuration
    {
        get { return Animator.AnimationDuration(State.Win); }
    }
    /// <summary>
    /// Movement is stopped first so the agent does not keep walking while the win animation plays.
    /// </summary>
    public void PlayWin()
    {
        StopMovement();
        Animator.Win();
    }
    public override PersonType PersonType
    {
        get { return PersonType.Hero; }
    }
    protected AudioListener Listener
    {
        get
        {
            return listener ?? (listener = GetComponentInChildren<AudioListener>());
        }
    }
    protected Mind Mind
    {
        get
        {
            return mind ?? (mind = GetComponent<Mind>());
        }
    }
    /// <summary>
    /// The getter always reports Client, and assignments are discarded.
    /// </summary>
    public override ControlTypeEnum ControlType
    {
        protected get
        {
            return ControlTypeEnum.Client;
        }
        set{}
    }
    public override EffectsContainer EffectsContainer
    {
        get
        {
            // First access also builds AbilitiesContainer, and through it Inventory and
            // BoostsContainer.
            return effectsContainer ?? (effectsContainer = new EffectsContainer(this, WithTroubles("hero", AbilitiesContainer)));
        }
    }
    /// <summary>
    /// Each IAbility is cast to AbilityBase, so any container entry not deriving from it would
    /// throw InvalidCastException here.
    /// </summary>
    public AbilityBase[] Abilities
    {
        get
        {
            IAbility[] abilitiesRaw = AbilitiesContainer.GetAllAbilities();
            AbilityBase[] abilities = new AbilityBase[abilitiesRaw.Length];
            for(int i = 0; i < abilitiesRaw.Length; i++)
                abilities[i] = (AbilityBase)abilitiesRaw[i];
            return abilities;
        }
    }
    public IAbility GetAbility(string id)
    {
        return AbilitiesContainer.GetAbility(id);
    }
    /// <summary>
    /// One "id=levelData" string per ability, in container order.
    /// </summary>
    public string[] AbilityData
    {
        get
        {
            IAbility[] abilitiesRaw = AbilitiesContainer.GetAllAbilities();
            string[] dataArray = new string[abilitiesRaw.Length];
            for(int i = 0; i < abilitiesRaw.Length; i++)
                dataArray[i] = abilitiesRaw[i].Id + "=" + ((AbilityBase)abilitiesRaw[i]).LevelData;
            return dataArray;
        }
    }
    /// <summary>
    /// Takes Inventory, which takes BoostsContainer, which captures BaseParameters as it is at that
    /// moment. Whichever of these is touched first fixes the parameters for all three.
    /// </summary>
    protected AbilitiesContainer AbilitiesContainer
    {
        get
        {
            return abilitiesContainer ?? (abilitiesContainer = new AbilitiesContainer(Inventory));
        }
    }
    #endregion

    #region Abilities
    /// <summary>
    /// Each ability is initialised with its saved level and subscribed to its own change events.
    /// After it is added, AbilitiesChanged runs at once, which raises OnAbilitiesChanged and saves
    /// the level back through PlayersManager.
    /// </summary>
    public void InitAbilities(string abilitiesKey)
    {
        AbilityBase[] abilities = AbilitiesManager.Instance.GetAbilities(abilitiesKey);
        foreach(AbilityBase ability in abilities)
        {
            string heroAbilityLevel = PlayersManager.Instance.GetHeroAbility(Type, ability.Id);
            ability.Init(this, heroAbilityLevel);
            ability.OnAbilityActivated += AbilitiesChanged;
            ability.OnAbilityDeactivated += AbilitiesChanged;
            ability.OnAbilityLevelChanged += AbilitiesChanged;
            AbilitiesContainer.Add(ability);            
            AbilitiesChanged(ability);
        }
    }
    public void StopAllAbilities()
    {
        AbilitiesContainer.StopAll();
    }
    /// <summary>
    /// A null ability only raises the event and skips saving.
    /// </summary>
    protected virtual void AbilitiesChanged(AbilityBase ability)
    {
        if (OnAbilitiesChanged != null)
            OnAbilitiesChanged(this);
        if (ability != null)
            PlayersManager.Instance.SetHeroAbility(Type, ability.Id, ability.LevelData);
    }
    protected virtual void PassiveAbilityEffect()
    {
    }
    #endregion

    #region Things
    public Inventory Inventory
    {
        get
        {
            if (inventory == null)
            {
                // Seven slots: five single-capacity equipment slots, plus two slots that each hold
                // five items and accept bottles or scrolls through the combined flag. Every
                // inventory change runs SaveThings, which saves the full list and raises
                // OnThingsChanged.
                inventory = new Inventory(new List<InventorySlot>{
                    new InventorySlot(InventoryType.Weapons, 1),
                    new InventorySlot(InventoryType.Clothes, 1),
                    new InventorySlot(InventoryType.Armors, 1),
                    new InventorySlot(InventoryType.Jewels, 1),
                    new InventorySlot(InventoryType.Shoes, 1),
                    new InventorySlot(InventoryType.Bottles | InventoryType.Scrolls, 5),
                    new InventorySlot(InventoryType.Bottles | InventoryType.Scrolls, 5)
                }, BoostsContainer);
                inventory.OnInventoryChanged += SaveThings;
            }
            return inventory;
        }
    }
    public ThingBase[] Things
    {
        get { return Inventory.GetAllThings(); }
    }
    /// <summary>
    /// Values are copy counts, so {"a":2,"b":1} makes three separate CreateAndAddThing calls. A
    /// failure does not stop the loop; the result is true only if every add succeeded, and an empty
    /// dictionary gives true.
    /// </summary>
    public bool InitThings(Dictionary<string, int> things)
    {
        bool success = true;
        foreach(KeyValuePair<string, int> thing in things)
            for(int i = 0; i < thing.Value; i++)
                success &= CreateAndAddThing(thing.Key);
        return success;
    }
    public bool AddThing(string id, InventorySlot addTo = null)
    {
        return CreateAndAddThing(id, addTo);
    }
    /// <summary>
    /// Same AND-accumulation as InitThings; an empty ids array returns true.
    /// </summary>
    public bool AddThings(InventorySlot addTo, params string[] ids)
    {
        bool success = true;
        foreach(string id in ids)
            success &= CreateAndAddThing(id, addTo);
        return success;
    }
    public bool RemoveThingById(string id, InventorySlot removeFrom = null)
    {
        return Inventory.TryRemove(id, removeFrom);
    }
    public bool RemoveThingsById(string id, InventorySlot removeFrom = null)
    {
        return Inventory.TryRemoveAll(id, removeFrom);
    }
    public bool RemoveThing(ThingBase thing)
    {
        return Inventory.TryRemove(thing);
    }
    public void RemoveAllThings()
    {
        Inventory.Clear();
    }

    /// <summary>
    /// Counts by exact Type equality, and is subscribed before ThingsChanged, so the counters are
    /// already updated when OnThingsChanged listeners run.
    /// </summary>
    private void ThingsActivated(ThingBase thing)
    {
        if(thing.Type == InventoryType.Bottles)
            useBottleTimes++;
        if(thing.Type == InventoryType.Scrolls)
            useScrollTimes++;
    }
    private void SaveThings(Inventory source)
    {
        ThingsManager.Instance.SetHeroThings(Type, source.GetAllThings());
        ThingsChanged();
    }
    private void ThingsChanged(ThingBase thing = null)
    {
        if (OnThingsChanged != null)
            OnThingsChanged(this);
    }
    /// <summary>
    /// A null or empty id returns false without creating anything. Handlers are attached before
    /// TryAdd so the added thing is already wired. If the inventory rejects it, the handlers are
    /// detached and the thing destroyed, so no rejected instance stays bound to this hero.
    /// </summary>
    private bool CreateAndAddThing(string id, InventorySlot addTo = null)
    {
        if(!id.IsNullOrEmpty())
        {
            ThingBase thing = ThingsManager.Instance.GetThing(id, this);
            thing.OnThingActivated += ThingsActivated;
            thing.OnThingActivated += ThingsChanged;
            thing.OnThingDeactivated += ThingsChanged;
            if(Inventory.TryAdd(thing, this, addTo))
                return true;
            else
            {
                thing.OnThingActivated -= ThingsActivated;
                thing.OnThingActivated -= ThingsChanged;
                thing.OnThingDeactivated -= ThingsChanged;
                thing.Destroy();
            }
        }
        return false;
    }
    public int UseBottleTimes
    {
        get { return useBottleTimes; }
    }
    public int UseScrollTimes
    {
        get { return useScrollTimes; }
    }
    #endregion

    #region Boosts
    protected BoostsContainer BoostsContainer
    {
        get { return boostsContainer ?? (boostsContainer = new BoostsContainer(BaseParameters)); }
    }
    /// <summary>
    /// AddBoost raises OnBoostsChanged for each boost, and one more event follows at the end.
    /// </summary>
    public void InitBoosts(string[] boosIds)
    {
        foreach(string boostId in boosIds)
            AddBoost(BoostsManager.Instance.GetBoost(boostId, this));
        BoostsChanged();
    }
    public BoostBase[] Boosts
    {
        get { return BoostsContainer.GetAllBoosts(); }
    }
    public bool IsBoostContains(Type boostType)
    {
        return BoostsContainer.Contains(boostType);
    }
    public void AddBoost(BoostBase boost)
    {
        BoostsContainer.Add(boost);
        BoostsChanged();
    }
    /// <summary>
    /// The boost is destroyed only if the container actually held it, but OnBoostsChanged is raised
    /// either way.
    /// </summary>
    public void RemoveBoost(BoostBase boost)
    {
        if(BoostsContainer.Remove(boost))
            boost.Destroy();
        BoostsChanged();
    }
    public void RemoveAllBoosts()
    {
        BoostsContainer.Clear();
        BoostsChanged();
    }
    private void BoostsChanged(BoostBase boost = null)
    {
        if (OnBoostsChanged != null)
            OnBoostsChanged(this);
    }
    #endregion

    #region Experience
    /// <summary>
    /// Always read from PlayersManager. The setter stores whatever SetHeroLevel returns into
    /// BaseParameters.Level, and the event reports the level read back again.
    /// </summary>
    public int Level
    {
        get{ return PlayersManager.Instance.GetHeroLevel(Type);}
        protected set
        {
            BaseParameters.Level = PlayersManager.Instance.SetHeroLevel(Type, value);
            if(OnLevelChanged != null)
                OnLevelChanged(this, PlayersManager.Instance.GetHeroLevel(Type));
        }
    }
    /// <summary>
    /// Level minus the LevelSum of every ability. Level 10 with abilities at 3 and 4 gives 3; the
    /// result is not clamped, so it can go negative.
    /// </summary>
    public int UpgradeFreePoints
    {
        get
        {
            int freePoints = Level;
            foreach(AbilityBase ability in Abilities)
                freePoints -= ability.LevelSum;
            return freePoints;
        }
    }
    /// <summary>
    /// The assigned value is the new experience within the current level. Example: level 5 needing
    /// 100, assign 130; 30 is stored, Level becomes 6, mana and health refill, the effect plays,
    /// and the event reports (30, requirement of level 6). Only one level is gained per assignment,
    /// and the remainder is stored as is.
    /// </summary>
    public int Experience
    {
        get{ return PlayersManager.Instance.GetHeroExperience(Type);}
        protected set
        {
            int level = Level;
            int toNextLevel = ExperienceToNextLevel(level);
            int gettedExperience = 0;
            // At the cap nothing changes. Above it, the level is pulled back to the cap and
            // experience set to the full requirement. Neither path raises OnExperienceChanged.
            if(level >= MAX_HERO_LEVEL)
            {
                if(level > MAX_HERO_LEVEL)
                {
                    Level = MAX_HERO_LEVEL;
                    PlayersManager.Instance.SetHeroExperience(Type, toNextLevel);
                }
                return;
            }

            if(value < toNextLevel)
                gettedExperience = PlayersManager.Instance.SetHeroExperience(Type, value);
            else
            {
                gettedExperience = PlayersManager.Instance.SetHeroExperience(Type, value - toNextLevel);
                level = ++Level;
                // Reaching the cap pins the saved experience to the max level's full requirement,
                // overwriting the remainder stored above.
                if(level >= MAX_HERO_LEVEL)
                {
                    level = Level = MAX_HERO_LEVEL;
                    toNextLevel = ExperienceToNextLevel(level);
                    PlayersManager.Instance.SetHeroExperience(Type, toNextLevel);
                }
                Mana = MaxMana;
                Health = MaxHealth;
                GamePlayEffectsManager.Instance.PlayEffect(Vector3.zero, GamePlayEffectType.LevelUP, CachedTransform);
            }
            if(OnExperienceChanged != null)
                OnExperienceChanged(this, gettedExperience, ExperienceToNextLevel(level));
        }
    }
    /// <summary>
    /// Any negative level, the default included, means the hero's current saved level.
    /// </summary>
    public int ExperienceToNextLevel(int level = -1)
    {
        if(level < 0)
            level = PlayersManager.Instance.GetHeroLevel(Type);
        return PlayersManager.Instance.GetHeroExperienceToNextHeroLevel(Type, level);
    }
    /// <summary>
    /// Goes through the Experience setter, so a single call can level up, and also adds to the
    /// per-object total.
    /// </summary>
    public override void AddExperience(int amount)
    {
        Experience += amount;
        gettedExperience += amount;
    }
    public int GettedExperience
    {
        get{ return gettedExperience;}
    }
    #endregion

    #region Parameters
    protected virtual Regeneration Regeneration
    {
        get
        {
            if (regeneration == null)
            {
                // The Regeneration component is fetched or added once and bound to this hero.
                regeneration = transform.GetOrAddComponent<Regeneration>();
                regeneration.Init(this);
            }
            return regeneration;
        }
    }
    protected virtual float RotationSpeed
    {
        get { return 2.0f; }
    }
    /// <summary>
    /// The saved level is stamped onto the parameters before they become BaseParameters.
    /// </summary>
    public void InitParameters(CharacterClass parameters)
    {
        parameters.Level = Level;
        BaseParameters = parameters;
    }
    /// <summary>
    /// Clamps to [0, MaxHealth] and notifies. Regeneration runs only while alive and below max.
    /// Example: MaxHealth 200, value 250 gives 200 and regeneration stops; value 0 also stops it.
    /// </summary>
    public override int Health 
    {
        get { return base.Health; }
        protected set
        {
            Parameters.Health = Mathf.Clamp(value, 0, MaxHealth);
            HealthChanged();
            if (Health < MaxHealth && Health > 0)
                Regeneration.StartHealthRegeneration(AddHealth);
            else
                Regeneration.StopHealthRegeneration();
        }
    }
    /// <summary>
    /// The getter caps at MaxMana even if the stored mana is higher. Unlike health, the setter
    /// keeps regenerating at 0 mana, and ManaChanged is raised only after regeneration is adjusted.
    /// </summary>
    public override int Mana
    {
        get
        {
            return Mathf.Min((int)Parameters.Mana, MaxMana);
        }
        protected set
        {
            Parameters.Mana = Mathf.Clamp(value, 0, MaxMana);
            if(Mana < MaxMana)
                Regeneration.StartManaRegeneration(AddMana);
            else
                Regeneration.StopManaRegeneration();
            ManaChanged();
        }
    }
    public override int MaxMana
    {
        get { return (int)Parameters.MaxMana; }
    }
    public override float HealthRegenerationPerSecondPercent
    {
        get { return Parameters.HealthRegeneration; }
    }
    public override float ManaRegenerationPerSecondPercent
    {
        get { return Parameters.ManaRegeneration; }
    }
    /// <summary>
    /// The owner argument is not read. Each sensor found by name gets its range, missing sensors
    /// are skipped, and the displayed-effects list is rebuilt afterwards.
    /// </summary>
    protected override void UpdateParameters(GamePerson owner)
    {
        Agent.Speed = MoveSpeed;
        if(Mind != null)
        {
            Sensor zone = Mind.GetSensor("AttackZone");
            if(zone != null)
                zone.Range = AttackRange;
            zone = Mind.GetSensor("VisibleZone");
            if(zone != null)
                zone.Range = VisualRange;
        }
        UpdateDisplayedEffects();
    }
    #endregion

    #region Unity Methods
    /// <summary>
    /// Each handler is removed before it is added, so only one subscription remains if this runs
    /// more than once.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        OnAbilitiesChanged -= UpdateParameters;
        OnAbilitiesChanged += UpdateParameters;
        OnThingsChanged -= UpdateParameters;
        OnThingsChanged += UpdateParameters;
        OnBoostsChanged -= UpdateParameters;
        OnBoostsChanged += UpdateParameters;
        OnEffectsChanged -= UpdateParameters;
        OnEffectsChanged += UpdateParameters;
    }    
    protected override void Update()
    {
        base.Update();
        // Each frame turns the hero toward a valid last target unless rotation is manually locked.
        if(IsValidLastTarget && !ManualLockRotation)
            RotationTo(LastTarget.Position - Position);
    }
    /// <summary>
    /// The cost and cooldown coefficients are static, so destroying any hero resets them to 1 for
    /// every hero.
    /// </summary>
    protected override void OnDestroy()
    {
        base.StopAllCoroutines();
        OnLevelChanged = null;
        OnExperienceChanged = null;
        OnKill = null;
        OnUpgradeAbilities = null;
        OnAbilitiesChanged = null;
        OnThingsChanged = null;
        Destroy(lockAttackTimer);
        lockAttackTimer = null;
        coolDownCoef = 1f;
        manaCostCoef = 1f;
        base.OnDestroy();
    }
    /// <summary>
    /// Agent and Mind are paused only while the GameObject is active; Resume mirrors this.
    /// </summary>
    public override void Pause()
    {
        base.Pause();
        Animator.Pause();
        if(gameObject.activeSelf)
        {
            Agent.Pause();
            Mind.Pause();
        }
    }
    public override void Resume()
    {
        base.Resume();
        Animator.Resume();
        if(gameObject.activeSelf)
        {
            Agent.Resume();
            Mind.Resume();
        }
    }
    #endregion

    #region GamePerson Methods
    public bool ManualLockAttack{get; set;}
    /// <summary>
    /// Static, so shared by all Hero instances rather than per hero.
    /// </summary>
    public static float coolDownCoef = 1.0f;
    public static float manaCostCoef = 1.0f;
    /// <summary>
    /// Abilities see the incoming damage before the aggressor is recorded and the base class
    /// applies it.
    /// </summary>
    public override float TakeDamage(DamageInfo damageInfo)
    {
        AbilitiesContainer.Hit(damageInfo);
        lastAggressor = damageInfo.Aggressor;
        return base.TakeDamage(damageInfo);
    }
    /// <summary>
    /// Compares squared distances, and a strict comparison keeps the first of equally near targets.
    /// targets[0] throws on an empty list, so both callers check the count first.
    /// </summary>
    protected GamePerson GetNearestTarget(List<GamePerson> targets)
    {
        float shortestDistance = float.MaxValue;
        GamePerson newTarget = targets[0];
        foreach(GamePerson _target in targets)
        {
            float tempDistance = (_target.Position - Position).sqrMagnitude;
            if(shortestDistance > tempDistance)
            {
                shortestDistance = tempDistance;
                newTarget = _target;
            }
        }
        return newTarget;
    }
    /// <summary>
    /// Movement is stopped before the aim is set, because StopMovement clears any current aim. The
    /// aim stays even if AttackProcessing refuses, for example during cooldown; the base class is
    /// told only when an attack actually starts.
    /// </summary>
    public override bool SetAttackTarget(GamePerson target)
    {
        if (target == null || target.IsDeath)
            return false;
        StopMovement();
        SetAimOfPersecution(target);
        if (AttackProcessing(target))
        {
            base.SetAttackTarget(target);
            return true;
        }
        return false;
    }
    /// <summary>
    /// With a valid pursuit aim, only that aim may be returned, and null if it is not in the list.
    /// There is no fallback to the others.
    /// </summary>
    public override GamePerson GetAttackTarget(List<GamePerson> targets)
    {
        if(targets == null || targets.Count == 0)
            return null;
        if(IsValidAimOfPersecution)
            return targets.Contains(AimOfPersecution) ? AimOfPersecution : null;
        if(IsValidLastTarget && targets.Contains(LastTarget))
            return LastTarget;
        return GetNearestTarget(targets);
    }
    /// <summary>
    /// Connected in Respawn to the animator's OnAttackHitRunned. A pooled projectile is placed at
    /// the pivot, and damage is computed now, changed by abilities and then inventory, before being
    /// handed to the shot.
    /// </summary>
    protected virtual void ShotActivate()
    {
        if(IsValidLastTarget && shotTemplate != null)
        {
            ShotObject newShot = ObjectPoolController.Instantiate(shotTemplate.gameObject).GetComponent<ShotObject>();
            newShot.Position = shotPivot.position;
            newShot.Rotation = shotPivot.rotation;

            Damage damage = InflictDamage(LastTarget);
            AbilitiesContainer.Attack(damage);
            Inventory.Attack(damage);
            newShot.Init(damage);
            newShot.StartFlight();
        }
    }
    /// <summary>
    /// Connected in Respawn to the animator's OnAttackHitted; melee damage goes through the same
    /// ability and inventory steps, then is applied at once through AttackManager.
    /// </summary>
    protected virtual void AttackHit()
    {
        if (IsValidLastTarget)
        {
            Damage damage = InflictDamage(LastTarget);
            AbilitiesContainer.Attack(damage);
            Inventory.Attack(damage);
            AttackManager.Instance.Hit(damage);
        }
    }
    /// <summary>
    /// Directions with squared length at or below 0.1 are ignored. Zeroing y keeps only yaw. At 60
    /// fps with RotationSpeed 2, each frame moves about 0.033 of the remaining turn.
    /// </summary>
    private void RotationTo(Vector3 direction)
    {
        if (direction.sqrMagnitude > ROTATE_FACTOR)
        {
            direction.y = 0;
            Rotation = Quaternion.Slerp(Rotation, Quaternion.LookRotation(direction), Time.deltaTime * RotationSpeed);
        }
    }
    private bool CanAttack
    {
        get
        {
            return !LockAttackTimer.IsWork && !ManualLockAttack && !isPaused && !IsStun;
        }
    }
    /// <summary>
    /// The animator must accept the attack. Then LastTarget is set and the lock timer runs for
    /// 1/AttackSpeed seconds, so AttackSpeed 2 locks attacks for 0.5 s.
    /// </summary>
    protected bool AttackProcessing(GamePerson attackObject)
    {
        if (CanAttack && Animator.Attack(AttackTypeEnum.Default))
        {
            LastTarget = attackObject;
            TurnOffAttack();
            if (OnStartAttackAnimation != null)
                OnStartAttackAnimation(this, AttackTypeEnum.Default);
            return true;
        }
        return false;
    }
    
    private Timer LockAttackTimer
    {
        get
        {
            return lockAttackTimer ?? (lockAttackTimer = TimerManager.Instance.GetTimer(gameObject));
        }
    }
    /// <summary>
    /// The handler is removed before it is added, so repeated attacks keep one timeout
    /// subscription.
    /// </summary>
    protected void TurnOffAttack()
    {
        LockAttackTimer.StartTimer(1.0f / AttackSpeed);
        LockAttackTimer.OnTimeOutTick -= TurnOnAttack;
        LockAttackTimer.OnTimeOutTick += TurnOnAttack;
    }
    /// <summary>
    /// Unsubscribes, then stops and resets the timer so CanAttack no longer sees it running.
    /// Respawn calls this directly to clear any pending lock.
    /// </summary>
    private void TurnOnAttack(Timer t)
    {
        t.OnTimeOutTick -= TurnOnAttack;
        t.StopTimer();
        t.ResetTimer();
    }
    /// <summary>
    /// Rebuilds the displayed effects and pushes parameters after the base spawn, so a returning
    /// hero shows current speed and sensor ranges.
    /// </summary>
    protected override void Spawn()
    {
        base.Spawn();
        GamePersonInfoPanelControl.Instance.AssignInfoBar(this);
        Animator.Reset();
        UpdateDisplayedEffects();
        UpdateParameters(this);
    }
    /// <summary>
    /// The object is reactivated first so its components and coroutines can run. The agent restarts
    /// at the current position, and Mind memory gets that spot as its movement point. Animator hit
    /// callbacks are reconnected once each, the collider and attack locks are reset, and input
    /// listening resumes. Spawn runs last, before OnRespawn.
    /// </summary>
    public void Respawn()
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        if(Listener != null)
            Listener.enabled = true;

        Agent.Init(Position);
        Agent.TurnOn();
        Agent.Speed = MoveSpeed;
        SetTouchedDestination(Position);

        Mind.Resume();
        Mind.isActive = true;

        Animator.Reset();
        Animator.OnAttackHitted -= AttackHit;
        Animator.OnAttackHitted += AttackHit;
        Animator.OnAttackHitRunned -= ShotActivate;
        Animator.OnAttackHitRunned += ShotActivate;

        collider.enabled = true;

        TurnOnAttack(LockAttackTimer);
        ManualLockAttack = false;
        ManualLockMove = false;
        ManualLockRotation = false;

        StopMovement();

        ListenInput();

        Spawn();

        if(OnRespawn != null)
            OnRespawn(this);
    }
    /// <summary>
    /// Mind and Agent are released and references dropped before the base class destroys the
    /// object.
    /// </summary>
    public override void DestroySelfForce()
    {
        Mind.Release();
        Agent.Release();
        BaseParameters = null;
        LastTarget = null;
        base.DestroySelfForce();
    }
    /// <summary>
    /// Undoes Respawn: input, Mind, agent and audio listener are switched off, targets and enemy
    /// selection are cleared, and regeneration stops. The collider is disabled only after
    /// base.Death has run.
    /// </summary>
    protected override void Death()
    {
        DontListenInput();
        Mind.isActive = false;
        StopMovement();
        Agent.TurnOff();
        if(Listener != null)
            Listener.enabled = false;
        LastTarget = null;
        ClearAimOfPersecution();
        EnemyManager.Instance.ResetSelectorEnemy();

        Regeneration.StopHealthRegeneration();
        Regeneration.StopManaRegeneration();

        base.Death();
        collider.enabled = false;
        Animator.Death();
        deadTimes++;
    }
    public int DeadTimes
    {
        get{ return deadTimes; }
    }
    /// <summary>
    /// After 5 s the object is deactivated only if still dead, so a respawn in that window keeps it
    /// active.
    /// </summary>
    protected override IEnumerator WaitAndDestroyObject()
    {
        yield return new WaitForSeconds(5f);
        if (IsDeath)
            gameObject.SetActive(false);
    }
    /* Base event method */
    public override void KilledEnemy()
    {
        if(OnKill != null)
            OnKill(this);
    }
    #endregion
    
    #region Movement
    /// <summary>
    /// Found on this object; Agent is searched from this object up through its parents.
    /// </summary>
    public virtual HeroAnimation Animator 
    { 
        get { return animator ?? (animator = GetComponent<HeroAnimation>()); } 
    }
    public virtual HeroMovementAgent Agent
    {
        get { return agent ?? (agent = GetComponentInParent<HeroMovementAgent>()); }
    }
    public bool ManualLockMove{get; set;}
    public bool ManualLockRotation{get; set;}
    /// <summary>
    /// Only Idle or Walk animation states allow movement, and the manual lock overrides both.
    /// </summary>
    public override bool CanMove
    {
        get
        {
            return (Animator.CurrentState.Equals(State.Idle) ||
                   Animator.CurrentState.Equals(State.Walk)) &&
                   !ManualLockMove;
        }
    }
    /// <summary>
    /// Breaks any attack animation, drops the pursuit aim and writes the point into the Mind memory
    /// key "pointOfMovement".
    /// </summary>
    protected virtual void SetTouchedDestination(Vector3 walkablePosition)
    {
        Animator.BreakAttack();
        ClearAimOfPersecution();
        Mind.Memory.SetItem("pointOfMovement", walkablePosition);
    }
    /// <summary>
    /// Kept in Mind memory rather than a field; the setter also passes the value, null included, to
    /// EnemyManager selection.
    /// </summary>
    public override GamePerson AimOfPersecution
    {
        get
        {
            return Mind.Memory.GetItem<GamePerson>("aimOfPersecution");
        }
        protected set
        {
            Mind.Memory.SetItem("aimOfPersecution", value);
            EnemyManager.Instance.SelectEnemy(value);
        }
    }
    /// <summary>
    /// True only when the target changes and the base class accepts it. Re-aiming at the same
    /// target returns false but still clears the movement point and attack aim keys. A switch
    /// detaches the old death handler and restarts the Mind.
    /// </summary>
    public override bool SetAimOfPersecution(GamePerson target)
    {
        if (target == null || target.IsDeath)
            return false;
        bool result = false;
        if (AimOfPersecution != target)
        {
            if(AimOfPersecution != null)
            {
                AimOfPersecution.OnDeath -= AimOfPersecutionDeath;
                Mind.Restart();
            }
            AimOfPersecution = target;
            target.OnDeath -= AimOfPersecutionDeath;
            target.OnDeath += AimOfPersecutionDeath;
            result = base.SetAimOfPersecution(target);
        }
        Mind.Memory.SetItem("pointOfMovement", null);
        Mind.Memory.SetItem("aimOfAttack", null);
        return result;
    }
    /// <summary>
    /// Always detaches itself, but clears the aim only if this person is still the current aim.
    /// </summary>
    void AimOfPersecutionDeath(GamePerson person)
    {
        person.OnDeath -= AimOfPersecutionDeath;
        if(AimOfPersecution == person)
            ClearAimOfPersecution();
    }
    /// <summary>
    /// Does nothing without an aim. Otherwise the movement point is set to the current position, so
    /// the hero holds its place, and the Mind restarts.
    /// </summary>
    protected void ClearAimOfPersecution()
    {
        if (AimOfPersecution != null)
        {
            AimOfPersecution.OnDeath -= AimOfPersecutionDeath;
            AimOfPersecution = null;
            Mind.Memory.SetItem("pointOfMovement", Position);
            Mind.Restart();
        }
    }
    /// <summary>
    /// Pursuit is dropped only when the agent's blink succeeds.
    /// </summary>
    public bool BlinkTo(Vector3 position)
    {
        if(Agent.BlinkTo(position))
        {
            ClearAimOfPersecution();
            return true;
        }
        return false;
    }
    /// <summary>
    /// LastTarget is always cleared. When paused, or when the agent rejects the destination, the
    /// base MoveTo is skipped and the agent's existing destination is returned.
    /// </summary>
    public override Vector3 MoveTo(Vector3 position, float moveSpeed)
    {
        LastTarget = null;
        if(!isPaused && Agent.MoveToWalkableDestination(position))
        {
            Agent.Speed = moveSpeed;
            return base.MoveTo(Agent.Destination, moveSpeed);
        }
        return Agent.Destination;
    }
    /// <summary>
    /// Priority: pursuit aim, returned even when the list is empty; then last target; then the
    /// living last aggressor; then the nearest target.
    /// </summary>
    public override GamePerson GetMovementTarget(List<GamePerson> targets)
    {
        if(AimOfPersecution != null)
            return AimOfPersecution;
        if(targets == null || targets.Count == 0)
            return null;
        if(IsValidLastTarget && targets.Contains(LastTarget))
            return LastTarget;
        if(lastAggressor != null && !lastAggressor.IsDeath && targets.Contains(lastAggressor))
            return lastAggressor;
        GamePerson result = GetNearestTarget(targets);
        if(result == null)
            UnityDebugging.Debugging.DebugLogWarning("New target is null");
        return result;
    }
    /// <summary>
    /// Skipped while paused or already stopped; otherwise the movement point becomes the agent
    /// proxy's position.
    /// </summary>
    public override void StopMovement()
    {
        if(!isPaused && !Agent.CurrentMoveState.Equals(BaseMovementAgent.State.Stopped))
        {
            ClearAimOfPersecution();
            Agent.Stop();
            Mind.Memory.SetItem("pointOfMovement", Agent.Proxy.position);
        }
    }
    #endregion

    #region Input events
    /// <summary>
    /// The touch is snapped to the nearest walkable perimeter cell; if none is found, the touch is
    /// ignored.
    /// </summary>
    protected virtual void TouchedToPoint(Vector3 position)
    {
        if(IsDeath || GameManager.IsGameOver) return;
        Cell node = InputManager.Instance.WorldGrid.GetNearestWalkablePerimeterCell(position, Vector3.zero, AttributeMask.All, false);
        if(node != null)
        {
            SetTouchedDestination(node.position);
            if (OnSetTouchDestination != null)
                OnSetTouchDestination(this, node.position, MoveSpeed);
        }
    }
    /// <summary>
    /// Two checks. First, the touched object itself on the enemy layer; second, if it has a parent,
    /// a GamePerson found from it upward. For an enemy with a parent both checks can hit, but the
    /// second SetAimOfPersecution on the same target returns false, so OnSetTouchTarget fires once.
    /// </summary>
    protected void TouchedToTheObject(GameObject go)
    {
        if(IsDeath || GameManager.IsGameOver) return;
        if(go.layer == InputManager.Instance.LayerEnemy)
        {
            GamePerson enemy = go.GetComponent<GamePerson>();
            if(SetAimOfPersecution(enemy))
                if (OnSetTouchTarget != null)
                    OnSetTouchTarget(this, enemy);
        }
        if (go.transform.parent != null)
        {
            GamePerson enemy = go.GetComponentInParent<GamePerson>();
            if (enemy != null && enemy.gameObject.layer == InputManager.Instance.LayerEnemy && SetAimOfPersecution(enemy))
            {
                if (OnSetTouchTarget != null)
                    OnSetTouchTarget(this, enemy);
            }
        }
    }
    /// <summary>
    /// Each handler is removed before it is added, so calling this repeatedly leaves one
    /// subscription per event.
    /// </summary>
    public void ListenInput()
    {
        InputManager.Instance.OnTouchedToPointEvent -= TouchedToPoint;
        InputManager.Instance.OnTouchedToPointEvent += TouchedToPoint;
        
        InputManager.Instance.OnTouchedToObjectEvent -= TouchedToTheObject;
        InputManager.Instance.OnTouchedToObjectEvent += TouchedToTheObject;
    }
    public void DontListenInput()
    {
        InputManager.Instance.OnTouchedToPointEvent -= TouchedToPoint;
        InputManager.Instance.OnTouchedToObjectEvent -= TouchedToTheObject;
    }
    #endregion

    #region Displayed Effect
    /// <summary>
    /// One list instance reused and refilled by UpdateDisplayedEffects, so the DisplayedEffects
    /// reference stays the same.
    /// </summary>
    private List<IDisplayedEffect> displayedEffects = new List<IDisplayedEffect>();
    public List<IDisplayedEffect> DisplayedEffects
    {
        get{ return displayedEffects;}
    }
    /// <summary>
    /// Rebuilt from scratch each time, in order: abilities, then active effects, then boosts.
    /// </summary>
    void UpdateDisplayedEffects()
    {
        displayedEffects.Clear();
        FindEffects(Abilities);
        FindEffects(Effects);
        FindEffects(Boosts);
        if(OnUpdateDisplayedEffects != null)
            OnUpdateDisplayedEffects(this);
    }
    /// <summary>
    /// Adds only elements that implement IDisplayedEffect and skips the rest.
    /// </summary>
    void FindEffects(object[] array)
    {
        foreach(object obj in array)
            if(obj is IDisplayedEffect)
                displayedEffects.Add((IDisplayedEffect)obj);
    }
    /// <summary>
    /// The coroutine is started by its method name, passing the effect as its single argument.
    /// </summary>
    protected virtual void ActivateEffect(ParticleSystem effect)
    {
        StartCoroutine("ActivateEffectCoroutine", effect);
    }
    /// <summary>
    /// The particle system is set up from the matching ability when one exists, and played either
    /// way.
    /// </summary>
    protected virtual void ActivateEffect(AbilitiesParticleSystem effect)
    {
        IAbility findedAbility = AbilitiesContainer.GetAbility(effect.AbilityID);
        if(findedAbility != null)
            effect.SettingUPSystem(findedAbility);
        effect.Play();
    }
    protected virtual IEnumerator ActivateEffectCoroutine(ParticleSystem effect)
    {
        effect.Play();
        // Waits the system's duration plus an extra 0.1 s before stopping it.
        yield return new WaitForSeconds(effect.duration + ROTATE_FACTOR);
        effect.Stop();
    }
    #endregion
}
