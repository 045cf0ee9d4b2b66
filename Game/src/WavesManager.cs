/*
 * Drives a level's waves. Init builds a WavesPack, either from named tutorial presets or from the
 * column of the scenario CSV that matches the pack name, and for each row it picks a preset for
 * the selected hero's level. On game start, unless ManualMode is set, the first wave runs; each
 * wave is a Wave component added to this object and tracked in activetedWaves. When a wave has
 * spawned everything, a timer counts down to the next wave and reports whole seconds through
 * OnUpdateTimeToNextWave. OnWavePackEnd fires once the last active wave of a finished pack ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ReadWriteCsv;
using System.IO;
using UnityEngine;

public class WavesManager : SingletonMonoBehaviour<WavesManager>
{
    #region Delegate Events
    /// <summary>
    /// The events are static, so handlers are attached to the class rather than to an instance, and
    /// OnDestroy clears them.
    /// </summary>
    public static event Action<Wave> OnStartWave;
    public static event Action<Wave> OnEndWave;
    public static event Action OnWavePackEnd;
    public static event Action<Wave, GamePerson> OnSpawnEnemy;
    public static event Action<Wave, GamePerson> OnKillEnemy;
    public static event Action<Wave> OnAllSpawned;
    public static event Action<int> OnUpdateTimeToNextWave;
    #endregion

    #region Inspector Settings
    [SerializeField]
    private string wavesScenarioPath;
    #endregion

    #region Private Fields
    /// <summary>
    /// Контейнер волн
    /// </summary>
    private WavesPack wavesPack;

    /// <summary>
    /// Таймер следующей волны
    /// </summary>
    private Timer intervalTimer;
    /// <summary>
    /// Кол-во секунд до следующей волны
    /// </summary>
    private float timeToNextWave;
    /// <summary>
    /// Список активных волн
    /// </summary>
    private List<Wave> activetedWaves = new List<Wave>();
    #endregion

    #region Public Methods

    #region Public Properties

    public List<Wave> ActivetedWaves
    {
        get { return activetedWaves; }
    }

    /// <summary>
    /// Номер запущенной волны
    /// </summary>
    public int ActivatedWaveNumber
    {
        get
        {
            // Adds 1 to the pack's CurrentWaveIndex to give a one-based wave number.
            return wavesPack.CurrentWaveIndex + 1;
        }
    }

    public int WavesCount
    {
        get
        {
            return wavesPack.CountOfWaves;
        }
    }

    public int EnemiesCount
    {
        get
        {
            return wavesPack.EnemiesCount;
        }
    }

    public int UnusedEnemiesCount
    {
        get
        {
            int count = 0;
            foreach (WavesPack.WaveData waveData in wavesPack.Waves)
            {
                count += waveData.UnusedEnemies;
            }
            return count;
        }
    }

	/// <summary>
	/// When true, neither game start nor a finished spawn starts a wave; ManualRunNextWave does.
	/// </summary>
	public bool ManualMode { get; set; }
    #endregion

    public void Init(string wavesPackName, string[] tutorialPresets = null)
    {
        // удаляем старый контейнер волн
        if (wavesPack != null)
            Destroy(wavesPack.gameObject);

        // инициализация контейнера волн
        wavesPack = new GameObject().AddComponent<WavesPack>();
        wavesPack.name = wavesPackName;
        wavesPack.Parent = transform;
        wavesPack.LocalPosition = Vector3.zero;
        wavesPack.LocalScale = Vector3.one;
        
        // инициализация волн 
        int waveNumber = 0;
        // With tutorial presets the scenario CSV is not read. Missing names are logged and
        // skipped, and because waveNumber rises only for added waves, the numbers stay
        // consecutive.
        if (tutorialPresets != null)
        {
            foreach (string presetName in tutorialPresets)
            {
                WavePreset preset = WavePresetsManager.Instance.GetTutorialPreset(presetName);
                if (preset == null)
                {
                    UnityDebugging.Debugging.DebugLog(UnityDebugging.LogEnum.Debug, "Doesn't contain preset - " + presetName);
                    continue;
                }

                wavesPack.Add(preset.GetWaveData(++waveNumber));
            }
        }
        else
        {
            // The selected hero's level filters which presets GetPreset may pick for each row.
            int currentHero = PlayersManager.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType);

            using (var strm = new MemoryStream(PreloadCSVConfigsManager.LoadCsvFile(wavesScenarioPath)))
            {
                using (CsvFileReader reader = new CsvFileReader(strm))
                {
                    CsvRow row = new CsvRow();
                    reader.ReadRow(row);
                    // The header row lists pack names, and the column of the matching name then
                    // gives, row by row, the type-difficulty key of each wave. Rows too short or
                    // empty in that column are skipped.
                    if (row.Contains(wavesPackName))
                    {
                        int index = row.IndexOf(wavesPackName);
                        row.Clear();
                        while (reader.ReadRow(row))
                        {
                            if (row.Count >= index + 1)
                            {
                                if (!string.IsNullOrEmpty(row[index]))
                                {
                                    try
                                    {
                                        // A missing preset or key makes this throw; the catch logs
                                        // the key, column and wave number, and reading continues
                                        // with the next row.
                                        wavesPack.Add(WavePresetsManager.Instance.GetPreset(row[index], currentHero).GetWaveData(++waveNumber));
                                    }
                                    catch (Exception e)
                                    {
                                        Debug.LogError(row[index] + " " + index + " " + waveNumber);
                                        Debug.LogException(e);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // установка путей
        if (GetComponent<WavesPackLoopPath>() != null)
            wavesPack.InitLoop(GetComponent<WavesPackLoopPath>());

        // очищаем кеш темплейтов, нужно для восстановление инфы по вражинам, дабы сохранить данные
        WavePreset.ClearCachedTemplates();
    }

    private void PreloadEnemies()
    {
        foreach (WavesPack.WaveData waveData in wavesPack.Waves)
        {
            foreach (WavesPack.EnemyData enemyData in waveData.Enemies)
            {
                EnemyManager.Instance.PreloadEnemy(enemyData.Template);
            }
        }
    }
    
    /// <summary>
    /// Принудительно запустить следующую волну
    /// </summary>
    public void ManualRunNextWave()
    {
		if(ManualMode) RunNextWave();
    }
    #endregion

    #region Private Methods
    private void Start()
    {
        // добавляем моему транслю реак. на событие запуска игры
        GameManager.OnStartGame += StartWave;

        // реакция на паузу игры
        GameManager.OnPauseGame += StopWaves;
        GameManager.OnResumeGame += ResumeWaves;

        // реакция на дефит
        GameManager.OnGameOver += StopWaves;

        // готовимся окончить уровень
        LevelLoader.OnNeedPrepareToRelease += ReleaseActivetedWave;

        // проблемы от соперника
        TroublesManager.OnTroublesActivityChanged += ApplyTrouble;
    }

    /// <summary>
    /// An active WaveSpawnTimeTrouble changes the interval between the spawns of the waves' enemies.
    /// </summary>
    private void ApplyTrouble(TroubleBase trouble)
    {
        // Every wave in the pack receives the trouble, including waves not started yet.
        if (trouble is WaveSpawnTimeTrouble)
        {
            foreach (WavesPack.WaveData waveData in wavesPack.Waves)
            {
                waveData.ApplyTrouble((WaveTroubleBase)trouble);
            }
        }
    }

    /// <summary>
    /// Окончить все активные волны
    /// (для релиза уровня)
    /// </summary>
    private void ReleaseActivetedWave()
    {
        // The handler unsubscribes itself, so it runs once per subscription made in Start.
        LevelLoader.OnNeedPrepareToRelease -= ReleaseActivetedWave;

        foreach (Wave wave in activetedWaves)
        {
            wave.Release();
        }
    }

    /// <summary>
    /// Принудительно запустить следующую волну (пропустить таймер)
    /// </summary>
    private void ForceRunNextWave()
    {
        if (intervalTimer != null)
        {
            // Ending the timer early starts the next wave and destroys the timer. The gold uses
            // the last remaining time, which EndTimeToNextWave leaves unchanged.
            EndTimeToNextWave(intervalTimer);
            // кол-во золота за каждую пропущенную секунду
            if(timeToNextWave > 0)
            {
                // One gold is credited per remaining whole second, so 7.8 s left credits 7.
                PlayersManager.Instance.CreditGold((int)timeToNextWave, new ForceRunWaveReasonChange(PlayersManager.Instance.Gold, (int)timeToNextWave));
            }
            return;
        }
        RunNextWave();
    }

    /// <summary>
    /// Запускает волну из списка
    /// </summary>
    private void RunNextWave()
    {

        WavesPack.WaveData waveData = wavesPack.GetNextWaveData();

        // Each wave gets its own Wave component on this GameObject, so several can be active while
        // earlier waves still have living enemies.
        Wave wave = gameObject.AddComponent<Wave>();
        activetedWaves.Add(wave);

        wave.Init(waveData, WaveEnded, AllSpawned, SpawnEnemy, KillEnemy);

        wave.Run();

        if (OnStartWave != null)
            OnStartWave(wave);
    }
    
    /// <summary>
    /// Запуск игры
    /// </summary>
    private void StartWave()
    {
		if(!ManualMode) RunNextWave();
    }

    /// <summary>
    /// Волна окончена
    /// </summary>
    /// <param name="wave"></param>
    private void WaveEnded(Wave wave)
    {
        // The wave is removed before OnEndWave, so listeners see the remaining active waves;
        // Release and Destroy follow.
        activetedWaves.Remove(wave);

        if (OnEndWave != null)
            OnEndWave(wave);

        wave.Release();
        Destroy(wave);

        // OnWavePackEnd needs both conditions: no active waves and the pack reporting done.
        if (activetedWaves.Count == 0 && wavesPack.IsDone)
        {
            if (OnWavePackEnd != null)
                OnWavePackEnd();
        }
    }

    /// <summary>
    /// Заспавлены все вражины
    /// </summary>
    /// <param name="wave"></param>
    private void AllSpawned(Wave wave)
    {
        if (!ManualMode && !wavesPack.IsDone)
        {
            // The countdown starts when this wave finishes spawning, not when its enemies die, and
            // none starts after the pack's last wave.
            RunTimerToNextWave(wave.DelayBeforeNextWave);
        }

        if (OnAllSpawned != null)
            OnAllSpawned(wave);
    }

    /// <summary>
    /// Заспавлена вражина
    /// </summary>
    /// <param name="wave"></param>
    /// <param name="enemy"></param>
    private void SpawnEnemy(Wave wave, GamePerson enemy)
    {
        if (OnSpawnEnemy != null)
            OnSpawnEnemy(wave, enemy);
    }

    /// <summary>
    /// Вражина убита
    /// </summary>
    /// <param name="wave"></param>
    /// <param name="enemy"></param>
    private void KillEnemy(Wave wave, GamePerson enemy)
    {
        if (OnKillEnemy != null)
            OnKillEnemy(wave, enemy);
    }

    /// <summary>
    /// Запустить таймер на заспавн след. волны
    /// </summary>
    /// <param name="delay"></param>
    private void RunTimerToNextWave(float delay)
    {
        // A timer is created only when none is pending. EndTimeToNextWave unsubscribes both
        // handlers, destroys the timer and clears the field, so the next countdown gets a new
        // timer.
        if (intervalTimer == null)
        {
            intervalTimer = TimerManager.Instance.GetTimer(gameObject, false);
        }

        timeToNextWave = delay;
        intervalTimer.StartTimer(timeToNextWave);

        intervalTimer.OnTimeOutTickRemainingTime += UpdateTimeToNextWave;
        intervalTimer.OnTimeOutTick += EndTimeToNextWave;
    }

    /// <summary>
    /// Обновить инфу о времени до след. волны
    /// </summary>
    /// <param name="remainingTime"></param>
    private void UpdateTimeToNextWave(float remainingTime)
    {
        timeToNextWave = remainingTime;

        if (OnUpdateTimeToNextWave != null)
            OnUpdateTimeToNextWave((int)timeToNextWave);
    }

    private void EndTimeToNextWave(Timer timer)
    {
        // The next wave starts before the handlers are removed and the timer is destroyed.
        RunNextWave();

        intervalTimer.OnTimeOutTick -= EndTimeToNextWave;
        intervalTimer.OnTimeOutTickRemainingTime -= UpdateTimeToNextWave;
        Destroy(intervalTimer);
        intervalTimer = null;
    }

    private void ResumeWaves()
    {
        foreach (Wave wave in activetedWaves)
        {
            // Run sets enabled on every active wave; a wave with nothing left to spawn turns
            // itself off again in Update when the next-enemy lookup returns null.
            wave.Run();
        }
    }

    private void StopWaves()
    {
        foreach (Wave wave in activetedWaves)
        {
            wave.Stop();
        }
    }

    protected override void OnDestroy()
    {
        // удаляем контейнер волн
        if (wavesPack != null)
            Destroy(wavesPack.gameObject);

        // обнуляем реакцию на запуск игры
        GameManager.OnStartGame -= StartWave;

        // обнуляем реакцию на паузу
        GameManager.OnPauseGame -= StopWaves;
        GameManager.OnResumeGame -= ResumeWaves;

        // обнуляем реакцию на дефит
        GameManager.OnGameOver -= StopWaves;

        // обнуляем события на подготовку к релизу
        LevelLoader.OnNeedPrepareToRelease -= ReleaseActivetedWave;

        // обнуляем реакцию на проблемы
        TroublesManager.OnTroublesActivityChanged -= ApplyTrouble;

        // The static events are cleared, so their handlers do not stay attached after this manager
        // is destroyed.
        OnStartWave = null;
        OnEndWave = null;
        OnWavePackEnd = null;
        OnSpawnEnemy = null;
        OnKillEnemy = null;
        OnAllSpawned = null;
        OnUpdateTimeToNextWave = null;
        
        base.OnDestroy();
    }
    #endregion

    #region Reason Change Classes

    /// <summary>
    /// Gold credit reason for skipping the countdown; it serializes as the runtime type name, a
    /// comma, then the base ReasonChange data.
    /// </summary>
    private class ForceRunWaveReasonChange : ReasonChange
    {
        public ForceRunWaveReasonChange(int currentValue, int changeAmount)
            : base(currentValue, changeAmount)
        {
        }

        public override string Serialize
        {
            get 
            { 
                return GetType() + "," + base.Serialize; 
            }
        }
    }
    
    #endregion
}
