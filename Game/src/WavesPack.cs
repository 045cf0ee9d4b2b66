/*
 * Holds an ordered list of waves, each an ordered list of enemy entries, and hands them out one at
 * a time through GetNextWaveData and GetNextEnemyData. Each of these keeps its own index, which
 * starts at -1. With a WavesPackLoopPath set, running past the last wave restarts at the first and
 * pushes a new coefficient from CalculateCoef into every enemy's CharacterClass. Without one, the
 * pack returns null once it is exhausted.
 */
using System.Collections.Generic;

using UnityEngine;

public class WavesPack : CachedMonoBehaviour
{
	private WavesPackLoopPath loopPath = null;

	[SerializeField]
	private List<WaveData> waves = new List<WaveData>();

	/// <summary>
	/// -1 means no wave has been handed out yet; GetNextWaveData increments it before reading.
	/// </summary>
	private int currentWaveIndex = -1;

	public List<WaveData> Waves
	{
		get
		{
			return waves;
		}
	}

	/// <summary>
	/// Applies the loop's base coefficient before any wave is requested.
	/// </summary>
	public void InitLoop(WavesPackLoopPath loopPath)
	{
		this.loopPath = loopPath;

		foreach (var wave in waves)
		{
			wave.SetParametersCoef(loopPath.BaseCoef);
		}
	}

	public void Add(WaveData wave)
	{
		waves.Add(wave);
	}

	public WaveData GetNextWaveData()
	{
		if (IsDone)
		{
			if (loopPath == null)
			{
				return null;
			}

			// On restart the index goes back to -1 and the coefficient comes from the next loop
			// step. With baseCoef 1 and iterationStep 0.5, the first restart gives 1.5 and the
			// next gives 2.
			currentWaveIndex = -1;

			var coef = loopPath.CalculateCoef();

			foreach (var data in waves)
			{
				data.SetParametersCoef(coef);
			}
		}

		currentWaveIndex++;

		return waves[currentWaveIndex];
	}

	public bool IsDone
	{
		// Becomes true once the last wave has been returned; an empty list also counts as done,
		// since -1 ≥ -1.
		get { return currentWaveIndex >= waves.Count - 1; }
	}

	public int CountOfWaves
	{
		get { return waves.Count; }
	}

	/// <summary>
	/// Adds up each wave's cached CountOfEnemies rather than the live list sizes.
	/// </summary>
	public int EnemiesCount
	{
		get
		{
			int temp = 0;
			foreach (var wave in waves)
			{
				temp += wave.CountOfEnemies;
			}
			return temp;
		}
	}

	public int CurrentWaveIndex
	{
		get
		{
			return currentWaveIndex;
		}
	}

	[System.Serializable]
	public class EnemyData
	{
		[SerializeField]
		private GameObject template = null;

		[SerializeField]
		private CharacterClass preferences = null;

		[SerializeField]
		private string[] castIds = null;

		[SerializeField]
		private float intervalToNextSpawn = 0f;

		[SerializeField]
		private string dropChestId = null;

		[SerializeField]
		private int group = 0;

		[SerializeField]
		private EnemyCost costs = null;

		/// <summary>
		/// Needs EnemyManager.Instance, and looks up the cost by the template's object name.
		/// </summary>
		public EnemyData(int group, TemplateOfEnemy templateEnemy, float toNextSpawn)
		{
			template = templateEnemy.gameObject;
			preferences = templateEnemy.Preferences;
			dropChestId = templateEnemy.chestId;

			costs = EnemyManager.Instance.GetCost(template.name);

			intervalToNextSpawn = toNextSpawn;
			
			this.group = group;
		}

		/// <summary>
		/// Defaults that Copy starts from: group 1, one second to the next spawn and a new cost,
		/// with castIds left null.
		/// </summary>
		public EnemyData()
		{

			template = null;
			preferences = null;
			costs = new EnemyCost();
			intervalToNextSpawn = 1f;
			group = 1;
			dropChestId = string.Empty;
		}

		public GameObject Template
		{
			get { return template; }
		}

		public CharacterClass Preferences
		{
			get { return preferences; }
		}

		public string[] CastIds
		{
			get
			{
				return castIds;
			}
		}

		public float VisualRange
		{
			get
			{
				return preferences == null ? 0f : preferences.VisualRange;
			}
		}

		public EnemyCost Costs
		{
			get
			{
				return costs;
			}
		}

		public string ChestId
		{
			get
			{
				return dropChestId;
			}
		}

		public float IntervalToNextSpawn
		{
			get
			{
				return intervalToNextSpawn;
			}

			set
			{
				intervalToNextSpawn = value;
			}
		}

		public int Group
		{
			get
			{
				return group;
			}
		}

		/// <summary>
		/// Writes into the CharacterClass that every copy of this entry shares, so all of them see
		/// the new coefficient.
		/// </summary>
		public void InitCoef(float coef)
		{
			if (preferences != null)
			{
				this.preferences.ParametersCoef = coef;
			}
		}

