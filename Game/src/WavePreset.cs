/*
 * Holds one wave preset read from CSV: a name, a type-difficulty key, a supported hero-level
 * range, a base delay and rows of enemy preferences. GetWaveData turns the rows into WaveData,
 * resolving each enemy type to a TemplateOfEnemy through the current enemy interpreter and a
 * static cache of loaded resources. It then scales the delay by the share of listed spawn time
 * whose enemies resolved. Rows whose type resolves to no template are left out of the wave.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WavePreset 
{
    private readonly string name;
    private readonly string typeAndDifficulty;
    private readonly int minLevel;
    private readonly int maxLevel;
    private readonly float delayBeforeNextWave;

    private readonly List<string[]> enemiesPreference = new List<string[]>();

    /// <summary>
    /// levels has the form "3-7", giving an inclusive range of 3 to 7; a string without '-' throws
    /// on lv[1]. Each enemy row is [group, enemy type, interval to next spawn].
    /// </summary>
    public WavePreset(string name, string type, string levels, float delayBeforeNextWave, string difficulty, List<string[]> enemies)
    {
        this.name = name;
        this.typeAndDifficulty = type + "-" + difficulty;
        string[] lv = levels.Split('-');
        this.minLevel = Convert.ToInt32(lv[0]);
        this.maxLevel = Convert.ToInt32(lv[1]);
        this.delayBeforeNextWave = delayBeforeNextWave;

        this.enemiesPreference = enemies;
    }

    #region cached templates
    /// <summary>
    /// Keyed by enemy name and shared by every preset; WavesManager clears it after building a
    /// pack.
    /// </summary>
    private static readonly Dictionary<string, TemplateOfEnemy> cachedTemplates = new Dictionary<string, TemplateOfEnemy>();

    public static void ClearCachedTemplates()
    {
        cachedTemplates.Clear();
    }
    #endregion

    public string TypeAndDifficulty
    {
        get { return typeAndDifficulty; }
    }

    public WaveDifficulty Difficulty
    {
        get
        {
            // Casts the first character of the text after the first '-' to WaveDifficulty, so
            // "x-h" yields the character code of 'h'.
            return (WaveDifficulty)typeAndDifficulty.Split('-')[1][0];
        }
    }

    public bool IsSupportLevel(int level)
    {
        return level >= this.minLevel && level <= this.maxLevel;
    }

    public WavesPack.WaveData GetWaveData(int number)
    {
        WavesPack.WaveData waveData = new WavesPack.WaveData(Difficulty, delayBeforeNextWave, number, name);
        float timeSum = 0;
        float countSum = 0;
        for (int i = 0; i < enemiesPreference.Count; i++)
        {
            timeSum += enemiesPreference[i][2].ConvertToFloat();

            WavesPack.EnemyData enemyData = GetEnemy(enemiesPreference[i]);
            if (enemyData != null)
            {
                waveData.Add(enemyData);
                countSum += enemyData.IntervalToNextSpawn;
            }
        }

        // timeSum totals the intervals of all rows, while countSum totals only the rows that
        // resolved. Rows of 2, 2 and 4 with the 4 unresolved and a base delay of 10 give 10*4/8 =
        // 5.
        waveData.SetDelay(delayBeforeNextWave * countSum / timeSum);

        return waveData;
    }

    public static WavesPack.EnemyData GetEnemy(int group, string type, float timeTonext)
    {
        TemplateOfEnemy templateOfEnemy = GetEnemyTemplate(type);
        
        return templateOfEnemy != null ? new WavesPack.EnemyData(group, templateOfEnemy, timeTonext) : null;
    }

    private static WavesPack.EnemyData GetEnemy(string[] preferences)
    {
        TemplateOfEnemy templateOfEnemy = GetEnemyTemplate(preferences[1]);
        return templateOfEnemy != null 
            ?new WavesPack.EnemyData(Convert.ToInt32(preferences[0]), templateOfEnemy, preferences[2].ConvertToFloat()) 
            : null;
    }

    private static TemplateOfEnemy GetEnemyTemplate(string type)
    {
        string chestId = string.Empty;
        string enemyName = EnemyManager.Instance.CurrentEnemyInterpreter.GetEnemy(type, out chestId);
        
        if(enemyName.IsNullOrEmpty())
        {
            return null;
        }

        TemplateOfEnemy resultEnemy = null;
        if(cachedTemplates.ContainsKey(enemyName))
        {
            resultEnemy = cachedTemplates[enemyName];
        }
        else
        {
            // A template is loaded from Resources under "EnemyModels/" only on a cache miss; a
            // failed load is not cached and returns null.
            resultEnemy = Resources.Load<TemplateOfEnemy>("EnemyModels/" + enemyName);

            if (resultEnemy == null)
                return null;

            cachedTemplates.Add(enemyName, resultEnemy);
        }

        // The cached template object is shared, so its chestId is overwritten by each lookup's
        // value.
        resultEnemy.chestId = chestId;
        return resultEnemy;

    }
}
