/*
 * Connects this client's game objects to a networked cooperative session. Start subscribes to
 * RequestManager network events, which spawn, destroy, move, damage and update persons driven from
 * the other side. It also subscribes to local manager and person events, whose changes are
 * reported back through RequestManager. Four dictionaries keyed by person id (altars, heroes,
 * allies, enemies) act as the shared registry. Most handlers look an id up there and check its
 * control type, so server-controlled objects take values from the network and locally simulated
 * ones send theirs out. A timer that re-arms itself batches changed positions, and OnDestroy drops
 * the static subscriptions and destroys that timer.
 */
using ProtoSerializableClasses;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityDebugging;

/// <summary>
/// Teardown ends with base.OnDestroy, so the singleton base class gets its own cleanup after every
/// subscription here is removed.
/// </summary>
public class CooperativeModeManager : SingletonMonoBehaviour<CooperativeModeManager> {

    [SerializeField]
    private Route                               route;
    [SerializeField]
    private SpawnPoint                          spawnPoint;
    [SerializeField]
    private AltarHero                           altar;

    /// <summary>
    /// Created on first use by SendPositionTimer; OnDestroy destroys it through this field.
    /// </summary>
    private Timer                               sendPositionTimer;
    [SerializeField]
    private float                               sendPositionInterval = 0.25f;

    /// <summary>
    /// Last position record sent for each person id. SendPositions reuses an entry and resends it
    /// only when its Update call returns true, so persons that have not changed are left out of the
    /// batch.
    /// </summary>
    private List<ProtoPersonPosition>           sendedPositions = new List<ProtoPersonPosition>();

    /// <summary>
    /// Registry keyed by person id; Add is used for inserts, so a second insert under the same id
    /// throws instead of replacing.
    /// </summary>
    private Dictionary<int, AltarHero>          altars      = new Dictionary<int, AltarHero>();
    /// <summary>
    /// Heroes spawned by this client through HeroManager; their state is reported to the network.
    /// </summary>
    private Dictionary<int, Hero>               heroes      = new Dictionary<int, Hero>();
    /// <summary>
    /// Heroes spawned from network data in NeedSpawnAllyHero; their state is applied from the
    /// network.
    /// </summary>
    private Dictionary<int, Ally>               allies      = new Dictionary<int, Ally>();
    /// <summary>
    /// Every enemy created through EnemyManager, both server-controlled and client-controlled.
    /// </summary>
    private Dictionary<int, Enemy>              enemies     = new Dictionary<int, Enemy>();

    /// <summary>
    /// Lazily asks TimerManager for a timer on this game object; later reads return the same
    /// instance.
    /// </summary>
    private Timer SendPositionTimer {

        get {
            return sendPositionTimer
                ?? (sendPositionTimer = TimerManager.Instance.GetTimer(gameObject, false));
        }
    }

    public static event Action<PersonInfo> OnOpponentPersonCreatedOnMap;
    public static event Action<PersonInfo[]> OnOpponentPersonsPositionChangedOnMap;
    public static event Action<PersonInfo> OnOpponentPersonDestroyedOnMap;

    public static event Action<PersonInfo> OnAllyHeroHealthChanged;
    public static event Action<PersonInfo> OnAllyHeroManaChanged;
    public static event Action<PersonInfo> OnAllyHeroExperienceChanged;
    public static event Action<PersonInfo> OnAllyHeroLevelChanged;
    public static event Action<PersonInfo> OnOpponentHeroHealthChanged;
    public static event Action<PersonInfo> OnOpponentAltarHeroHealthChanged;
    public static event Action<PersonInfo> OnOpponentHeroManaChanged;
    public static event Action<PersonInfo> OnOpponentHeroExperienceChanged;
    public static event Action<PersonInfo> OnOpponentHeroLevelChanged;

    /// <summary>
    /// Does nothing while RequestManager.GameId is null. Otherwise it waits for OnStartGame and
    /// tells the server this client is ready.
    /// </summary>
    public void InitStartGameSession() {
        if (RequestManager.GameId != null) {

            // Removing before adding keeps StartGame subscribed once even if this method is called
            // more than once.
            RequestManager.OnStartGame -= StartGame;
            RequestManager.OnStartGame += StartGame;

            RequestManager.Instance.ReadyToStart((int)RequestManager.GameId);
        }
    }

    /// <summary>
    /// Unsubscribes itself first, so a repeated OnStartGame does not start the game twice.
    /// </summary>
    private void StartGame() {
        RequestManager.OnStartGame -= StartGame;
        GameManager.Instance.StartGame();
    }

