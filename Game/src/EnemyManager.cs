/*
 * Loads enemy reward costs and the enemy pick table for the current game mode at Awake, then hands
 * out enemy instances from a per-prefab pool or by instantiating. Each created enemy is wired to
 * private handlers that re-raise its spawn, death, health, move and attack-animation events as
 * static events, and to a pause and resume fan-out driven by GameManager. Two lists track enemies:
 * enemyInstances holds them until their object is destroyed, and enemiesInGame holds them until
 * they die. The Hide variants follow the same path but do not raise OnEnemySpawned or
 * OnEnemyKilled.
 */
using ReadWriteCsv;
using System;
using System.Collections.Generic;
using System.IO;
using UnityDebugging;
using UnityEngine;

public class EnemyManager : SingletonMonoBehaviour<EnemyManager>
{
	private Transform cachedTransform;

	private EnemyInterpreter currentEnemyInterpreter;

	/// <summary>
	/// Filled by both Create methods and emptied by EnemyDestroyed or ForceDestroyAll. An enemy
	/// stays here after death until its OnObjectDestroyed fires.
	/// </summary>
	private List<GamePerson> enemyInstances = new List<GamePerson>();

	/// <summary>
	/// Live enemies only: the death handlers remove them. Range queries, selection and
	/// HealthOnScene all read this list.
	/// </summary>
	private List<Enemy> enemiesInGame = new List<Enemy>();

	/// <summary>
	/// Keyed by the template prefab passed in. PreloadEnemy adds inactive copies and the Create
	/// methods take them out from the front.
	/// </summary>
	private Dictionary<GameObject, List<Enemy>> poolEnemies = new Dictionary<GameObject, List<Enemy>>();

	private Dictionary<string, EnemyCost> enemyCosts = new Dictionary<string, EnemyCost>();

	/// <summary>
	/// Each created enemy's Pause and Resume are added here. Its death removes them, and Restart or
	/// OnDestroy clears both events.
	/// </summary>
	private event System.Action OnPause;

	private event System.Action OnResume;

	public static event System.Action<Enemy> OnEnemySpawned;

	public static event System.Action<Enemy> OnEnemyKilled;

	public static event System.Action<Enemy, AttackTypeEnum> OnEnemyStartAttackAnimation;

	public static event System.Action<Enemy, int, int> OnEnemyHealthChanged;

	public static event System.Action<Enemy, Vector3, float> OnEnemyMoveToChanged;

	public Transform CachedTransform
	{
		get
		{
			return cachedTransform ?? (cachedTransform = base.transform);
		}
	}

	public int HealthOnScene
	{
		get
		{
			// Sums MaxHealth, not current health, so damage already dealt does not lower the
			// total.
			int health = 0;
			foreach (Enemy item in enemiesInGame)
			{
				health += item.MaxHealth;
			}
			return health;
		}
	}

	public int EnemiesInScene
	{
		get
		{
			return enemiesInGame.Count;
		}
	}

	public EnemyInterpreter CurrentEnemyInterpreter
	{
		get
		{
			return currentEnemyInterpreter;
		}
	}

	public Enemy[] EnemiesInGame
	{
		get
		{
			// Returns a new array each call, so callers hold a snapshot that does not change as
			// enemies die.
			return enemiesInGame.ToArray();
		}
	}

	protected override void Awake()
	{
		base.Awake();
		// InitInterpreter reads GameModeManager, AdventureModeManager and the selected hero, so
		// that state must be set before this object awakens.
		InitCosts();
		InitInterpreter();
	}

	private void Start()
	{
		GameManager.OnGameOver += GameOver;
		GameManager.OnPauseGame += PauseAll;
		GameManager.OnResumeGame += ResumeAll;
		// Starting a game resumes every registered enemy, just as a resume does.
		GameManager.OnStartGame += ResumeAll;
		GameManager.OnRestartGame += Restart;
		LevelLoader.OnNeedPrepareToRelease += ForceDestroyAll;
	}

	private void PauseAll()
	{
		if (this.OnPause != null)
		{
			this.OnPause();
		}
	}

	private void GameOver()
	{
		// Unsubscribes itself, so one subscription cleans up at most once. Enemies flagged
		// IsValidLastTarget are left untouched.
		GameManager.OnGameOver -= GameOver;
		foreach (Enemy item in enemiesInGame)
		{
			if (!item.IsValidLastTarget)
			{
				item.CleanEnemy();
			}
		}
	}

	private void ResumeAll()
	{
		if (this.OnResume != null)
		{
			this.OnResume();
		}
	}