		public EnemyData Copy()
		{
			EnemyData data = new EnemyData();

			data.template               = template;
			data.preferences            = preferences;
			// castIds goes into a new array, so changing one copy's array leaves the other alone;
			// template, preferences and costs stay shared references.
			data.castIds                = castIds == null ? null : new List<string>(castIds).ToArray();
			data.intervalToNextSpawn    = intervalToNextSpawn;
			data.group                  = group;
			data.costs                  = costs;
			data.dropChestId            = dropChestId;

			return data;
		}

		public EnemyData Copy(int targetGroup)
		{
			EnemyData data = new EnemyData();

			data.template               = template;
			data.preferences            = preferences;
			data.castIds                = castIds == null ? null : new List<string>(castIds).ToArray();
			data.intervalToNextSpawn    = intervalToNextSpawn;
			data.group                  = targetGroup;
			data.costs                  = costs;
			data.dropChestId            = dropChestId;

			return data;
		}

		public void Release()
		{
			template = null;
			preferences = null;
		}
	}

	[System.Serializable]
	public class WaveData
	{
		[SerializeField]
		private int index = 0;

		[SerializeField]
		private WaveDifficulty waveDifficulty;

		[SerializeField]
		private List<EnemyData> enemies = new List<EnemyData>();

		/// <summary>
		/// Not serialized, and updated only by Add and Clear; CountOfEnemies returns this value
		/// rather than enemies.Count.
		/// </summary>
		private int enemiesCount = 0;

		[SerializeField]
		private float delayBeforeNextWave = 10f;

		private int currentEnemyIndex = -1;

		[SerializeField]
		private string presetId = null;

		public WaveData(WaveDifficulty difficulty, float toNextWave, int index, string preset)
		{
			this.index = index;

			this.waveDifficulty = difficulty;

			this.presetId = preset;

			this.delayBeforeNextWave = toNextWave;
		}

		public string PresetId
		{
			get
			{
				return presetId;
			}
		}

		public List<EnemyData> Enemies
		{
			get { return enemies; }
		}

		public void Add(EnemyData enemy)
		{
			enemies.Add(enemy);
			enemiesCount = enemies.Count;
		}

		public EnemyData GetNextEnemyData()
		{
			if (!IsDone)
			{
				currentEnemyIndex++;

				// Each call returns a new copy, so a caller can change its spawn interval without
				// touching the wave's stored entry.
				return enemies[currentEnemyIndex].Copy();
			}

			return null;
		}

		public int UnusedHealth
		{
			get
			{
				if (IsDone)
				{
					return 0;
				}

				int temp = 0;

				// Adds up MaxHealth for entries not yet handed out: with four enemies and index 1,
				// entries 2 and 3; before the first call, all four.
				for (int i = (currentEnemyIndex < 0 ? 0 : currentEnemyIndex + 1); i < enemies.Count; i++)
				{
					temp += enemies[i].Preferences.MaxHealth;
				}

				return temp;
			}
		}

		public int UnusedEnemies
		{
			get
			{
				// Counts the same entries as UnusedHealth: four enemies at index 1 leave 2, and
				// index -1 leaves 4.
				return Mathf.Max(0, enemies.Count - Mathf.Max(0, currentEnemyIndex + 1));
			}
		}

		public int AllHealth
		{
			get
			{
				int temp = 0;

				for (int i = 0; i < enemies.Count; i++)
				{
					temp += enemies[i].Preferences.MaxHealth;
				}

				return temp;
			}
		}

		public void SetParametersCoef(float coef)
		{
			foreach (var enemyInfo in enemies)
			{
				enemyInfo.InitCoef(coef);
			}
		}

		public bool IsDone
		{
			get { return currentEnemyIndex >= enemies.Count - 1; }
		}

		public int CountOfEnemies
		{
			get
			{
				return enemiesCount;
			}
		}

		public void Clear()
		{
			enemies.Clear();
			enemiesCount = enemies.Count;
		}

		public void Release()
		{
			foreach (var enemy in enemies)
			{
				enemy.Release();
			}
			enemies.Clear();
		}

		public void ApplyTrouble(WaveTroubleBase trouble)
		{
			foreach (var enemy in enemies)
			{
				// The trouble is cast to WaveSpawnTimeTrouble, so any other trouble type throws
				// InvalidCastException; each enemy's interval is replaced by what the trouble
				// returns for it.
				enemy.IntervalToNextSpawn = ((WaveSpawnTimeTrouble)trouble).GetIntervalBetweenOneEnemySpawn(enemy.IntervalToNextSpawn);
			}
		}

		public void SetDelay(float delay)
		{
			delayBeforeNextWave = delay;
		}

		public float DelayBeforeNextWave
		{
			get
			{
				return delayBeforeNextWave;
			}
		}
	}
}