    /// <summary>
    /// Wires every network and local event before InitStartGameSession sends the ready signal, so
    /// spawn requests that answer it already find their handlers.
    /// </summary>
    void Start() {

        #region Init

        RequestManager.OnNeedSpawnMainBase += InitAltar;
        RequestManager.OnNeedSpawnMainHero += CanSpawnHero;
        RequestManager.OnNeedSpawnAllyHero += NeedSpawnAllyHero;
        RequestManager.OnNeedDestroyAllyHero += NeedDestroyAllyHero;
        RequestManager.OnNeedSpawnEnemy += NeedSpawnEnemy;
        RequestManager.OnNeedDestroyEnemy += NeedDestroyEnemy;

        RequestManager.OnNeedSetAttackTarget += NeedSetAttackTarget;
        RequestManager.OnNeedSetAimOfPersecution += NeedSetAimOfPersecution;
        RequestManager.OnNeedSetMoveTo += NeedSetMoveTo;

        RequestManager.OnGameServerChanged += SetGameServer;

        RequestManager.OnNeedCreatePersonOnMap += NeedCreatePersonOnMap;
        RequestManager.OnNeedDestroyPersonOnMap += NeedDestroyPersonOnMap;
        RequestManager.OnNeedUpdatePositions += NeedUpdatePositions;

        RequestManager.OnNeedAddEffect += NeedAddEffect;
        RequestManager.OnNeedRemoveEffect += NeedRemoveEffect;

        RequestManager.OnAttackResult += ShowAttackResult;
        RequestManager.OnNeedSetDamage += NeedSetDamage;
        RequestManager.OnNeedPlayAttackAnimation += NeedPlayAttackAnimation;
        RequestManager.OnNeedApplyHeroAbility += NeedApplyHeroAbility;
        RequestManager.OnUpdateHealthValue += UpdateHealthValue;
        RequestManager.OnUpdateManaValue += UpdateManaValue;

        RequestManager.OnYouAreWin += WinGame;
        RequestManager.OnYouAreLose += LoseGame;

        // A respawn goes through the same HeroCreated path as a first spawn.
        HeroManager.OnHeroSpawned += HeroCreated;
        HeroManager.OnHeroRespawned += HeroCreated;
        HeroManager.OnHeroKilled += HeroKilled;

        EnemyManager.OnEnemySpawned += EnemyCreated;
        EnemyManager.OnEnemyKilled += EnemyKilled;

        AttackManager.OnNeedSendDamage += SendDamage;

        AbilitiesManager.OnAbilityAnimationStarted += ActivateHeroAbility;
        #endregion

        // The tick handler is attached after the timer starts; SendPositions detaches and
        // reattaches itself on each tick.
        SendPositionTimer.StartTimer(sendPositionInterval);
        SendPositionTimer.OnTimeOutTick += SendPositions;

        GameManager.OnLeaveGameSession += LeaveGame;
        GameManager.OnGameOver += GameOver;

        GamePersonInfoPanelControl.OnShowInfo += NeedShowAttackResult;

        // Called last so the ready request goes out only after all handlers are in place.
        InitStartGameSession();
    }

    /// <summary>
    /// The altar is server-controlled when this client is the game server and client-controlled
    /// otherwise. It is registered under the id the network sends.
    /// </summary>
    private void InitAltar(int personId) {

        altar.ControlType = (RequestManager.CooperativeSettings.IsGameServer == true ? ControlTypeEnum.Server : ControlTypeEnum.Client);

        altar.PersonId = personId;
        // Throws if the same id is sent twice, because Dictionary.Add does not overwrite.
        altars.Add(personId, altar);

        // These are static AltarHero events, so they stay attached until AltarDestroyed or
        // OnDestroy removes them.
        AltarHero.OnAltarHealthChanged += HealthChanged;
        AltarHero.OnAltarDestroyed += AltarDestroyed;
    }

    /// <summary>
    /// Spawning is handed to HeroManager; the hero is registered later, when HeroManager raises
    /// OnHeroSpawned and HeroCreated runs.
    /// </summary>
    private void CanSpawnHero(int uniquePersonId) {
        HeroManager.Instance.SpawnHero(uniquePersonId, null);
    }

    /// <summary>
    /// Builds another player's hero from network data. It instantiates the model template for the
    /// hero type at the sent position, then initialises the Ally with the sent level, experience,
    /// range, speed and abilities.
    /// </summary>
    private void NeedSpawnAllyHero(InProtoSpawnAllyHero allyHeroData) {

        Vector3 spawnPosition = allyHeroData.spawnPosition.position;

        var go = (GameObject)UnityEngine.Object.Instantiate(SelectHeroManager.AllyHeroe((HeroType)allyHeroData.heroType).ModelTemplate,
            spawnPosition, Quaternion.identity);

        var ally = go.GetComponentInChildren<Ally>();
        // Subscribed before Init so HeroAllyCreated sees the spawn. Registration in allies happens
        // there, not in this method.
        ally.OnSpawn += HeroAllyCreated;

        ally.PersonId = allyHeroData.uniquePersonId;
        ally.Position = spawnPosition;
        ally.Init(
            SelectHeroManager.AllyHeroe((HeroType)allyHeroData.heroType).HeroParameters,
            allyHeroData.level,
            allyHeroData.experience,
            allyHeroData.visualRange,
            allyHeroData.spawnPosition.moveSpeed,
            spawnPosition);
        ally.InitAbilities(SelectHeroManager.AllyHeroe((HeroType)allyHeroData.heroType).AbilitiesKey, allyHeroData.abilitiesData);
    }