	private void Restart()
	{
		// Drops every pause and resume subscriber without changing the enemy lists.
		this.OnPause = null;
		this.OnResume = null;
	}

	private void InitCosts()
	{
		using (MemoryStream stream = new MemoryStream(PreloadCSVConfigsManager.LoadCsvFile("EnemiesCosts")))
		{
			using (CsvFileReader csvFileReader = new CsvFileReader(stream))
			{
				CsvRow row = new CsvRow();
				// The first row is read and discarded as a header.
				csvFileReader.ReadRow(row);
				enemyCosts = new Dictionary<string, EnemyCost>();
				while (csvFileReader.ReadRow(row))
				{
					// Dictionary.Add throws ArgumentException if two rows share the same enemy
					// name in column 0.
					enemyCosts.Add(row[0], new EnemyCost(row));
				}
			}
		}
	}

	private void InitInterpreter()
	{
		// In Adventure mode with no selected stage, the interpreter stays null and
		// CurrentEnemyInterpreter returns null.
		if (GameModeManager.CurrentMode == GameModeEnum.Adventure && AdventureModeManager.SelectedStage == null)
		{
			currentEnemyInterpreter = null;
			Debugging.DebugLogError("Stage doesn't set");
			return;
		}
		if (GameModeManager.CurrentMode == GameModeEnum.Adventure)
		{
			using (MemoryStream stream = new MemoryStream(PreloadCSVConfigsManager.LoadCsvFile("EnemyTypes")))
			{
				using (CsvFileReader csvFileReader = new CsvFileReader(stream))
				{
					CsvRow row = new CsvRow();
					csvFileReader.ReadRow(row);
					currentEnemyInterpreter = new EnemyInterpreter();
					string packName = string.Empty;
					while (csvFileReader.ReadRow(row))
					{
						// A blank first column inherits the last pack name. Rows "A", "", "B"
						// therefore belong to packs A, A and B.
						if (!row[0].IsNullOrEmpty())
						{
							packName = row[0];
						}
						if (packName.Equals(AdventureModeManager.SelectedStage.WavesPackName))
						{
							// The columns are type key, enemy name, chance and chest id.
							currentEnemyInterpreter.Add(row[1], row[2], Helper.ConvertToFloat(row[3]), row[4]);
						}
					}
				}
			}
		}
		else
		{
			using (MemoryStream stream = new MemoryStream(PreloadCSVConfigsManager.LoadCsvFile("MultiplayerEnemyTypes")))
			{
				using (CsvFileReader csvFileReader = new CsvFileReader(stream))
				{
					CsvRow row = new CsvRow();
					csvFileReader.ReadRow(row);
					currentEnemyInterpreter = new EnemyInterpreter();
					int minLevel = 0;
					int maxLevel = 0;
					int heroLevel = SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType);
					while (csvFileReader.ReadRow(row))
					{
						if (!row[0].IsNullOrEmpty())
						{
							// A range cell such as "5-10" gives min 5 and max 10, both inclusive.
							// Rows with a blank first cell reuse the last range, and rows before
							// any range use 0-0.
							string[] levelRange = row[0].Split(new char[1]
							{
								'-'
							});
							minLevel = Convert.ToInt32(levelRange[0]);
							maxLevel = Convert.ToInt32(levelRange[1]);
						}
						if (minLevel <= heroLevel && heroLevel <= maxLevel)
						{
							currentEnemyInterpreter.Add(row[1], row[2], Helper.ConvertToFloat(row[3]), row[4]);
						}
					}
				}
			}
		}
	}

	private void EnemyKilled(GamePerson person)
	{
		// Undoes everything the create and spawn paths attached except OnObjectDestroyed. That one
		// stays so EnemyDestroyed can later drop the enemy from enemyInstances.
		person.OnDeath -= EnemyKilled;
		OnPause -= person.Pause;
		OnResume -= person.Resume;
		// The daily statistics are recorded and the enemy leaves enemiesInGame before
		// OnEnemyKilled is raised, so listeners already see the reduced count.
		SingletonMonoBehaviour<DailyStatisticsManager>.Instance.EnemyIsDead(((Enemy)person).Type);
		enemiesInGame.Remove((Enemy)person);
		if (EnemyManager.OnEnemyKilled != null)
		{
			EnemyManager.OnEnemyKilled((Enemy)person);
		}
		((Enemy)person).OnStartAttackAnimation -= AttackAnimationStarted;
		person.OnHealthChanged -= HealthChanged;
		person.OnMoveToChanged -= MoveToChanged;
	}

	private void HideEnemyKilled(GamePerson person)
	{
		// The same teardown as EnemyKilled, but without raising OnEnemyKilled.
		person.OnDeath -= HideEnemyKilled;
		OnPause -= person.Pause;
		OnResume -= person.Resume;
		SingletonMonoBehaviour<DailyStatisticsManager>.Instance.EnemyIsDead(((Enemy)person).Type);
		enemiesInGame.Remove((Enemy)person);
		((Enemy)person).OnStartAttackAnimation -= AttackAnimationStarted;
		person.OnHealthChanged -= HealthChanged;
		person.OnMoveToChanged -= MoveToChanged;
	}

	private void EnemyDestroyed(GamePerson person)
	{
		enemyInstances.Remove(person);
	}

	private void EnemySpawned(GamePerson person)
	{
		// A one-shot handler. Health, move and attack forwarding start only after spawn, so those
		// events are not re-raised before the enemy spawns.
		person.OnSpawn -= EnemySpawned;
		if (EnemyManager.OnEnemySpawned != null)
		{
			EnemyManager.OnEnemySpawned((Enemy)person);
		}
		((Enemy)person).OnStartAttackAnimation += AttackAnimationStarted;
		person.OnHealthChanged += HealthChanged;
		person.OnMoveToChanged += MoveToChanged;
	}

	private void HideEnemySpawned(GamePerson person)
	{
		// The hidden variant attaches the same forwarding but does not raise OnEnemySpawned.
		person.OnSpawn -= HideEnemySpawned;
		((Enemy)person).OnStartAttackAnimation += AttackAnimationStarted;
		person.OnHealthChanged += HealthChanged;
		person.OnMoveToChanged += MoveToChanged;
	}

	private void MoveToChanged(GamePerson person, Vector3 position, float moveSpeed)
	{
		if (EnemyManager.OnEnemyMoveToChanged != null)
		{
			EnemyManager.OnEnemyMoveToChanged((Enemy)person, position, moveSpeed);
		}
	}

	private void HealthChanged(GamePerson person, int health, int maxHealth)
	{
		if (EnemyManager.OnEnemyHealthChanged != null)
		{
			EnemyManager.OnEnemyHealthChanged((Enemy)person, health, maxHealth);
		}
	}

	private void AttackAnimationStarted(Enemy enemy, AttackTypeEnum type)
	{
		if (EnemyManager.OnEnemyStartAttackAnimation != null)
		{
			EnemyManager.OnEnemyStartAttackAnimation(enemy, type);
		}
	}

	private void ForceDestroyAll()
	{
		// A one-shot handler. Every instance still tracked is force-destroyed, dead or alive, then
		// the list is emptied.
		LevelLoader.OnNeedPrepareToRelease -= ForceDestroyAll;
		foreach (GamePerson enemyInstance in enemyInstances)
		{
			enemyInstance.DestroySelfForce();
		}
		enemyInstances.Clear();
	}

	protected override void OnDestroy()
	{
		// Static events outlive this instance, so clearing them keeps handlers from this scene
		// from reaching a later manager's enemies.
		EnemyManager.OnEnemyKilled = null;
		EnemyManager.OnEnemySpawned = null;
		EnemyManager.OnEnemyStartAttackAnimation = null;
		EnemyManager.OnEnemyHealthChanged = null;
		EnemyManager.OnEnemyMoveToChanged = null;
		this.OnPause = null;
		this.OnResume = null;
		GameManager.OnGameOver -= GameOver;
		GameManager.OnPauseGame -= PauseAll;
		GameManager.OnResumeGame -= ResumeAll;
		GameManager.OnStartGame -= ResumeAll;
		GameManager.OnRestartGame -= Restart;
		LevelLoader.OnNeedPrepareToRelease -= ForceDestroyAll;
		base.OnDestroy();
	}

	public void PreloadEnemy(GameObject template)
	{
		// The Enemy component may sit on a child object. Its Parent transform is moved under this
		// manager, and the copy is left inactive until a Create method activates it.
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(template, Vector3.zero, Quaternion.identity);
		Enemy componentInChildren = gameObject.GetComponentInChildren<Enemy>();
		componentInChildren.Parent.parent = CachedTransform;
		gameObject.SetActive(false);
		if (!poolEnemies.ContainsKey(template))
		{
			poolEnemies.Add(template, new List<Enemy>());
		}
		poolEnemies[template].Add(componentInChildren);
	}

	public EnemyCost GetCost(string enemyName)
	{
		// An unknown name gets an all-zero cost, so GetGold and GetExp return 0 for any positive
		// hero level.
		return enemyCosts.ContainsKey(enemyName) ? enemyCosts[enemyName] : new EnemyCost();
	}

	public Enemy CreateEnemy(GameObject template)
	{
		Enemy enemy = null;
		// Reuses the first pooled instance for this template, or instantiates a new one when the
		// pool is missing or empty.
		if (poolEnemies.ContainsKey(template) && poolEnemies[template].Count > 0)
		{
			enemy = poolEnemies[template][0];
			poolEnemies[template].RemoveAt(0);
		}
		else
		{
			enemy = ((GameObject)UnityEngine.Object.Instantiate(template, Vector3.zero, Quaternion.identity)).GetComponentInChildren<Enemy>();
			enemy.Parent.parent = CachedTransform;
		}
		enemy.Parent.gameObject.SetActive(true);
		// Removing before adding means an enemy that already carries these handlers gets them only
		// once.
		enemy.OnDeath -= EnemyKilled;
		enemy.OnDeath += EnemyKilled;
		enemy.OnSpawn -= EnemySpawned;
		enemy.OnSpawn += EnemySpawned;
		OnPause += enemy.Pause;
		OnResume += enemy.Resume;
		enemy.OnObjectDestroyed += EnemyDestroyed;
		enemyInstances.Add(enemy);
		enemiesInGame.Add(enemy);
		// The suffix is the live count after adding: the third live enemy gets " 3". Suffixes can
		// repeat after deaths.
		enemy.name = enemy.name + " " + enemiesInGame.Count;
		return enemy;
	}

	/// <summary>
	/// Mirrors CreateEnemy but wires the Hide handlers. Spawn and death stay silent on the static
	/// events, while health, move and attack are still forwarded.
	/// </summary>
	public Enemy CreateHideEnemy(GameObject template)
	{
		Enemy enemy = null;
		if (poolEnemies.ContainsKey(template) && poolEnemies[template].Count > 0)
		{
			enemy = poolEnemies[template][0];
			poolEnemies[template].RemoveAt(0);
		}
		else
		{
			enemy = ((GameObject)UnityEngine.Object.Instantiate(template, Vector3.zero, Quaternion.identity)).GetComponentInChildren<Enemy>();
			enemy.Parent.parent = CachedTransform;
		}
		enemy.Parent.gameObject.SetActive(true);
		enemy.OnDeath -= HideEnemyKilled;
		enemy.OnDeath += HideEnemyKilled;
		enemy.OnSpawn -= HideEnemySpawned;
		enemy.OnSpawn += HideEnemySpawned;
		OnPause += enemy.Pause;
		OnResume += enemy.Resume;
		enemy.OnObjectDestroyed += EnemyDestroyed;
		enemyInstances.Add(enemy);
		enemiesInGame.Add(enemy);
		enemy.name = enemy.name + " " + enemiesInGame.Count;
		return enemy;
	}

	public List<GamePerson> GetEnemiesInRange(Vector3 position, float range)
	{
		List<GamePerson> list = new List<GamePerson>();
		// Compares squared distances, so range 3 tests against 9. Enemies exactly at the range are
		// included.
		float sqrRange = range * range;
		foreach (Enemy item in enemiesInGame)
		{
			if ((position - item.Position).sqrMagnitude <= sqrRange)
			{
				list.Add(item);
			}
		}
		return list;
	}

	public List<GamePerson> GetNearestEnemies(Vector3 position)
	{
		List<Enemy> sortedEnemies = new List<Enemy>(enemiesInGame);
		// Sorts a copy of the live list nearest first by squared distance. Every live enemy is
		// returned, not a limited count.
		sortedEnemies.Sort((a, b) => (a.Position - position).sqrMagnitude.CompareTo((b.Position - position).sqrMagnitude));
		List<GamePerson> list = new List<GamePerson>();
		foreach (Enemy value in sortedEnemies)
		{
			list.Add(value);
		}
		return list;
	}

	public void SelectEnemy(GamePerson enemy)
	{
		// Clears every selection first, so at most one enemy ends up selected. If the argument
		// fails the checks, none is selected.
		ResetSelectorEnemy();
		if (enemy != null && (enemy.PersonType.Equals(PersonType.Enemy) || enemy.PersonType.Equals(PersonType.Boss)) && enemiesInGame.Contains((Enemy)enemy))
		{
			(enemy as Enemy).TurnOnSelection();
		}
	}

	public void ResetSelectorEnemy()
	{
		foreach (Enemy item in enemiesInGame)
		{
			item.TurnOffSelection();
		}
	}
}
