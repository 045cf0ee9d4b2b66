/*
 * Spawns neutral enemies once at game start and tracks them by spawn point until they die. Init
 * reads presets from a CSV config, and each cell becomes a list of enemy ids. When GameManager
 * raises OnStartGame, each spawn point gets a random preset. Its ids are resolved to models,
 * created as enemies and grouped under that point. Each enemy's OnDeath removes it from its group,
 * and the group is dropped once it is empty. Static events report single spawns and kills, and
 * when a point is fully spawned or cleared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ReadWriteCsv;
using UnityEngine;

public class NeutralsManager : SingletonMonoBehaviour<NeutralsManager>
{
    [SerializeField] private string neutralPresetsPath;
    /// <summary>
    /// Each entry is one preset: the enemy ids from one CSV cell, split on commas.
    /// </summary>
    private List<string[]> spawnPointPresets = new List<string[]>();

    /// <summary>
    /// A point has an entry only while at least one enemy spawned there is still alive.
    /// </summary>
    private Dictionary<NeutralSpawnPoint, List<GamePerson>> activeNeutrals
        = new Dictionary<NeutralSpawnPoint, List<GamePerson>>();

    public static event Action<Enemy> OnSpawnEnemy;
    public static event Action<Enemy> OnKillEnemy;
    public static event Action<NeutralSpawnPoint> OnAllSpawnedOnPoint;
    public static event Action<NeutralSpawnPoint> OnAllKilledOnPoint;

    public void Init()
    {
        using (MemoryStream fileInMemory = new MemoryStream(PreloadCSVConfigsManager.LoadCsvFile(neutralPresetsPath)))
        using (var reader = new CsvFileReader(fileInMemory))
        {
            var row = new CsvRow();
            // The first row is a header and is read only to skip it.
            reader.ReadRow(row);//header
            while (reader.ReadRow(row))
            {
                foreach (var cell in row)
                {
                    // Empty cells are skipped, so a row with three filled cells adds three
                    // presets.
                    if (!cell.IsNullOrEmpty())
                        spawnPointPresets.Add(cell.Split(','));
                }
            }
        }
    }

    public int CountActiveNeutrals
    {
        get
        {
            int result = 0;
            // Sums the group sizes, so two points holding 3 and 1 enemies give 4.
            foreach (var point in activeNeutrals.Keys)
            {
                result += activeNeutrals[point].Count;
            }
            return result;
        }
    }

    private void Start()
    {
        GameManager.OnStartGame += SpawnNeutralEnemies;
    }

    protected override void OnDestroy()
    {
        GameManager.OnStartGame -= SpawnNeutralEnemies;
        // Static events outlive this instance, so clearing them drops every subscriber along with
        // it.
        OnSpawnEnemy = null;
        OnKillEnemy = null;
        OnAllSpawnedOnPoint = null;
        OnAllKilledOnPoint = null;
        base.OnDestroy();
    }

    /// <summary>
    /// Метод заспавнить нейтралов по спавн-точкам
    /// </summary>
    private void SpawnNeutralEnemies()
    {
        // The handler unsubscribes itself so a later OnStartGame does not spawn a second wave.
        GameManager.OnStartGame -= SpawnNeutralEnemies;
        // The cache lives only for this call, so each model name is loaded from Resources at most
        // once per spawn pass.
        Dictionary<string, TemplateOfEnemy> modelCache = new Dictionary<string, TemplateOfEnemy>();//Кэш моделей
        //берем список всех спавн-точек
        NeutralSpawnPoint[] spawnPoints = NeutralSpawnPoint.GetSpawnPoints();
        foreach (var sp in spawnPoints)
        {
            //берем пресет для спавн-точки
            string[] spawnPointPreset = spawnPointPresets[UnityEngine.Random.Range(0, spawnPointPresets.Count)];
            foreach (var enemyId in spawnPointPreset)
            {
                string enemyChestId = String.Empty;
                var enemyModelName = SingletonMonoBehaviour<EnemyManager>.Instance.CurrentEnemyInterpreter.GetEnemy(enemyId, out enemyChestId);
                //если нет, идём дальше
                if (enemyModelName.IsNullOrEmpty())
                {
                    // Ids that the interpreter maps to no model are skipped without creating
                    // anything.
                    continue;
                }
                //если в кеше нет, выгружаем модель
                TemplateOfEnemy newModel = null;
                if (modelCache.ContainsKey(enemyModelName))
                {
                    newModel = modelCache[enemyModelName];
                }
                else
                {
                    //загружаем её
                    newModel = Resources.Load<TemplateOfEnemy>("EnemyModels/" + enemyModelName);
                    //если модели нет, идём дальше
                    if (newModel == null)
                    {
                        continue;
                    }
                    //добавляем в кэш
                    modelCache.Add(enemyModelName, newModel);
                }
                // The chest id is written onto the shared cached model and then copied to the
                // enemy, so each id that uses the same model sets it anew.
                newModel.chestId = enemyChestId; 
                EnemyCost cost = SingletonMonoBehaviour<EnemyManager>.Instance.GetCost(newModel.name);
                //создаём врага
                Enemy enemyNew = SingletonMonoBehaviour<EnemyManager>.Instance.CreateHideEnemy(newModel.gameObject);
                enemyNew.OnDeath += KillEnemy;
                enemyNew.ControlType = ControlTypeEnum.Client;
                enemyNew.Init(
                    newModel.Preferences, cost,
                    newModel.Preferences.VisualRange, sp.GetNextRoute(), sp.GetSpawnPosition(), null); //инициализируем
                enemyNew.DropChestId = newModel.chestId;
                //добавляем в список активных нейтралов
                if (!activeNeutrals.ContainsKey(sp))
                {
                    activeNeutrals.Add(sp, new List<GamePerson>());
                }
                activeNeutrals[sp].Add(enemyNew);
                //дёргаем эвент
                if (OnSpawnEnemy != null)
                {
                    OnSpawnEnemy.Invoke(enemyNew);
                }
            }
            // This fires only if at least one enemy was actually created for this point.
            if (activeNeutrals.ContainsKey(sp) && OnAllSpawnedOnPoint != null)
            {
                OnAllSpawnedOnPoint.Invoke(sp);
            }
        }
    }

    /// <summary>
    /// Метод вызвается при смерти врагов
    /// </summary>
    /// <param name="enemy"></param>
    private void KillEnemy(GamePerson enemy)
    {
        foreach (var point in activeNeutrals)
        {
            if (point.Value.Contains(enemy))
            {
                if (OnKillEnemy != null)
                {
                    // The cast holds because only Enemy instances are ever added to these groups.
                    OnKillEnemy.Invoke((Enemy)enemy);
                }
                point.Value.Remove(enemy);
                // The last kill on a point raises OnAllKilledOnPoint before the point is removed.
                if (point.Value.Count == 0)
                {
                    if (OnAllKilledOnPoint != null)
                    {
                        OnAllKilledOnPoint.Invoke(point.Key);
                    }
                    activeNeutrals.Remove(point.Key);
                }
                // The dictionary may have just changed, so the loop must stop here rather than
                // continue enumerating.
                break;
            }
        }
    }
}