    /// <summary>
    /// Unknown ids are logged and ignored. The entry is not removed here; HeroAllyKilled removes it
    /// when the ally raises OnDeath.
    /// </summary>
    private void NeedDestroyAllyHero(int personId) {
        if (allies.ContainsKey(personId) == false) {
            Debugging.DebugLogError("NeedDestroyAllyHero doesn't contains key", personId);
            return;
        }
        allies[personId].KillSelf();
    }

    /// <summary>
    /// Rebuilds an enemy from a comma-separated enemyData string, using fields 1 to 3 to look up
    /// the enemy in WavePreset.
    /// </summary>
    private void NeedSpawnEnemy(InProtoSpawnEnemy data) {

        Debug.Log(data.enemyData);

        // The appended comma keeps a trailing empty field. For "a,5,b,1.5" the split gives
        // ["a","5","b","1.5",""], and for the shorter "a,5,b" it gives ["a","5","b",""], so
        // temp[3] is an empty string there rather than an out-of-range index.
        var temp = (data.enemyData + ",").Split(',');

        WavesPack.EnemyData ed = WavePreset.GetEnemy(Helper.ConvertToInt(temp[1]), temp[2], Helper.ConvertToFloat(temp[3]));

        // A lookup that finds no enemy is dropped without logging.
        if (ed == null) {
            return;
        }

        ed.InitCoef(data.parametersCoef);

        // This method does not add the enemy to enemies; EnemyCreated does that through
        // EnemyManager.OnEnemySpawned.
        var enemy = EnemyManager.Instance.CreateEnemy(ed.Template);
        enemy.PersonId = data.uniquePersonId;
        // Control type reflects the server role at spawn time; SetGameServer reassigns it if the
        // role changes later.
        enemy.ControlType = RequestManager.CooperativeSettings.IsGameServer ? ControlTypeEnum.Server : ControlTypeEnum.Client;

        enemy.DropChestId = ed.ChestId;

        enemy.Init(
            ed.Preferences,
            ed.Costs,
            ed.VisualRange,
            Route.GetRoute(ed.Group),
            SpawnPoint.GetSpawnPoint(ed.Group).GetSpawnPosition(),
            CastsManager.Instance.GetCasts(ed.CastIds));
    }

    /// <summary>
    /// Unknown ids are logged and ignored. The registry entry is removed by EnemyKilled once the
    /// enemy dies.
    /// </summary>
    private void NeedDestroyEnemy(int personId) {
        if (enemies.ContainsKey(personId) == false) {
            Debugging.DebugLogError("NeedDestroyEnemy doesn't contains key", personId);
            return;
        }
        Debugging.DebugLogError("+++!!!!!", "NeedDestroyEnemy DESTROY", personId, "!!!!!+++");
        enemies[personId].KillSelf();
    }

    /// <summary>
    /// Only registered enemies are switched; the altar and the heroes keep the control type they
    /// were given.
    /// </summary>
    private void SetGameServer(bool iAmGameServer) {
        foreach (var enemyPair in enemies) {
            enemyPair.Value.ControlType = iAmGameServer ? ControlTypeEnum.Server : ControlTypeEnum.Client;
        }
    }

    /// <summary>
    /// Detaches the static altar events on the first destruction. The base destruction is reported
    /// only from the side that does not have the altar server-controlled, with an empty log array.
    /// </summary>
    private void AltarDestroyed(AltarHero body) {

        AltarHero.OnAltarHealthChanged -= HealthChanged;
        AltarHero.OnAltarDestroyed -= AltarDestroyed;

        if (body.IsServerControlled == true) {
            return;
        }

        RequestManager.Instance.BaseDestroyed(new ProtoLogInfo[0]);
    }

    /// <summary>
    /// Serves both spawn and respawn. Each handler is removed before it is added, so a respawned
    /// hero is never subscribed twice.
    /// </summary>
    private void HeroCreated(Hero hero) {

        hero.OnHealthChanged -= HealthChanged;
        hero.OnHealthChanged += HealthChanged;

        hero.OnManaChanged -= ManaChanged;
        hero.OnManaChanged += ManaChanged;

        hero.OnLevelChanged -= LevelChanged;
        hero.OnLevelChanged += LevelChanged;

        hero.OnLastTargetChanged -= AttackTargetChanged;
        hero.OnLastTargetChanged += AttackTargetChanged;

        hero.OnStartAttackAnimation -= PlayAttackAnimation;
        hero.OnStartAttackAnimation += PlayAttackAnimation;

        hero.OnSetTouchTarget -= AimOfPersecutionChanged;
        hero.OnSetTouchTarget += AimOfPersecutionChanged;

        hero.OnSetTouchDestination -= MoveToChanged;
        hero.OnSetTouchDestination += MoveToChanged;

        // HeroKilled must have removed the id before a respawn reuses it, or Add throws.
        heroes.Add(hero.PersonId, hero);

        // Sends the hero's full starting state so the other side can build its copy as an ally.
        RequestManager.Instance.HeroSpawned(hero.PersonId, hero.Type, hero.Health, hero.Mana, hero.Experience, hero.Level, hero.Position,
            hero.MoveSpeed, hero.VisualRange, hero.AbilityData);
    }

