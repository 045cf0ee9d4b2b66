/*
 * Runs one wave of enemies as a component. Init stores the wave config and four callbacks, and Run
 * and Stop toggle enabled, so Update spawns only while the component is on. Each Update drains
 * timeOut by the frame time. When timeOut expires, Update takes the next EnemyData from the
 * config, spawns it on a route and reloads the timer from that enemy's interval. Spawned enemies
 * stay tracked until their OnDeath fires, and the wave-ended callback runs when none are left and
 * the config reports done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Wave : MonoBehaviour
{

    #region Private Fields
    /// <summary>
    /// Конфиг волны
    /// </summary>
    private WavesPack.WaveData data;

    /// <summary>
    /// Кол-во заспавленных врагов
    /// </summary>
    private int currentSpawnedEnemyCount = 0;
    /// <summary>
    /// Всего кол-во заспавленных врагов
    /// </summary>
    private int allSpawnedEnemyCount = 0;

    /// <summary>
    /// Колбек - волна окончена
    /// </summary>
    private Action<Wave> waveEndedCallback;
    /// <summary>
    /// Колбек - заспавнены все вражины
    /// </summary>
    private Action<Wave> allSpawnedCallback;
    /// <summary>
    /// Колбек - вражина уубит
    /// </summary>
    private Action<Wave, GamePerson> enemyKilledCallback;
    /// <summary>
    /// Колбек - вражину заспавнен
    /// </summary>
    private Action<Wave, GamePerson> enemySpawnedCallback;
    /// <summary>
    /// Временной интервал, после которого заспавнится след. вражина
    /// </summary>
    private float timeOut;

    /// <summary>
    /// Список заспавленных вражин
    /// </summary>
    private List<Enemy> spawnedEnemies = new List<Enemy>();

    /// <summary>
    /// Последний роут
    /// </summary>
    private int lastRouteNumber = -1;
    /// <summary>
    /// Словарь хранения привязки групп к роутам
    /// </summary>
    private Dictionary<int, int> dictionaryGroupeToRoute = new Dictionary<int, int>();
    #endregion

    /// <summary>
    /// Only the counters are reset here; spawnedEnemies, lastRouteNumber and the group-to-route map
    /// keep their contents if Init is called again on the same component.
    /// </summary>
    public void Init(WavesPack.WaveData data, Action<Wave> waveEndedCallback, Action<Wave> allSpawnedCallback, Action<Wave, GamePerson> enemySpawnedCallback, Action<Wave, GamePerson> enemyKilledCallback)
    {
        this.data = data;
        this.waveEndedCallback = waveEndedCallback;
        this.allSpawnedCallback = allSpawnedCallback;
        this.enemySpawnedCallback = enemySpawnedCallback;
        this.enemyKilledCallback = enemyKilledCallback;
        this.currentSpawnedEnemyCount = 0;
        this.allSpawnedEnemyCount = 0;
    }

    /// <summary>
    /// Запустить волну
    /// </summary>
    public void Run()
    {
        // Update runs only while enabled is true; Update itself also writes enabled and turns the
        // wave off when nothing is left to spawn.
        enabled = true;
    }

    public void Stop()
    {
        enabled = false;
    }

    public int SpawnedEnemiesCount
    {
        get
        {
            return allSpawnedEnemyCount;
        }
    }

    public int CountOfEnemies
    {
        get
        {
            return data.CountOfEnemies;
        }
    }

    public int UnusedHealth
    {
        get { return data.UnusedHealth; }
    }

    public int UnusedEnemies
    {
        get { return data.UnusedEnemies; }
    }

    public int AllHealth
    {
        get { return data.AllHealth; }
    }

    public float DelayBeforeNextWave
    {
        get { return data.DelayBeforeNextWave; }
    }

    /// <summary>
    /// Average position of the living enemies, so enemies at (0,0,0) and (4,0,2) give (2,0,1); null
    /// when none are alive.
    /// </summary>
    public Vector3? WavePosition
    {
        get
        {
            if (spawnedEnemies.Count > 0)
            {
                Vector3 position = Vector3.zero;
                foreach (Enemy enemy in spawnedEnemies)
                {
                    position += enemy.Position;
                }
                return position / spawnedEnemies.Count;
            }
            return null;
        }
    }

    public void Release()
    {
        data.Release();
    }

    private bool IsTimeOut
    {
        get
        {
            // Reading this has a side effect, because each read subtracts the frame's deltaTime
            // from timeOut. With timeOut 0.5 and 0.2 s frames, it turns true on the third read
            // (0.5→0.3→0.1→-0.1). timeOut starts at 0, so the first enemy spawns on the first
            // Update.
            return (timeOut -= Time.deltaTime) <= 0;
        }
    }

    private void SpawnEnemy(WavesPack.EnemyData enemyData)
    {
        Enemy enemy = EnemyManager.Instance.CreateEnemy(enemyData.Template);
        enemy.OnDeath += EnemyKilled;
        enemy.ControlType = ControlTypeEnum.Client;

        // возмоно указание конкретного роута
        int routeIndex = 0;
        // A group of 100 or more is used directly as the route index, so Group 102 spawns on route
        // 102.
        if (enemyData.Group >= 100)
        {
            routeIndex = enemyData.Group;
        }
        else
        {
            // проверяем есть ли привязка к роуту по группе
            routeIndex = Route.GetRandomRouteNumber(lastRouteNumber);
            if (enemyData.Group != 0)
            {
                if (dictionaryGroupeToRoute.ContainsKey(enemyData.Group))
                {
                    routeIndex = dictionaryGroupeToRoute[enemyData.Group];
                }
                else
                {
                    dictionaryGroupeToRoute.Add(enemyData.Group, routeIndex);
                }
            }
        }


        // инициализация врага
        enemy.Init(enemyData.Preferences, enemyData.Costs, enemyData.VisualRange, Route.GetRoute(routeIndex), SpawnPoint.GetSpawnPoint(routeIndex).GetSpawnPosition(), CastsManager.Instance.GetCasts(enemyData.CastIds));
        // Stored after Init, so the next random draw receives this enemy's route.
        lastRouteNumber = routeIndex;

        enemy.DropChestId = enemyData.ChestId;

        // The spawned callback runs before the enemy joins spawnedEnemies and before the counters
        // rise.
        if (enemySpawnedCallback != null)
            enemySpawnedCallback(this, enemy);

        spawnedEnemies.Add(enemy);
        ++currentSpawnedEnemyCount;
        ++allSpawnedEnemyCount;
    }

    private void EnemyKilled(GamePerson enemy)
    {
        // The handler unsubscribes first, so another OnDeath from the same object does not run it
        // again.
        enemy.OnDeath -= EnemyKilled;
        spawnedEnemies.Remove(enemy as Enemy);

        if (enemyKilledCallback != null)
            enemyKilledCallback(this, enemy);

        // data.IsDone is also required, so a wave whose enemies all die between spawns does not
        // end while its config still has enemies to hand out.
        if (spawnedEnemies.Count == 0 && data.IsDone && waveEndedCallback != null)
        {
            // если вражин больше не осталось - закончить волну
            waveEndedCallback(this);
        }
    }

    private void Update()
    {
		if (!IsTimeOut) return;

		// This local shadows the field: data is the single enemy's config here, and this.data is
		// the wave config.
		WavesPack.EnemyData data = this.data.GetNextEnemyData();

        // This is an assignment inside the condition: enabled becomes false when the config
        // returns no enemy, which stops Update.
        if (enabled = data != null)
        {
            SpawnEnemy(data);

            // This is another assignment. After the last enemy, enabled goes false and
            // allSpawnedCallback fires; otherwise timeOut reloads from the just-spawned enemy's
            // IntervalToNextSpawn.
            if (enabled = !this.data.IsDone)
            {
                timeOut = data.IntervalToNextSpawn;
            }
            else if (allSpawnedCallback != null)
            {
                allSpawnedCallback(this);
            }
        }
    }

}
