/*
 * Owns the player's single hero for a level. It instantiates the selected hero model, initializes
 * it through the CurrentHero setter, and re-raises the hero's own events (move, level, experience,
 * health, mana, attack animation) on static events that other systems subscribe to. GameManager
 * start, pause and resume events drive spawning and the private OnPauseHero/OnResumeHero chains,
 * which hold the Pause/Resume handlers of the live hero. On the hero's death it reports statistics
 * and raises OnHeroKilled. When auto-respawn applies, it hands the hero to RespawnHeroManager with
 * RespawnHero as the callback. Allies from other players sit in a separate list that only the
 * range queries use.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Класс - контроллер героя
/// </summary>
public class HeroManager : SingletonMonoBehaviour<HeroManager>
{
    /// <summary>
    /// Событие возникновения героя на карте
    /// </summary>
    public static event System.Action<Hero> OnHeroSpawned;
    public static event System.Action<Hero> OnHeroRespawned;

    public static event System.Action<Hero> OnHeroKilled;
    public static event System.Action<Hero, Vector3, float> OnHeroMoveToChanged;
    public static event System.Action<Hero, int> OnHeroLevelChanged;
    public static event System.Action<Hero, int, int> OnHeroExperienceChanged;
    public static event System.Action<Hero, int, int> OnHeroHealthChanged;
    public static event System.Action<Hero, int, int> OnHeroManaChanged;
    public static event System.Action<Hero, AttackTypeEnum> OnHeroStartAttackAnimation = null;

    /// <summary>
    /// Default spawn and respawn location. It is used whenever a null position is passed and by the
    /// parameterless SpawnHero, so the code expects it to be assigned.
    /// </summary>
    [SerializeField]
    private Transform spawnPoint = null;

    /// <summary>
    /// Событие приостановки игры
    /// </summary>
    private event System.Action OnPauseHero;

    /// <summary>
    /// Событие возобновления игры
    /// </summary>
    private event System.Action OnResumeHero;

    /// <summary>
    /// Контроллируемый герой
    /// </summary>
    private Hero currentHero = null;

    /// <summary>
    /// Read only in Awake, where true attaches SpawnHero to GameManager.OnStartGame. Changing it
    /// later has no effect; use OnSpawnByStartGame/OffSpawnByStartGame instead.
    /// </summary>
    [SerializeField]
    private bool spawnHeroByStartGameEvent = true;
    /// <summary>
    /// Checked in WasKilledHero; when false, a killed hero is destroyed and no respawn is
    /// scheduled.
    /// </summary>
    [SerializeField]
    private bool autoRespawn = true;

    /// <summary>
    /// Статический список всех типов героев
    /// </summary>
    public static HeroType[] AllHeroTypes
    {
        get
        {
            // Builds a new array of the eight hero types on every read, so callers may modify the
            // result without affecting later reads.
            return new HeroType[] {HeroType.Fox, HeroType.Hawk, HeroType.Lion, 
				HeroType.Salamander, HeroType.Bear, HeroType.Snake, HeroType.Crow, 
				HeroType.Spider };
        }
    }

    public void OnSpawnByStartGame()
    {
        // Removing before adding keeps exactly one subscription even if this is called repeatedly.
        GameManager.OnStartGame -= SpawnHero;
        GameManager.OnStartGame += SpawnHero;
    }

    public void OffSpawnByStartGame()
    {
        GameManager.OnStartGame -= SpawnHero;
    }

    public void OnAutoRespawn()
    {
        autoRespawn = true;
    }

    public void OffAutoRespawn()
    {
        autoRespawn = false;
    }

    /// <summary>
    /// Заспавнить героя
    /// </summary>
    public void SpawnHero(Vector3? spawnPosition)
    {
        // Passes this manager's Unity instance ID as the person id, so the hero is tagged with the
        // manager's ID, not its own object's.
        SpawnHero(GetInstanceID(), spawnPosition);
    }

    /// <summary>
    /// Заспавнить героя с id
    /// </summary>
    public void SpawnHero(int personId, Vector3? spawnPosition)
    {
        // A null position falls back to the scene spawn point.
        Vector3 realSpawnPosition = spawnPosition != null ? spawnPosition.Value : spawnPoint.position;
        // Instantiates the model that SelectHeroManager loads from Resources for the selected
        // hero, so SelectedHero must be set before this runs.
        GameObject itemGO = (GameObject)GameObject.Instantiate(SelectHeroManager.SelectedHero.ModelTemplate, realSpawnPosition, Quaternion.identity);

        // Assigning runs the setter, which initializes parameters, abilities, boosts and items
        // only while no hero is held yet. If one is already held it stays, and the lines below
        // read back that held hero.
        CurrentHero = itemGO.GetComponentInChildren<Hero>();
        CurrentHero.PersonId = personId;

        // Attached here; WasKilledHero detaches these handlers and HeroRespawned reattaches them.
        OnPauseHero += CurrentHero.Pause;
        OnResumeHero += CurrentHero.Resume;

        CurrentHero.Position = realSpawnPosition;

        // HeroRespawned is hooked only after this first Respawn call returns, so anything that
        // call raises through OnRespawn does not reach it.
        CurrentHero.Respawn();
        CurrentHero.OnRespawn += HeroRespawned;

        if (OnHeroSpawned != null)
        {
            OnHeroSpawned(CurrentHero);
        }

        SingletonMonoBehaviour<CameraManager>.Instance.Init(CurrentHero, 0.25f);

        // Each forwarding handler is removed before it is added, so one hero never carries the
        // same handler twice.
        CurrentHero.OnMoveToChanged -= MoveToChanged;
        CurrentHero.OnMoveToChanged += MoveToChanged;

        CurrentHero.OnLevelChanged -= LevelChanged;
        CurrentHero.OnLevelChanged += LevelChanged;

        CurrentHero.OnExperienceChanged -= ExperienceChanged;
        CurrentHero.OnExperienceChanged += ExperienceChanged;

        CurrentHero.OnHealthChanged -= HealthChanged;
        CurrentHero.OnHealthChanged += HealthChanged;

        CurrentHero.OnManaChanged -= ManaChanged;
        CurrentHero.OnManaChanged += ManaChanged;

        CurrentHero.OnStartAttackAnimation -= AttackAnimationStarted;
        CurrentHero.OnStartAttackAnimation += AttackAnimationStarted;

        // Sets the difficulty coefficient from the current hero's level and type; the arguments
        // are not read.
        UpdateDifficultCoef(null, 0);
    }

    /// <summary>
    /// Заспавнить нового героя
    /// </summary>
    private void SpawnHero()
    {
        // Handler for GameManager.OnStartGame; it always spawns at the spawn point.
        SpawnHero(spawnPoint.position);
    }

    public void RespawnHero(Hero hero, Vector3? rebirthPosition)
    {
        // Moves and revives the existing hero instead of instantiating a new one. A null position
        // falls back to the spawn point.
        hero.Position = rebirthPosition != null ? rebirthPosition.Value : spawnPoint.position;
        hero.Respawn();
    }

    /// <summary>
    /// Callback handed to RespawnHeroManager in WasKilledHero. It hides the respawn panel, then
    /// revives the hero at the spawn point.
    /// </summary>
    private void RespawnHero(Hero person)
    {
        SingletonMonoBehaviour<UIGameManager>.Instance.GamePanel.HideRespawnPanel();
        RespawnHero(person, spawnPoint.position);
    }

    /// <summary>
    /// Stays 1 until the first spawn. It is recomputed on spawn and on every level change of the
    /// current hero.
    /// </summary>
    float difficultCoef = 1f;
    public float DificultCoef
    {
        get
        {
            return difficultCoef;
        }
    }

    /// <summary>
    /// Опрашиваем текущего героя
    /// </summary>
    public static Hero CurrentHero
    {
        get
        {
            // Returns null when no manager instance exists, so static callers need not check the
            // singleton first.
            return SingletonMonoBehaviour<HeroManager>.DoesInstanceExist() ? SingletonMonoBehaviour<HeroManager>.Instance.currentHero : null;
        }

        // One-time hero setup. Assignments while a hero is already held, or while no manager
        // exists, are ignored.
        private set
        {
            if (SingletonMonoBehaviour<HeroManager>.DoesInstanceExist())
            {
                if (SingletonMonoBehaviour<HeroManager>.Instance.currentHero == null)
                {
                    CharacterClass characterHero = SelectHeroManager.SelectedHero.HeroParameters;
                    string abilitiesKey = SelectHeroManager.SelectedHero.AbilitiesKey;
                    value.InitParameters(characterHero);
                    value.InitAbilities(abilitiesKey);

                    // Every boost chosen for the game goes to the hero. Then one unit of each
                    // boost the player owns is consumed, and BoostsForGame is replaced by just the
                    // consumed ones. Example: chosen [a, b], player owns only a: the hero gets a
                    // and b, one a is removed from the player, and BoostsForGame becomes [a].
                    List<string> boostsForGame = BoostsManager.BoostsForGame;
                    value.InitBoosts(boostsForGame.ToArray());

                    List<string> boostsForRemoveAfterGame = new List<string>();

                    foreach (string boostId in boostsForGame)
                    {
                        if (SingletonMonoBehaviour<PlayersManager>.Instance.HowManyBoostsIHave(boostId) > 0)
                        {
                            SingletonMonoBehaviour<PlayersManager>.Instance.RemoveBoost(boostId, 1);
                            boostsForRemoveAfterGame.Add(boostId);
                        }
                    }

                    BoostsManager.BoostsForGame = boostsForRemoveAfterGame;

                    // Items are looked up by the hero's type.
                    value.InitThings(SingletonMonoBehaviour<ThingsManager>.Instance.GetHeroThings(value.Type));

                    // Kill and death handlers are attached only here, so only the hero stored by
                    // this setter gets them.
                    value.OnKill += SingletonMonoBehaviour<HeroManager>.Instance.WasKilledEnemy;
                    value.OnDeath += SingletonMonoBehaviour<HeroManager>.Instance.WasKilledHero;

                    SingletonMonoBehaviour<HeroManager>.Instance.currentHero = value;
                }
            }
        }
    }

    /// <summary>
    /// Добавление героя (из списка напарников других игроков) в список союзников
    /// </summary>
    public void AllySpawned(GamePerson ally)
    {
        // Duplicate registrations are ignored.
        if (!allies.Contains(ally))
        {
            allies.Add(ally);
        }
    }

    /// <summary>
    /// Удаление героя (из списка напарников других игроков) из списка союзников
    /// </summary>
    public void AllyKilled(GamePerson ally)
    {
        // Removing an ally that isn't listed does nothing.
        allies.Remove(ally);
    }

    private List<GamePerson> allies = new List<GamePerson>();

    /// <summary>
    /// Получить список героев в заданном радиусе
    /// </summary>
    public List<GamePerson> GetHeroesInRange(Vector3 position, float range)
    {
        // Compares squared distances to skip a square root, and the bound is inclusive. Example:
        // range 5 gives 25, so a hero 4 units away (16) is included.
        float sqrDistance = range * range;

        // Only the current hero is considered; allies come from GetAlliesInRange. The result is a
        // new list with zero or one entry.
        if (currentHero != null)
        {
            Vector3 vector = position - currentHero.Position;

            if (vector.sqrMagnitude <= sqrDistance)
            {
                List<GamePerson> persons = new List<GamePerson>();
                persons.Add(currentHero);

                return persons;
            }
        }

        return new List<GamePerson>();
    }

    public List<GamePerson> GetAlliesInRange(Vector3 position, float range)
    {
        float sqrDistance = range * range;

        List<GamePerson> persons = new List<GamePerson>();

        foreach (GamePerson ally in allies)
        {
            // Null entries are skipped, not removed from the list.
            if (ally != null)
            {
                if ((position - ally.Position).sqrMagnitude <= sqrDistance)
                {
                    persons.Add(ally);
                }
            }
        }

        return persons;
    }

    protected override void Awake()
    {
        base.Awake();

        // Preloads the selected hero's model so SpawnHero can instantiate it later.
        if (SelectHeroManager.SelectedHero != null)
        {
            SelectHeroManager.SelectedHero.LoadHero();
        }

        // Спавн героя по событию
        if (spawnHeroByStartGameEvent)
        {
            GameManager.OnStartGame -= SpawnHero;
            GameManager.OnStartGame += SpawnHero;
        }

        // Возобновление игры
        GameManager.OnStartGame += ResumeAll;
        // Pause and resume go through the private chains, so only heroes whose handlers are hooked
        // there react.
        GameManager.OnPauseGame += PauseAll;
        GameManager.OnResumeGame += ResumeAll;

        // Lets the level loader destroy the hero before the level is released.
        LevelLoader.OnNeedPrepareToRelease += ForceDestroy;
    }

    protected override void OnDestroy()
    {
        // The events are static and would outlive this manager, so they are cleared here to drop
        // all subscribers.
        OnHeroSpawned = null;
        OnHeroRespawned = null;
        OnHeroKilled = null;

        OnHeroMoveToChanged = null;
        OnHeroLevelChanged = null;
        OnHeroExperienceChanged = null;
        OnHeroHealthChanged = null;
        OnHeroManaChanged = null;

        OnHeroStartAttackAnimation = null;


        // Возобновление игры
        GameManager.OnStartGame -= SpawnHero;
        GameManager.OnStartGame -= ResumeAll;
        GameManager.OnPauseGame -= PauseAll;
        GameManager.OnResumeGame -= ResumeAll;
        LevelLoader.OnNeedPrepareToRelease -= ForceDestroy;

        if (SelectHeroManager.SelectedHero != null)
        {
            // Drops the model template cached by LoadHero in Awake.
            SelectHeroManager.SelectedHero.Release();
        }

        base.OnDestroy();
    }

    private void ForceDestroy()
    {
        // Unsubscribes itself, so a later OnNeedPrepareToRelease does nothing here.
        LevelLoader.OnNeedPrepareToRelease -= ForceDestroy;

        if (CurrentHero != null)
        {
            CurrentHero.DestroySelfForce();
        }
    }

    void UpdateDifficultCoef(Hero person, int level)
    {
        // Reads the current hero directly rather than the parameters, so a current hero must exist
        // when this runs.
        difficultCoef = SingletonMonoBehaviour<DifficultyManager>.Instance.GetHeroDifficultCoef(CurrentHero.Level, CurrentHero.Type);
    }

    /// <summary>
    /// Действия, выполняемые при убийстве героем противника
    /// </summary>
    private void WasKilledEnemy(Hero killer)
    {
        // Wired to the hero's OnKill in the CurrentHero setter.
        SingletonMonoBehaviour<StatisticManager>.Instance.EnemyIsDead(killer);
    }

    /// <summary>
    /// Действия, выполняемые при убийстве героя
    /// </summary>
    private void WasKilledHero(GamePerson body)
    {
        // Detached for any dying person; HeroRespawned reattaches them if this hero is revived.
        OnPauseHero -= body.Pause;
        OnResumeHero -= body.Resume;

        SingletonMonoBehaviour<DailyStatisticsManager>.Instance.HeroIsDead();
        // The cast assumes the dead body is a Hero.
        SingletonMonoBehaviour<StatisticManager>.Instance.HeroIsDead((Hero)body);

        if (body == CurrentHero)
        {
            if (OnHeroKilled != null)
            {
                OnHeroKilled(CurrentHero);
            }

            // currentHero is not cleared, so CurrentHero still returns this hero afterward, and
            // the respawn path revives the same object.
            CurrentHero.DestroySelf();

            // Skipped when the hero carries a SecondChanceBoost. Otherwise, with auto-respawn on,
            // RespawnHeroManager receives the hero and the RespawnHero callback, and the respawn
            // panel is shown.
            if (autoRespawn && !CurrentHero.IsBoostContains(typeof(SecondChanceBoost)))
            {
                SingletonMonoBehaviour<RespawnHeroManager>.Instance.HeroDeath(CurrentHero, RespawnHero);
                SingletonMonoBehaviour<UIGameManager>.Instance.GamePanel.ShowRespawnPanel();
            }
        }
    }

    /// <summary>
    /// This and the forwarders below re-raise hero events on the static events; the casts assume
    /// the sender is a Hero.
    /// </summary>
    private void MoveToChanged(GamePerson person, Vector3 position, float moveSpeed)
    {
        if (OnHeroMoveToChanged != null)
        {
            OnHeroMoveToChanged((Hero)person, position, moveSpeed);
        }
    }

    private void LevelChanged(Hero hero, int level)
    {
        // Difficulty is refreshed before listeners see the new level.
        UpdateDifficultCoef(hero, level);

        if (OnHeroLevelChanged != null)
        {
            OnHeroLevelChanged(hero, level);
        }
    }

    private void ExperienceChanged(Hero hero, int experience, int experienceToNextLevel)
    {
        if (OnHeroExperienceChanged != null)
        {
            OnHeroExperienceChanged(hero, experience, experienceToNextLevel);
        }
    }

    private void HealthChanged(GamePerson person, int health, int maxHealth)
    {
        if (OnHeroHealthChanged != null)
        {
            OnHeroHealthChanged((Hero)person, health, maxHealth);
        }
    }

    private void ManaChanged(GamePerson person, int mana, int maxMana)
    {
        if (OnHeroManaChanged != null)
        {
            OnHeroManaChanged((Hero)person, mana, maxMana);
        }
    }

    private void AttackAnimationStarted(Hero hero, AttackTypeEnum type)
    {
        if (OnHeroStartAttackAnimation != null)
        {
            OnHeroStartAttackAnimation(hero, type);
        }
    }

    private void HeroRespawned(Hero hero)
    {
        // The handlers were detached on death; remove-then-add restores exactly one of each.
        OnPauseHero -= hero.Pause;
        OnPauseHero += hero.Pause;
        OnResumeHero -= hero.Resume;
        OnResumeHero += hero.Resume;

        // Plays the revival effect attached to the hero's transform.
        SingletonMonoBehaviour<GamePlayEffectsManager>.
            Instance.PlayEffect(Vector3.zero, GamePlayEffectType.RevivalHero, hero.CachedTransform, 0f, null);

        if (OnHeroRespawned != null)
        {
            OnHeroRespawned(hero);
        }
    }

    /// <summary>
    /// Приостановка игры
    /// </summary>
    private void PauseAll()
    {
        if (OnPauseHero != null)
            OnPauseHero();
    }

    /// <summary>
    /// Возобновление игры
    /// </summary>
    private void ResumeAll()
    {
        if (OnResumeHero != null)
            OnResumeHero();
    }
}