    /// <summary>
    /// Mirrors HeroCreated: detaches every per-hero handler, removes the registry entry and reports
    /// the death.
    /// </summary>
    private void HeroKilled(Hero hero) {

        hero.OnHealthChanged -= HealthChanged;
        hero.OnManaChanged -= ManaChanged;
        hero.OnLevelChanged -= LevelChanged;
        hero.OnLastTargetChanged -= AttackTargetChanged;
        hero.OnStartAttackAnimation -= PlayAttackAnimation;
        hero.OnSetTouchTarget -= AimOfPersecutionChanged;
        hero.OnSetTouchDestination -= MoveToChanged;

        heroes.Remove(hero.PersonId);
        RequestManager.Instance.HeroDead(hero.PersonId);
    }

    /// <summary>
    /// Raised by the Ally's OnSpawn. It registers the ally, subscribes to its death and passes it
    /// on to HeroManager.
    /// </summary>
    private void HeroAllyCreated(GamePerson heroAlly) {
        var ally = (Ally)heroAlly;
        ally.OnDeath += HeroAllyKilled;

        allies.Add(ally.PersonId, ally);
        HeroManager.Instance.AllySpawned(ally);
    }

    /// <summary>
    /// Detaches itself, unregisters the ally and passes it on to HeroManager, so a later spawn with
    /// the same id can be added again.
    /// </summary>
    private void HeroAllyKilled(GamePerson heroAlly) {
        var ally = (Ally)heroAlly;
        ally.OnDeath -= HeroAllyKilled;

        allies.Remove(ally.PersonId);

        HeroManager.Instance.AllyKilled(ally);
    }

    /// <summary>
    /// Enemies report only health, target, attack animation and move destination; mana and level
    /// are not tracked for them.
    /// </summary>
    private void EnemyCreated(Enemy enemy) {
        enemy.OnHealthChanged -= HealthChanged;
        enemy.OnHealthChanged += HealthChanged;

        enemy.OnLastTargetChanged -= AttackTargetChanged;
        enemy.OnLastTargetChanged += AttackTargetChanged;

        enemy.OnStartAttackAnimation -= PlayAttackAnimation;
        enemy.OnStartAttackAnimation += PlayAttackAnimation;

        enemy.OnMoveToChanged -= MoveToChanged;
        enemy.OnMoveToChanged += MoveToChanged;

        enemies.Add(enemy.PersonId, enemy);
    }

    /// <summary>
    /// The registry entry is always removed. The death goes to the network only from the side where
    /// the enemy is not server-controlled, so a server-controlled copy does not report it.
    /// </summary>
    private void EnemyKilled(Enemy enemy) {
        enemy.OnHealthChanged -= HealthChanged;
        enemy.OnLastTargetChanged -= AttackTargetChanged;
        enemy.OnStartAttackAnimation -= PlayAttackAnimation;
        enemy.OnMoveToChanged -= MoveToChanged;

        enemies.Remove(enemy.PersonId);
        if (enemy.IsServerControlled == true) {
            return;
        }
        RequestManager.Instance.EnemyDead(enemy.PersonId);
    }

    private void NeedCreatePersonOnMap(InProtoNeedCreatePersonOnMap data) {
    }

    private void NeedDestroyPersonOnMap(InProtoNeedDestroyPersonOnMap data) {
    }

    /// <summary>
    /// Applies incoming positions. Allies always take them, enemies only when server-controlled, so
    /// a locally simulated enemy ignores echoes of its own position. Ids in neither registry are
    /// skipped silently.
    /// </summary>
    private void NeedUpdatePositions(ProtoPersonPosition[] personPositionList) {

        for (int i = 0; i < personPositionList.Length; i++) {

            if (allies.ContainsKey(personPositionList[i].personId) == true) {
                allies[personPositionList[i].personId].Agent.UpdateProxyPosition(personPositionList[i].position, personPositionList[i].moveSpeed,
                    personPositionList[i].currentMoveSpeed);
            }
            else if (enemies.ContainsKey(personPositionList[i].personId) == true) {
                if (enemies[personPositionList[i].personId].IsServerControlled == true) {
                    enemies[personPositionList[i].personId].Agent.UpdateProxyPosition(personPositionList[i].position, personPositionList[i].moveSpeed,
                        personPositionList[i].currentMoveSpeed);
                }
            }
        }
    }

