/*
 * Connects the local match to the opponent through RequestManager. Awake subscribes to wave,
 * altar, hero, enemy, game and request events. Spawns, deaths and stat changes of tracked local
 * persons become outgoing requests, while incoming opponent messages update an OpponentGameInfo
 * record set and are re-raised as the OnOpponent events. Once the game starts, positions of
 * tracked persons are batched and sent on a repeating timer, and timed event logs accumulate for
 * the base-destroyed and session-complete requests. Every Awake subscription has a matching
 * removal in OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoSerializableClasses;
using UnityDebugging;
using Debugging = UnityDebugging.Debugging;


public class MultiplayerModeManager : SingletonMonoBehaviour<MultiplayerModeManager>
{
	/// <summary>
	/// Wave pack name handed to WavesManager.Init in Awake.
	/// </summary>
	public const string WAVES_PACK_NAME = "Level_multiplayer";

	/// <summary>
	/// Seconds between position batches; 0.5 gives about two sends per second.
	/// </summary>
	[SerializeField]
	private float sendPositionInterval = 0.5f;
	[SerializeField]
	private AltarHero altar;
	[SerializeField]
	private List<MultiplayerAbilityBase> abilities;

	/// <summary>
	/// Created lazily through SendPositionTimer.
	/// </summary>
	private Timer sendPositionTimer;
	/// <summary>
	/// Event log entries in arrival order; nothing here removes them, so each dump holds everything
	/// recorded since this object was created.
	/// </summary>
	private List<ProtoLogInfo> logs = new List<ProtoLogInfo>();
	/// <summary>
	/// Local persons whose changes are sent to the opponent; stat changes of anyone not in this
	/// list are ignored.
	/// </summary>
	private List<GamePerson> personsInGame = new List<GamePerson>();
	/// <summary>
	/// Reusable buffer for one batch, emptied after each send.
	/// </summary>
	private List<ProtoPersonPosition> positions = new List<ProtoPersonPosition>();
	
	/// <summary>
	/// Created lazily through OpponentInfo.
	/// </summary>
	private OpponentGameInfo opponentInfo;

	/// <summary>
	/// Set by WinGame from the server's win message and null until then.
	/// </summary>
	private InProtoYouAreWin endGameResult;

	public static event Action<PersonInfo> OnOpponentPersonCreatedOnMap;
	public static event Action<PersonInfo[]> OnOpponentPersonsPositionChangedOnMap;
	public static event Action<PersonInfo> OnOpponentPersonDestroyedOnMap;
	public static event Action<PersonInfo> OnOpponentHeroHealthChanged;
	public static event Action<PersonInfo> OnOpponentAltarHeroHealthChanged;
	public static event Action<PersonInfo> OnOpponentHeroManaChanged;
	public static event Action<PersonInfo> OnOpponentHeroExperienceChanged;
	public static event Action<PersonInfo> OnOpponentHeroLevelChanged;

	public float SendPositionInterval
	{
		get
		{
			return sendPositionInterval;
		}
	}
	public List<MultiplayerAbilityBase> Abilities
	{
		get
		{
			return abilities;
		}
	}

	public InProtoYouAreWin EndGameResult
	{
		get
		{
			return endGameResult;
		}
	}

	/// <summary>
	/// Returns null when no ability has the id.
	/// </summary>
	public MultiplayerAbilityBase GetAbilityBy(string id)
	{
		return abilities.Find(ability => ability.Id == id);
	}

	private OpponentGameInfo OpponentInfo
	{
		get
		{
			return opponentInfo ?? (opponentInfo = new OpponentGameInfo());
		}
	}

	private Timer SendPositionTimer
	{
		get
		{
			return sendPositionTimer ?? (sendPositionTimer = SingletonMonoBehaviour<TimerManager>.Instance.GetTimer(gameObject));
		}
	}

	protected override void Awake()
	{
		base.Awake();

		// Each ability's owner effect is forwarded to the opponent through ActivateTrouble.
		foreach (var ability in abilities)
		{
			ability.OnOwnerEffectActivated += ActivateTrouble;
		}

		// The wave and neutral managers are initialised for the multiplayer pack here, before any
		// game starts.
		SingletonMonoBehaviour<WavesManager>.Instance.Init(WAVES_PACK_NAME);
		SingletonMonoBehaviour<NeutralsManager>.Instance.Init();

		WavesManager.OnStartWave += LogStartEnemyWave;
		WavesManager.OnEndWave += LogEndEnemyWave;
		WavesManager.OnSpawnEnemy += LogSpawnEnemy;
		WavesManager.OnKillEnemy += LogKillEnemy;
		WavesManager.OnWavePackEnd += CompleteGame;

		// Altar health shares the HealthChanged handler with heroes; it is forwarded only after
		// StartGame adds the altar to the tracked list.
		AltarHero.OnAltarDestroyed += AltarDestroyed;
		AltarHero.OnAltarHealthChanged += HealthChanged;

		HeroManager.OnHeroSpawned += PersonCreate;
		HeroManager.OnHeroRespawned += PersonCreate;
		HeroManager.OnHeroKilled += PersonDestroy;

		HeroManager.OnHeroLevelChanged += LevelChanged;
		HeroManager.OnHeroExperienceChanged += ExperienceChanged;
		HeroManager.OnHeroManaChanged += ManaChanged;
		HeroManager.OnHeroHealthChanged += HealthChanged;

		// A hero kill both sends a destroy request and logs the kill.
		HeroManager.OnHeroKilled += LogKillHero;
		
		EnemyManager.OnEnemySpawned += PersonCreate;
		EnemyManager.OnEnemyKilled += PersonDestroy;

		GameManager.OnLeaveGameSession += LeaveGame;
		GameManager.OnStartGame += LogStartGameSession;
		GameManager.OnStartGame += StartGame;
		GameManager.OnGameOver += GameOver;

		RequestManager.OnYouAreWin += WinGame;
		RequestManager.OnYouAreLose += LoseGame;
		RequestManager.OnNeedCreatePersonOnMap += NeedCreatePersonOnMap;
		RequestManager.OnNeedDestroyPersonOnMap += NeedDestroyPersonOnMap;
		RequestManager.OnNeedUpdatePositions += NeedUpdatePositions;
		RequestManager.OnUpdateHealthValue += UpdateHealthValue;
		RequestManager.OnUpdateManaValue += UpdateManaValue;
		RequestManager.OnUpdateExperienceValue += UpdateExperienceValue;
		RequestManager.OnUpdateLevelValue += UpdateLevelValue;

		RequestManager.OnActivateTrouble += NeedActivateTrouble;
	}

	/// <summary>
	/// Static events outlive this object, so each Awake subscription is removed here, and any new
	/// one needs the same pair.
	/// </summary>
	protected override void OnDestroy()
	{
        WavesManager.OnStartWave -= LogStartEnemyWave;
        WavesManager.OnEndWave -= LogEndEnemyWave;
        WavesManager.OnSpawnEnemy -= LogSpawnEnemy;
        WavesManager.OnKillEnemy -= LogKillEnemy;
        WavesManager.OnWavePackEnd -= CompleteGame;

		AltarHero.OnAltarDestroyed -= AltarDestroyed;
		AltarHero.OnAltarHealthChanged -= HealthChanged;

		HeroManager.OnHeroSpawned -= PersonCreate;
		HeroManager.OnHeroRespawned -= PersonCreate;
		HeroManager.OnHeroKilled -= PersonDestroy;

		HeroManager.OnHeroLevelChanged -= LevelChanged;
		HeroManager.OnHeroExperienceChanged -= ExperienceChanged;
		HeroManager.OnHeroManaChanged -= ManaChanged;
		HeroManager.OnHeroHealthChanged -= HealthChanged;

		HeroManager.OnHeroKilled -= LogKillHero;
		
		EnemyManager.OnEnemySpawned -= PersonCreate;
		EnemyManager.OnEnemyKilled -= PersonDestroy;

		GameManager.OnLeaveGameSession -= LeaveGame;
		GameManager.OnStartGame -= LogStartGameSession;
		GameManager.OnStartGame -= StartGame;
		GameManager.OnGameOver -= GameOver;

		RequestManager.OnYouAreWin -= WinGame;
		RequestManager.OnYouAreLose -= LoseGame;
		RequestManager.OnNeedCreatePersonOnMap -= NeedCreatePersonOnMap;
		RequestManager.OnNeedDestroyPersonOnMap -= NeedDestroyPersonOnMap;
		RequestManager.OnNeedUpdatePositions -= NeedUpdatePositions;
		RequestManager.OnUpdateHealthValue -= UpdateHealthValue;
		RequestManager.OnUpdateManaValue -= UpdateManaValue;
		RequestManager.OnUpdateExperienceValue -= UpdateExperienceValue;
		RequestManager.OnUpdateLevelValue -= UpdateLevelValue;

		RequestManager.OnActivateTrouble -= NeedActivateTrouble;

		// The outgoing static events lose all their subscribers.
		OnOpponentPersonCreatedOnMap = null;
		OnOpponentPersonsPositionChangedOnMap = null;
		OnOpponentPersonDestroyedOnMap = null;

		OnOpponentHeroHealthChanged = null;
		OnOpponentHeroManaChanged = null;
		OnOpponentHeroExperienceChanged = null;
		OnOpponentHeroLevelChanged = null;

		// Drops all stored opponent records.
		OpponentInfo.Clear();

		base.OnDestroy();
	}

	/// <summary>
	/// Adds the person only once, but sends a create request on every call, so a respawned hero is
	/// announced again while it stays in the list.
	/// </summary>
	private void PersonCreate(GamePerson person)
	{
		if (!personsInGame.Contains(person))
		{
			personsInGame.Add(person);
		}

		SingletonMonoBehaviour<RequestManager>.Instance.CreatePersonOnMap(
			person.PersonId, (int)person.PersonType, person.Position);
	}

    /// <summary>
    /// Stores or reuses the opponent's record, then tells listeners it appeared.
    /// </summary>
    private void NeedCreatePersonOnMap(InProtoNeedCreatePersonOnMap data)
	{
		PersonInfo personInfo = OpponentInfo.CreatePerson(data);

		if (OnOpponentPersonCreatedOnMap != null)
		{
			OnOpponentPersonCreatedOnMap(personInfo);
		}
	}

	/// <summary>
	/// Unsubscribes first and subscribes again at the end, so the handler stays registered once
	/// whether the timer or StartGame called it. A batch is sent only when it is non-empty, and the
	/// timer is then rearmed for sendPositionInterval.
	/// </summary>
	private void SendPositions(Timer t)
	{
		t.OnTimeOutTick -= SendPositions;

		// Each tracked person's current place goes in the batch.
		foreach (GamePerson person in personsInGame)
		{
			// Unity's overloaded null check also skips persons whose objects have been destroyed.
			if (person != null)
				positions.Add(new ProtoPersonPosition(person.PersonId, person.Position, person.MoveSpeed, person.MoveSpeed));
		}

		if (positions.Count > 0)
		{
			SingletonMonoBehaviour<RequestManager>.Instance.UpdatePositions(positions.ToArray());
		}
		// Cleared after the array copy so the next batch starts empty.
		positions.Clear();

		t.StartTimer(sendPositionInterval);
		t.OnTimeOutTick += SendPositions;
	}

	/// <summary>
	/// Listeners receive every known opponent record, including ones flagged dead, not just the
	/// ones that moved.
	/// </summary>
	private void NeedUpdatePositions(ProtoPersonPosition[] personPositionList)
	{
		PersonInfo[] personInfoList = OpponentInfo.UpdatePositions(personPositionList);

		if (OnOpponentPersonsPositionChangedOnMap != null)
		{
			OnOpponentPersonsPositionChangedOnMap(personInfoList);
		}
	}

	/// <summary>
	/// Only enemies and bosses leave the tracked list, and any queued position of theirs is
	/// dropped. Heroes stay, so their later stat changes are still sent. A destroy request goes out
	/// for any tracked person.
	/// </summary>
	private void PersonDestroy(GamePerson personObject)
	{
		if (personsInGame.Contains(personObject))
		{
			if (personObject.PersonType == PersonType.Enemy || personObject.PersonType == PersonType.Boss)
			{
				personsInGame.Remove(personObject);
				positions.RemoveAll(p => p.personId == personObject.PersonId);
			}
			SingletonMonoBehaviour<RequestManager>.Instance.DestroyPersonOnMap(personObject.PersonId);
		}
	}

	/// <summary>
	/// An unknown id yields null and raises nothing.
	/// </summary>
	private void NeedDestroyPersonOnMap(InProtoNeedDestroyPersonOnMap data)
	{
		PersonInfo personInfo = OpponentInfo.DestroyPerson(data);

		if (personInfo != null && OnOpponentPersonDestroyedOnMap != null)
		{
			OnOpponentPersonDestroyedOnMap(personInfo);
		}
	}

	private void HealthChanged(GamePerson personObject, int health, int maxHealth)
	{
		if (personsInGame.Contains(personObject))
		{
			SingletonMonoBehaviour<RequestManager>.Instance.ChangeHealth(
				personObject.PersonId, health, maxHealth);
		}
	}

	/// <summary>
	/// Hero and altar updates raise separate events; records of other types are updated without an
	/// event.
	/// </summary>
	private void UpdateHealthValue(InProtoUpdateHealthValue data)
	{
		PersonInfo personInfo = OpponentInfo.UpdateHealth(data);

		if (personInfo != null)
		{
			if (personInfo.type == PersonType.Hero)
			{
				if (OnOpponentHeroHealthChanged != null)
				{
					OnOpponentHeroHealthChanged(personInfo);
				}
			}
			else if (personInfo.type == PersonType.Altar)
			{
				if (OnOpponentAltarHeroHealthChanged != null)
				{
					OnOpponentAltarHeroHealthChanged(personInfo);
				}
			}
		}
	}

	private void ManaChanged(GamePerson personObject, int mana, int maxMana)
	{
		if (personsInGame.Contains(personObject))
		{
			SingletonMonoBehaviour<RequestManager>.Instance.ChangeMana(
				personObject.PersonId, mana, maxMana);
		}
	}

	private void UpdateManaValue(InProtoUpdateManaValue data)
	{
		PersonInfo personInfo = OpponentInfo.UpdateMana(data);

		if (personInfo != null && personInfo.type == PersonType.Hero)
		{
			if (OnOpponentHeroManaChanged != null)
			{
				OnOpponentHeroManaChanged(personInfo);
			}
		}
	}

	private void ExperienceChanged(GamePerson personObject, int experience, int experienceToNextLevel)
	{
		if (personsInGame.Contains(personObject))
		{
			SingletonMonoBehaviour<RequestManager>.Instance.ChangeExperience(
				personObject.PersonId, experience, experienceToNextLevel);
		}
	}

	private void UpdateExperienceValue(InProtoUpdateExperienceValue data)
	{
		PersonInfo personInfo = OpponentInfo.UpdateExperience(data);

		if (personInfo != null && personInfo.type == PersonType.Hero)
		{
			if (OnOpponentHeroExperienceChanged != null)
			{
				OnOpponentHeroExperienceChanged(personInfo);
			}
		}
	}

	private void LevelChanged(Hero heroObject, int level)
	{
		if (personsInGame.Contains(heroObject))
		{
			SingletonMonoBehaviour<RequestManager>.Instance.ChangeLevel(
				heroObject.PersonId, level);
		}
	}

	private void UpdateLevelValue(InProtoUpdateLevelValue data)
	{
		PersonInfo personInfo = OpponentInfo.UpdateLevel(data);

		if (personInfo != null && personInfo.type == PersonType.Hero)
		{
			if (OnOpponentHeroLevelChanged != null)
			{
				OnOpponentHeroLevelChanged(personInfo);
			}
		}
	}

	/// <summary>
	/// Runs the opponent side of every ability whose Id matches, so abilities sharing an id all
	/// fire.
	/// </summary>
	private void NeedActivateTrouble(string troubleId)
	{
		foreach (var ability in abilities)
		{
			if (ability.Id.Equals(troubleId))
			{
				ability.OpponentRun();
			}
		}
	}

	/// <summary>
	/// Called when a local ability's owner effect activates; only its Id is sent.
	/// </summary>
	private void ActivateTrouble(MultiplayerAbilityBase ability)
	{
		SingletonMonoBehaviour<RequestManager>.Instance.ActivateTrouble(ability.Id);
	}

	/// <summary>
	/// The altar is tracked first so its health is forwarded. The direct SendPositions call sends
	/// the first batch and starts the timer loop.
	/// </summary>
	private void StartGame()
	{
		PersonCreate(altar);
		SendPositions(SendPositionTimer);
	}

	/// <summary>
	/// Stops the position timer and sends the player profile.
	/// </summary>
	private void GameOver()
	{
		Debugging.DebugLog(name, "GameOver()", "You are", GameManager.ResultGame);
		SendPositionTimer.OnTimeOutTick += SendPositions;
		SendPositionTimer.StopTimer();
		SingletonMonoBehaviour<PlayersManager>.Instance.SendProfile();
	}

	/// <summary>
	/// The defeat report carries a copy of all logs collected so far.
	/// </summary>
	private void AltarDestroyed(AltarHero altar)
	{
        SingletonMonoBehaviour<RequestManager>.Instance.BaseDestroyed(LogDump());
	}
	private void LeaveGame()
	{
		SingletonMonoBehaviour<RequestManager>.Instance.GameSessionLeave();
	}

	/// <summary>
	/// The end of the wave pack reports completion with the same log copy.
	/// </summary>
	private void CompleteGame()
	{
        SingletonMonoBehaviour<RequestManager>.Instance.GameSessionComplete(LogDump());
	}

	/// <summary>
	/// The result is stored before the end panel is shown, so EndGameResult already holds it by
	/// then.
	/// </summary>
	private void WinGame(InProtoYouAreWin data)
	{
		endGameResult = data;

		SingletonMonoBehaviour<GameManager>.Instance.WinGame();
		SingletonMonoBehaviour<UIGameManager>.Instance.ShowEndGamePanel();
	}

	private void LoseGame()
	{
		SingletonMonoBehaviour<GameManager>.Instance.LoseGame();
		SingletonMonoBehaviour<UIGameManager>.Instance.ShowEndGamePanel();
	}
    

    #region Logs
    /// <summary>
    /// Each log handler asks RequestManager to record the event and stores the time marker it
    /// returns under an event name.
    /// </summary>
    private void LogStartGameSession()
    {
        float time = SingletonMonoBehaviour<RequestManager>.Instance.LogStartGameSession();
        AddLog("StartGameSession", time);
    }

    private void LogStartEnemyWave(Wave wave)
    {
		float time = SingletonMonoBehaviour<RequestManager>.Instance.LogStartEnemyWave(wave.GetInstanceID(), wave.CountOfEnemies);
		AddLog("StartEnemyWave", time);
    }

    private void LogEndEnemyWave(Wave wave)
    {
		float time = SingletonMonoBehaviour<RequestManager>.Instance.LogEndEnemyWave(wave.GetInstanceID());
		AddLog("EndEnemyWave", time);
    }

    private void LogSpawnEnemy(Wave wave, GamePerson enemy)
    {
		float time = SingletonMonoBehaviour<RequestManager>.Instance.LogSpawnEnemy(wave.gameObject.GetInstanceID());
		AddLog("SpawnEnemy", time);
    }

    private void LogKillEnemy(Wave wave, GamePerson enemy)
    {
		float time = SingletonMonoBehaviour<RequestManager>.Instance.LogKillEnemy(wave.gameObject.GetInstanceID());
		AddLog("KillEnemy", time);
    }

    private void LogKillHero(GamePerson hero)
    {
		float time = SingletonMonoBehaviour<RequestManager>.Instance.LogKillHero();
		AddLog("KillHero", time);
    }

	private void AddLog(string eventName, float timeMarker)
	{
		logs.Add(new ProtoLogInfo(eventName, timeMarker));
	}

    /// <summary>
    /// Returns a copy, so later entries do not change an array already handed out.
    /// </summary>
    private ProtoLogInfo[] LogDump()
    {
		return logs.ToArray();
    }
	#endregion



	/// <summary>
	/// Mirrors the opponent's persons by id using linear lookups. Records are only flagged on
	/// death, not removed, so a respawn or a late update still finds them.
	/// </summary>
	public class OpponentGameInfo
	{
		private readonly List<PersonInfo> personsInfo = new List<PersonInfo>();

		/// <summary>
		/// A respawn reuses the existing record, moving it and clearing isDeath.
		/// </summary>
		public PersonInfo CreatePerson(InProtoNeedCreatePersonOnMap data)
		{
			PersonInfo personInfo = personsInfo.Find(eInfo => eInfo.id == data.personId);

			if (personInfo == null)
			{
				personInfo = new PersonInfo(data.personId, (PersonType)data.personType);
				personsInfo.Add(personInfo);
			}

			personInfo.position = (Vector3)data.spawnPosition;
			personInfo.isDeath = false;
			return personInfo;
		}

		/// <summary>
		/// Ids without a record are skipped.
		/// </summary>
		public PersonInfo[] UpdatePositions(ProtoPersonPosition[] personPositionList)
		{
			foreach (var personPosition in personPositionList)
			{
				var personInfo = personsInfo.Find(pInfo => pInfo.id == personPosition.personId);

				if (personInfo != null)
				{
					personInfo.position = (Vector3)personPosition.position;
				}
			}

			return personsInfo.ToArray();
		}

		/// <summary>
		/// Flags the record rather than removing it, and returns null for an unknown id.
		/// </summary>
		public PersonInfo DestroyPerson(InProtoNeedDestroyPersonOnMap data)
		{
			PersonInfo personInfo = personsInfo.Find(eInfo => eInfo.id == data.personId);

			if (personInfo != null)
			{
				personInfo.isDeath = true;
			}
				
			return personInfo;
		}

		/// <summary>
		/// The update methods return null for an unknown id, and callers check for null before
		/// raising events.
		/// </summary>
		public PersonInfo UpdateHealth(InProtoUpdateHealthValue data)
		{
			PersonInfo personInfo = personsInfo.Find(eInfo => eInfo.id == data.personId);

			if (personInfo != null)
			{
				personInfo.health = data.currentValue;
				personInfo.maxHealth = data.maxValue;
			}

			return personInfo;
		}

		public PersonInfo UpdateMana(InProtoUpdateManaValue data)
		{
			PersonInfo personInfo = personsInfo.Find(eInfo => eInfo.id == data.personId);

			if (personInfo != null)
			{
				personInfo.mana = data.currentValue;
				personInfo.maxMana = data.maxValue;
			}

			return personInfo;
		}
			
		public PersonInfo UpdateExperience(InProtoUpdateExperienceValue data)
		{
			PersonInfo personInfo = personsInfo.Find(eInfo => eInfo.id == data.personId);

			if (personInfo != null)
			{
				personInfo.experience = data.currentValue;
				personInfo.experienceToNextLevel = data.needValue;
			}

			return personInfo;
		}

		public PersonInfo UpdateLevel(InProtoUpdateLevelValue data)
		{
			PersonInfo personInfo = personsInfo.Find(eInfo => eInfo.id == data.personId);

			if (personInfo != null)
			{
				personInfo.level = data.currentValue;
			}

			return personInfo;
		}

		public void Clear()
		{
			personsInfo.Clear();
		}
	}
}