    /// <summary>
    /// Detaches itself at entry and reattaches only while the game is not over. A tick never leaves
    /// two subscriptions, and the chain stops once the game ends.
    /// </summary>
    void SendPositions(Timer t) {

        t.OnTimeOutTick -= SendPositions;

        List<ProtoPersonPosition> list = new List<ProtoPersonPosition>();

        // Every local hero is a candidate; among enemies, only client-controlled ones are
        // considered below.
        foreach (KeyValuePair<int, Hero> hero in heroes) {
            // Linear search through sendedPositions. When a person has no entry yet, a new record
            // is created and always sent on that tick.
            ProtoPersonPosition sendedPerson = sendedPositions.Find(p => p.personId == hero.Value.PersonId);
            if (sendedPerson != null) {
                // Only records whose Update returns true join the batch; unchanged persons are
                // skipped.
                if (sendedPerson.Update(hero.Value.Agent.ProxyPosition, hero.Value.Agent.Speed,
                    hero.Value.Agent.CurrentSpeed) == true) {
                    list.Add(sendedPerson);
                }
                continue;
            }
            var newPerson = new ProtoPersonPosition(hero.Value.PersonId,
                hero.Value.Agent.ProxyPosition, hero.Value.Agent.Speed,
                    hero.Value.Agent.CurrentSpeed);
            sendedPositions.Add(newPerson);
            list.Add(newPerson);
        }

        foreach (KeyValuePair<int, Enemy> enemy in enemies) {
            if ((enemy.Value.IsClientControlled == true)) {
                ProtoPersonPosition sendedPerson = sendedPositions.Find(p => p.personId == enemy.Value.PersonId);
                if (sendedPerson != null) {
                    if (sendedPerson.Update(enemy.Value.Agent.ProxyPosition, enemy.Value.Agent.Speed,
                     enemy.Value.Agent.CurrentSpeed) == true) {
                        list.Add(sendedPerson);
                    }
                    continue;
                }
                var newPerson = new ProtoPersonPosition(enemy.Value.PersonId,
                    enemy.Value.Agent.ProxyPosition, enemy.Value.Agent.Speed,
                     enemy.Value.Agent.CurrentSpeed);
                sendedPositions.Add(newPerson);
                list.Add(newPerson);
            }
        }

        // Nothing is sent when no tracked person has changed.
        if (list.Count > 0) {
            RequestManager.Instance.UpdatePositions(list.ToArray());
        }

        if (GameManager.IsGameOver == false) {
            t.StartTimer(sendPositionInterval);
            t.OnTimeOutTick += SendPositions;
        }

        list.Clear();
    }

    private void NeedAddEffect(InProtoAddEffect data) {
    }

    private void NeedRemoveEffect(InProtoRemoveEffect data) {
    }

    /// <summary>
    /// Checks in a fixed order: a server-controlled altar, then any ally, then a server-controlled
    /// enemy. A client-controlled enemy or altar falls through to the error log, because its health
    /// is owned locally.
    /// </summary>
    private void UpdateHealthValue(InProtoUpdateHealthValue data) {
        if (altars.ContainsKey(data.personId) && altars[data.personId].IsServerControlled == true) {
            altars[data.personId].TrySetHealth(data.currentValue);
            return;
        }
        if (allies.ContainsKey(data.personId)) {
            allies[data.personId].TrySetHealth(data.currentValue);
            return;
        }
        if (enemies.ContainsKey(data.personId) && enemies[data.personId].IsServerControlled == true) {
            enemies[data.personId].TrySetHealth(data.currentValue);
            return;
        }

        Debugging.DebugLogError("UpdateHealthValue doesn't contains key", data.personId);

        Debug.LogError("OVERHEAD REQUEST");
    }

    /// <summary>
    /// Only allies take mana from the network; any other id is logged.
    /// </summary>
    private void UpdateManaValue(InProtoUpdateManaValue data) {
        if (allies.ContainsKey(data.personId)) {
            allies[data.personId].TrySetMana(data.currentValue);
            return;
        }

        Debugging.DebugLogError("UpdateManaValue doesn't contains key", data.personId);
        Debug.LogError("OVERHEAD REQUEST");
    }

    /// <summary>
    /// Applies a network level to an ally; ids not found in allies are logged.
    /// </summary>
    private void UpdateLevelValue(InProtoUpdateLevelValue data) {

        if (allies.ContainsKey(data.personId)) {
            allies[data.personId].SetLevel(data.currentValue);
            return;
        }

        Debugging.DebugLogError("UpdateLevelValue doesn't contains key", data.personId);
        Debug.LogError("OVERHEAD REQUEST");
    }

    /// <summary>
    /// Shared by altars, heroes and enemies. Only locally controlled persons found in one of those
    /// three registries are reported, so allies, whose health comes from the network, are never
    /// echoed back.
    /// </summary>
    private void HealthChanged(GamePerson person, int health, int maxHealth) {

        if (person.IsServerControlled == true) {
            return;
        }

        if (altars.ContainsKey(person.PersonId) == false
            && heroes.ContainsKey(person.PersonId) == false
                && enemies.ContainsKey(person.PersonId) == false) {
            return;
        }

        RequestManager.Instance.ChangeHealth(person.PersonId, health, maxHealth);
    }

    /// <summary>
    /// Only registered local heroes report mana.
    /// </summary>
    private void ManaChanged(GamePerson person, int mana, int maxMana) {

        if (person.IsServerControlled == true) {
            return;
        }

        if (heroes.ContainsKey(person.PersonId) == false) {
            return;
        }

        RequestManager.Instance.ChangeMana(person.PersonId, mana, maxMana);
    }

    /// <summary>
    /// Only registered local heroes report level changes.
    /// </summary>
    private void LevelChanged(GamePerson person, int level) {

        if (person.IsServerControlled == true) {
            return;
        }

        if (heroes.ContainsKey(person.PersonId) == false) {
            return;
        }

        RequestManager.Instance.ChangeLevel(person.PersonId, level);
    }

    /// <summary>
    /// An ally may target any registered enemy. A server-controlled enemy may target an altar, a
    /// hero or an ally, checked in that order. Any other pair is logged.
    /// </summary>
    private void NeedSetAttackTarget(InProtoSetAttackTarget data) {

        if (allies.ContainsKey(data.personId) && enemies.ContainsKey(data.targetId)) {
            allies[data.personId].SetAttackTarget(enemies[data.targetId]);
            return;
        }

        if (enemies.ContainsKey(data.personId) && enemies[data.personId].IsServerControlled == true) {
            if (altars.ContainsKey(data.targetId)) {
                enemies[data.personId].SetAttackTarget(altars[data.targetId]);
                return;
            }
            if (heroes.ContainsKey(data.targetId)) {
                enemies[data.personId].SetAttackTarget(heroes[data.targetId]);
                return;
            }
            if (allies.ContainsKey(data.targetId)) {
                enemies[data.personId].SetAttackTarget(allies[data.targetId]);
                return;
            }
        }

        Debugging.DebugLogError("NeedSetAttackTarget doesn't contains key");
        Debug.LogError("OVERHEAD REQUEST");
    }

    /// <summary>
    /// Same rules and target order as NeedSetAttackTarget, applied to the pursuit target.
    /// </summary>
    private void NeedSetAimOfPersecution(InProtoSetAimOfPersecution data) {

        if (allies.ContainsKey(data.personId) && enemies.ContainsKey(data.targetId)) {
            allies[data.personId].SetAimOfPersecution(enemies[data.targetId]);
            return;
        }

        if (enemies.ContainsKey(data.personId) && enemies[data.personId].IsServerControlled == true) {
            if (altars.ContainsKey(data.targetId)) {
                enemies[data.personId].SetAimOfPersecution(altars[data.targetId]);
                return;
            }
            if (heroes.ContainsKey(data.targetId)) {
                enemies[data.personId].SetAimOfPersecution(heroes[data.targetId]);
                return;
            }
            if (allies.ContainsKey(data.targetId)) {
                enemies[data.personId].SetAimOfPersecution(allies[data.targetId]);
                return;
            }
        }

        Debugging.DebugLogError("NeedSetAttackTarget doesn't contains key");
        Debug.LogError("OVERHEAD REQUEST");
    }

    /// <summary>
    /// Shows the message over an ally, or over a server-controlled enemy, with the sent colour
    /// under the "CustomColor" key. Other ids are logged.
    /// </summary>
    private void ShowAttackResult(InProtoAttackResult result) {
        if (allies.ContainsKey(result.personId)) {
            var parameters = new Hashtable();
            parameters.Add("CustomColor", result.color);
            allies[result.personId].TryShowInfo(result.message, parameters);
            return;
        }

        if (enemies.ContainsKey(result.personId) && enemies[result.personId].IsServerControlled == true) {
            var parameters = new Hashtable();
            parameters.Add("CustomColor", result.color);
            enemies[result.personId].TryShowInfo(result.message, parameters);
            return;
        }

        Debugging.DebugLogError("NeedSetAttackTarget doesn't contains key", result.personId);
        Debug.LogError("OVERHEAD REQUEST");
    }

    /// <summary>
    /// Applies damage computed on the other side. The cases are an ally hitting a client-controlled
    /// enemy, and a server-controlled enemy hitting a hero or a client-controlled altar. In each
    /// case the target is the object simulated here.
    /// </summary>
    private void NeedSetDamage(InProtoSetDamage data) {

        if (allies.ContainsKey(data.aggressorId) && enemies.ContainsKey(data.targetId) == true
            && enemies[data.targetId].IsClientControlled == true) {
            AttackManager.Instance.ForceHit(new Damage(allies[data.aggressorId], enemies[data.targetId],
                (DamageTypeEnum)data.damageType, data.amount, null, null));
            return;
        }
        else if (enemies.ContainsKey(data.aggressorId) && enemies[data.aggressorId].IsServerControlled == true) {
            if (heroes.ContainsKey(data.targetId)) {
                AttackManager.Instance.ForceHit(new Damage(enemies[data.aggressorId], heroes[data.targetId],
                     (DamageTypeEnum)data.damageType, data.amount, null, null));
                return;
            }
            if (altars.ContainsKey(data.targetId) && altars[data.targetId].IsClientControlled == true) {
                AttackManager.Instance.ForceHit(new Damage(enemies[data.aggressorId], altars[data.targetId],
                     (DamageTypeEnum)data.damageType, data.amount, null, null));
                return;
            }
        }

        Debugging.DebugLogError("NeedSetAttackTarget doesn't contains key");
        Debug.LogError("OVERHEAD REQUEST");
    }

    /// <summary>
    /// A null target is not sent, so clearing a target is never reported.
    /// </summary>
    private void AttackTargetChanged(GamePerson person, GamePerson newTarget) {

        if (person.IsServerControlled == true) {
            return;
        }

        if (newTarget == null) {
            return;
        }

        // A hero is reported only when it targets an enemy; an enemy only when it targets a hero,
        // an ally or an altar.
        if (heroes.ContainsKey(person.PersonId) == true && enemies.ContainsKey(newTarget.PersonId)) {
            RequestManager.Instance.ChangeAttackTarget(person.PersonId, newTarget.PersonId);
        }
        if (enemies.ContainsKey(person.PersonId) == true
            && (heroes.ContainsKey(newTarget.PersonId) || allies.ContainsKey(newTarget.PersonId)
                || altars.ContainsKey(newTarget.PersonId))) {

            RequestManager.Instance.ChangeAttackTarget(person.PersonId, newTarget.PersonId);
        }
    }

    /// <summary>
    /// Same filtering as AttackTargetChanged, with a return after each send.
    /// </summary>
    private void AimOfPersecutionChanged(GamePerson person, GamePerson newTarget) {

        if (person.IsServerControlled == true) {
            return;
        }

        if (newTarget == null) {
            return;
        }

        if (heroes.ContainsKey(person.PersonId) == true && enemies.ContainsKey(newTarget.PersonId)) {
            RequestManager.Instance.ChangeAimOfPersecution(person.PersonId, newTarget.PersonId);
            return;
        }

        if (enemies.ContainsKey(person.PersonId) == true
            && (heroes.ContainsKey(newTarget.PersonId) || allies.ContainsKey(newTarget.PersonId)
                || altars.ContainsKey(newTarget.PersonId))) {
            RequestManager.Instance.ChangeAimOfPersecution(person.PersonId, newTarget.PersonId);
            return;
        }
    }

    /// <summary>
    /// Forwards hit text shown over a local hero or a locally controlled enemy; server-controlled
    /// targets are skipped.
    /// </summary>
    private void NeedShowAttackResult(GamePerson target, string message, Color color) {

        if (target.IsServerControlled == true) {
            return;
        }

        if (heroes.ContainsKey(target.PersonId) == false && enemies.ContainsKey(target.PersonId) == false) {
            return;
        }

        RequestManager.Instance.AttackHitDone(target.PersonId, message, color);
    }

    private void SuccessfulAttack(DamageInfo damageInfo, float actualDamageAmount) {
    }

    private void UnsuccessfulAttack(DamageInfo damageInfo, float actualDamageAmount) {
    }

    /// <summary>
    /// Sends damage done by locally controlled attackers in two cases: a hero hitting a
    /// server-controlled enemy, or an enemy hitting an ally or a server-controlled altar.
    /// </summary>
    private void SendDamage(Damage damage) {

        if (damage.Aggressor.IsServerControlled == true) {
            return;
        }

        if (heroes.ContainsKey(damage.Aggressor.PersonId) && enemies.ContainsKey(damage.Target.PersonId) && enemies[damage.Target.PersonId].IsServerControlled) {
            RequestManager.Instance.SendDamage(damage.Aggressor.PersonId, damage.Target.PersonId,
                (int)damage.Type, damage.Amount);
        }
        else if (enemies.ContainsKey(damage.Aggressor.PersonId)) {
            // Because && binds tighter than ||, this reads as "is an ally, or is an altar that is
            // server-controlled"; an ally target needs no control check.
            if (allies.ContainsKey(damage.Target.PersonId)
                || altars.ContainsKey(damage.Target.PersonId) && altars[damage.Target.PersonId].IsServerControlled == true) {
                RequestManager.Instance.SendDamage(damage.Aggressor.PersonId, damage.Target.PersonId,
                    (int)damage.Type, damage.Amount);
            }
        }
    }

    private void NeedSetMoveTo(ProtoPersonPosition position) {
    }

    /// <summary>
    /// Sends the new destination of a local hero or locally controlled enemy, with current speed
    /// sent as zero.
    /// </summary>
    private void MoveToChanged(GamePerson person, Vector3 position, float moveSpeed) {

        if (person.IsServerControlled == true) {
            return;
        }

        if (heroes.ContainsKey(person.PersonId) == false && enemies.ContainsKey(person.PersonId) == false) {
            return;
        }

        RequestManager.Instance.UpdateMoveTo(new ProtoPersonPosition(person.PersonId, position, moveSpeed, 0.0f));
    }

    /// <summary>
    /// Has no registry check: any person that is not server-controlled reports its attack
    /// animation.
    /// </summary>
    private void PlayAttackAnimation(GamePerson aggressor, AttackTypeEnum type) {

        if (aggressor.IsServerControlled == true) {
            return;
        }

        RequestManager.Instance.RunAttackAnimation(aggressor.PersonId, type);
    }

    /// <summary>
    /// Plays a network attack animation on an ally, or on an enemy that is not client-controlled;
    /// other ids are logged.
    /// </summary>
    private void NeedPlayAttackAnimation(InProtoPlayAttackAnimation data) {

        if (allies.ContainsKey(data.personId) == true) {
            allies[data.personId].TryPlayAttack((AttackTypeEnum)data.attackType);
            return;
        }

        if (enemies.ContainsKey(data.personId) == true && enemies[data.personId].IsClientControlled == false) {
            enemies[data.personId].TryPlayAttack((AttackTypeEnum)data.attackType);
            return;
        }

        Debugging.DebugLogError("NeedSetAttackTarget doesn't contains key at spawnedAllyHero or spawnedEnemy", data.personId);
        Debug.LogError("OVERHEAD REQUEST");
    }

    private void ActivateHeroAbility(AbilityBase ability, Hero hero) {
    }

    private void NeedApplyHeroAbility(InProtoApplyHeroAbility data) {
    }

    /// <summary>
    /// Stops the timer and detaches its tick, so no more position batches go out after the game
    /// ends, and then sends the player profile.
    /// </summary>
    private void GameOver() {
        SendPositionTimer.StopTimer();
        SendPositionTimer.OnTimeOutTick -= SendPositions;

        Debugging.DebugLog(name, "GameOver()", "You are", GameManager.ResultGame);
        PlayersManager.Instance.SendProfile();
    }

    /// <summary>
    /// Marks the game as won and shows the end panel; the contents of the win message are not read.
    /// </summary>
    private void WinGame(InProtoYouAreWin data) {
        GameManager.Instance.WinGame();
        UIGameManager.Instance.ShowEndGamePanel();
    }

    /// <summary>
    /// Marks the game as lost and shows the end panel.
    /// </summary>
    private void LoseGame() {
        GameManager.Instance.LoseGame();
        UIGameManager.Instance.ShowEndGamePanel();
    }

    /// <summary>
    /// Tells the server this client is leaving the session.
    /// </summary>
    private void LeaveGame() {
        RequestManager.Instance.GameSessionLeave();
    }

    /// <summary>
    /// Removes every static subscription made in Start and InitAltar, so a destroyed manager does
    /// not keep receiving events.
    /// </summary>
    protected override void OnDestroy() {

        // Uses the field rather than the SendPositionTimer property, so teardown does not create a
        // new timer just to destroy it.
        Destroy(sendPositionTimer);

        AltarHero.OnAltarHealthChanged -= HealthChanged;
        AltarHero.OnAltarDestroyed -= AltarDestroyed;

        RequestManager.OnNeedSpawnMainBase -= InitAltar;
        RequestManager.OnNeedSpawnMainHero -= CanSpawnHero;
        RequestManager.OnNeedSpawnAllyHero -= NeedSpawnAllyHero;
        RequestManager.OnNeedDestroyAllyHero -= NeedDestroyAllyHero;
        RequestManager.OnNeedSpawnEnemy -= NeedSpawnEnemy;
        RequestManager.OnNeedDestroyEnemy -= NeedDestroyEnemy;

        RequestManager.OnNeedSetAttackTarget -= NeedSetAttackTarget;
        RequestManager.OnNeedSetAimOfPersecution -= NeedSetAimOfPersecution;
        RequestManager.OnNeedSetMoveTo -= NeedSetMoveTo;

        RequestManager.OnGameServerChanged -= SetGameServer;

        RequestManager.OnNeedCreatePersonOnMap -= NeedCreatePersonOnMap;
        RequestManager.OnNeedDestroyPersonOnMap -= NeedDestroyPersonOnMap;
        RequestManager.OnNeedUpdatePositions -= NeedUpdatePositions;

        RequestManager.OnNeedAddEffect -= NeedAddEffect;
        RequestManager.OnNeedRemoveEffect -= NeedRemoveEffect;

        RequestManager.OnAttackResult -= ShowAttackResult;
        RequestManager.OnNeedSetDamage -= NeedSetDamage;
        RequestManager.OnNeedPlayAttackAnimation -= NeedPlayAttackAnimation;
        RequestManager.OnNeedApplyHeroAbility -= NeedApplyHeroAbility;
        RequestManager.OnUpdateHealthValue -= UpdateHealthValue;
        RequestManager.OnUpdateManaValue -= UpdateManaValue;

        RequestManager.OnYouAreWin -= WinGame;
        RequestManager.OnYouAreLose -= LoseGame;

        HeroManager.OnHeroSpawned -= HeroCreated;
        HeroManager.OnHeroRespawned -= HeroCreated;
        HeroManager.OnHeroKilled -= HeroKilled;

        EnemyManager.OnEnemySpawned -= EnemyCreated;
        EnemyManager.OnEnemyKilled -= EnemyKilled;

        AttackManager.OnNeedSendDamage -= SendDamage;

        AbilitiesManager.OnAbilityAnimationStarted -= ActivateHeroAbility;

        GameManager.OnLeaveGameSession -= LeaveGame;
        GameManager.OnGameOver -= GameOver;

        GamePersonInfoPanelControl.OnShowInfo -= NeedShowAttackResult;

        base.OnDestroy();
    }
}
