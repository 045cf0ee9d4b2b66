/*
 * Runs adventure mode: it builds the stage list lazily from the LevelPreferences CSV, keeps the
 * selected stage in PlayerPrefs, and drives a level from start to win or loss. Stages turns each
 * parsed CSV row into a StageSettings, which attaches its unlock condition component to this
 * GameObject. Outside the menu scene, Awake subscribes to wave, altar and game-over events.
 * StageDone and StageFail then ask GameManager to win or lose and hook the matching session event,
 * whose handler unsubscribes itself. On a win, GameWined builds a reward from newly earned stars,
 * credits it, stores the stars, checks whole-adventure completion and saves the profile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ReadWriteCsv;
using UnityDebugging;
using UnityEngine;

public class AdventureModeManager : SingletonMonoBehaviour<AdventureModeManager>
{
	public const int NUMBER_OF_EPISODES = 7;
	/// <summary>
	/// Stars per stage. GetRewardExperience and GetRewardGold index the star arrays from 0 to
	/// NUMBER_OF_STARS - 1, and CompleteAdventure starts its minimum at this value.
	/// </summary>
	public const int NUMBER_OF_STARS = 3;

	public static int unlockedEpisod = 0;
	public static int unlockedStage = 0;

	/// <summary>
	/// Static and shared by all instances; Awake restores it from PlayerPrefs and the SelectedStage
	/// setter writes it back.
	/// </summary>
	private static StageSettings selectedStage;
    /// <summary>
    /// Parsed CSV rows keyed by stage id, the first column. Being static, a later instance reuses
    /// the rows instead of reading the file again.
    /// </summary>
    private static Dictionary<string, StageSettingsContainer> loadedPreferences;

	[SerializeField]
	private List<StageSettings> stages = new List<StageSettings>();
    [SerializeField]
    private AltarHero altar;
	private RewardContainer currentReward;
	/// <summary>
	/// Set once Stages has rebuilt the list from loadedPreferences; before that the serialized
	/// stages list is returned untouched.
	/// </summary>
	private bool isInit = false;
	/// <summary>
	/// Captured in StartGame; GetRewardGold multiplies it by the stage's GoldPerEnemy.
	/// </summary>
	private int enemiesInLevel;

	public static event Action<int> OnCompleteAdventure;
	public static event Action<StageInfo> OnEpisodWinned;
	/// <summary>
	/// Returns only the out value of IsCompleteAdventure, which is the star level that
	/// CompleteAdventure records.
	/// </summary>
	public static int AdventureGameStars { get 
	{
		int AdventureStars;
		SingletonMonoBehaviour<PlayersManager>.Instance.IsCompleteAdventure( out AdventureStars );
		return AdventureStars;
	} }

	public RewardContainer CurrentReward { get { return this.currentReward; } }
	public static StageSettings SelectedStage 
	{ 
		get	
		{
			return selectedStage;
		} 
		set
		{
			// PlayerPrefs is written only when the stage changes, as "episode|stage|type" with the
			// type stored as its int, and Awake splits that string back. The value must not be
			// null, since this line reads its fields whenever the old value is null or differs.
			if( selectedStage == null || !selectedStage.Equals( value ) )
				PlayerPrefs.SetString("selectedStage", value.Episode + "|" + value.Stage + "|" + (int)value.Type);
			selectedStage = value;
		}
	}
	/// <summary>
	/// Falls back to the first stage when nothing is selected, for example when Awake found no
	/// stage matching the saved key.
	/// </summary>
	public StageSettings CurrentEpisodeSettings { get {	return SelectedStage ?? this.Stages[0]; } }
	public List<StageInfo> StagesInfo 
	{ 
		get 
		{
			// A new list is built on each read, with stars fetched from PlayersManager per stage.
			List<StageInfo> stagesInfo = new List<StageInfo>();
			foreach (StageSettings stage in this.Stages) 
			{
				stagesInfo.Add( new StageInfo( stage.Episode, stage.Stage, stage.Type, SingletonMonoBehaviour<PlayersManager>.Instance.GetAdventureStars(stage.Id) ) );
			}
			return stagesInfo;
		} 
	}
	public List<string> StageIds
	{
		get 
		{
			List<string> ids = new List<string>();
			foreach (StageSettings stage in this.Stages) 
			{
				ids.Add( stage.Id );
			}
			return ids;
		}
	}
	/// <summary>
	/// Unlike CurrentEpisodeSettings there is no fallback here, so SelectedStage must be set. A new
	/// StageInfo with freshly read stars is built on each access.
	/// </summary>
	public StageInfo CurrentEpisodeInfo { get { return new StageInfo( SelectedStage.Episode, SelectedStage.Stage, SelectedStage.Type, SingletonMonoBehaviour<PlayersManager>.Instance.GetAdventureStars(SelectedStage.Id) ); } }
	private List<StageSettings> Stages 
	{ 
		get 
		{
            // Rebuilds the list only once. It loads the CSV if nothing is cached, clears the
            // serialized list, and creates one StageSettings per cached row in the dictionary's
            // enumeration order, which GetStageNumber and GetActualStage rely on.
            if (!this.isInit) 
			{
				if (AdventureModeManager.loadedPreferences == null || AdventureModeManager.loadedPreferences.Count == 0)
					LoadPreferences();
				this.stages.Clear();
				foreach (string key in AdventureModeManager.loadedPreferences.Keys) 
				{
					StageSettings settings = new StageSettings( key );
					settings.Init( AdventureModeManager.loadedPreferences[key], base.gameObject );
					this.stages.Add( settings );
				}
				this.isInit = true;
			}
			return this.stages;
		} 
	}
    public AltarHero Altar { get { return altar; } }

    /// <summary>
    /// The stage must exist: GetStageSettings returns null when nothing matches, and reading its Id
    /// then throws.
    /// </summary>
    public StageInfo GetStageInfo(int episode, int stage, StageType type)
    {
        StageSettings stageSettings = this.GetStageSettings(episode, stage, type);
        return new StageInfo(episode, stage, type, SingletonMonoBehaviour<PlayersManager>.Instance.GetAdventureStars(stageSettings.Id));
    }

    public StageInfo GetStageInfo(StageSettings stage)
	{
		return this.GetStageInfo(stage.Episode, stage.Stage, stage.Type);
	}

	/// <summary>
	/// Linear search over Stages by episode, stage and type that returns null when nothing matches.
	/// Reading Stages here triggers the lazy load.
	/// </summary>
	public StageSettings GetStageSettings(int episode, int stage, StageType type)
	{
		foreach (StageSettings settings in this.Stages) 
		{
			if (settings.Episode == episode && settings.Stage == stage && settings.Type == type)
				return settings;
		}
		return null;
	}

	public StageSettings GetStageSettings(StageInfo stage)
	{
		return this.GetStageSettings( stage.Episode, stage.Stage, stage.Type );
	}
	
	public List<StageInfo> GetStagesInfoByEpisod(int number)
	{
		List<StageInfo> stagesInfo = new List<StageInfo>();
		List<StageSettings> episodSettings = this.GetStagesSettingsByEpisode( number );
		foreach (StageSettings settings in episodSettings) 
		{
			stagesInfo.Add( new StageInfo(settings.Episode, settings.Stage, settings.Type, SingletonMonoBehaviour<PlayersManager>.Instance.GetAdventureStars(settings.Id)) );
		}
		return stagesInfo;
	}

    /// <summary>
    /// Numbers normal stages in list order across all episodes, starting at 1, while bonus stages
    /// keep their own stage number. Example: with list order normal 1-1, bonus 1-1, normal 1-2, the
    /// call for normal 1-2 returns 2 because the bonus entry is not counted. Returns 0 when no
    /// stage matches.
    /// </summary>
    public int GetStageNumber(int episode, int stage, StageType type)
	{
        if (type == StageType.Bonus) return stage;
		int calculatedStageNumber = 0;
		foreach (StageSettings settings in this.Stages) 
		{
			if (settings.Type == StageType.Normal)
				calculatedStageNumber++;
			if (settings.Episode == episode && settings.Stage == stage && settings.Type == type)
				return calculatedStageNumber;
		}
		return 0;
	}

	public List<StageSettings> GetStagesSettingsByEpisode( int episode )
	{
		List<StageSettings> gettedSetings = new List<StageSettings>();
		foreach (StageSettings settings in this.Stages) 
		{
			if( settings.Episode == episode )
				gettedSetings.Add( settings );
		}
		return gettedSetings;
	}

	/// <summary>
	/// Counts stages with at least one star. It reads the stages field directly, so it only sees
	/// entries after Stages has been read once.
	/// </summary>
	public int GetPassedStages()
	{
		int amount = 0;
		foreach (StageSettings setting in this.stages) 
		{
			amount += setting.Stars > 0 ? 1 : 0;
		}
		return amount;
	}

	/// <summary>
	/// Sums the Stars of every stage in the field list; each Stars read queries PlayersManager.
	/// </summary>
	public int GetStarsAmount()
	{
		int amount = 0;
		foreach (StageSettings setting in this.stages) 
		{
			amount += setting.Stars;
		}
		return amount;
	}

    /// <summary>
    /// Returns the first normal stage that has no stars and whose unlock condition is met. Failing
    /// that, it scans back from the end for a normal stage, and as a last step returns the final
    /// entry's id.
    /// </summary>
    public string GetActualStage()
    {
        foreach (StageSettings stage in this.stages)
        {
            if (stage.Type == StageType.Normal && stage.Stars == 0 && stage.ConditionUnlock.IsDone()) return stage.Id;
        }
        for (int index = this.stages.Count - 1; index > 0; index--)
        {
            if (this.stages[index].Type == StageType.Normal)
                return this.stages[index].Id;
        }
        return this.stages[this.stages.Count - 1].Id;
    }

    /// <summary>
    /// Reads the cached LevelPreferences CSV and keys each data row by its first column; a
    /// duplicate id makes Dictionary.Add throw. It then requests a fresh copy of the file but only
    /// saves it to the cache, so the dictionary built here is not updated by that download.
    /// </summary>
    private void LoadPreferences()
    {
        using (MemoryStream stream = new MemoryStream(PreloadCSVConfigsManager.LoadCsvFile("LevelPreferences")))
        {
            using (CsvFileReader reader = new CsvFileReader(stream))
            {
                CsvRow data = new CsvRow();
                // Consumes the header row so it is not stored as a stage.
                reader.ReadRow(data);
                AdventureModeManager.loadedPreferences = new Dictionary<string, StageSettingsContainer>();
                while (reader.ReadRow(data))
                {
                    AdventureModeManager.loadedPreferences.Add(data[0], new StageSettingsContainer(data));
                }
            }
        }
        LoadFromWWWManager.LoadDataRequest("LevelPreferences", delegate(byte[] data)
        {
            PreloadCSVConfigsManager.SaveCsvFile("LevelPreferences", data);
        });
    }

    /// <summary>
    /// Restores the selected stage from PlayerPrefs, defaulting to episode 1, stage 1 and type
    /// value 0. If no stage matches, selectedStage becomes null and CurrentEpisodeSettings falls
    /// back to the first stage. Event hooks are added only outside the menu scene, matching their
    /// removal in OnDestroy.
    /// </summary>
    protected override void Awake()
	{
		base.Awake ();
		string[] savedStage = PlayerPrefs.GetString ("selectedStage", "1|1|0").Split('|');
		if (savedStage != null && savedStage.Length == 3)
			AdventureModeManager.selectedStage = this.GetStageSettings( Convert.ToInt32(savedStage[0]), Convert.ToInt32(savedStage[1]), (StageType)Convert.ToInt32(savedStage[2]) );
		if( LoadingLevelManager.CurrentScene != Scenes.Menu )
		{
			WavesManager.OnWavePackEnd += this.StageDone;
			AltarHero.OnAltarDestroyed += this.StageFail;
			GameManager.OnGameOver += this.GameOver;
		}
	}

	/// <summary>
	/// Outside the menu it sets up waves from the current stage's pack, adding tutorial presets
	/// when a tutorial instance exists and is needed, and sets up neutrals. During a tutorial the
	/// game then starts at once; otherwise it starts from the start dialog's callback.
	/// </summary>
	private void Start()
	{
		if( LoadingLevelManager.CurrentScene != Scenes.Menu )
		{
			if( SingletonMonoBehaviour<TutorialManager>.DoesInstanceExist() && TutorialManager.NeedPlayTutorial )
			{
				SingletonMonoBehaviour<TutorialManager>.Instance.Init();
				SingletonMonoBehaviour<WavesManager>.Instance.Init( this.CurrentEpisodeSettings.WavesPackName, SingletonMonoBehaviour<TutorialManager>.Instance.WavePresets );
			}
			else
			{
				SingletonMonoBehaviour<WavesManager>.Instance.Init( this.CurrentEpisodeSettings.WavesPackName );
			}
			SingletonMonoBehaviour<NeutralsManager>.Instance.Init();
			if( TutorialManager.NeedPlayTutorial )
			{
				this.StartGame();
			}
			else
			{
				SingletonMonoBehaviour<DialogWindowManager>.Instance.ShowDialog( DialogWindowType.StartDialog, 
				                                                                this.CurrentEpisodeSettings.IconName, 
				                                                                this.CurrentEpisodeSettings.Title.Localized(), 
				                                                                this.CurrentEpisodeSettings.Info.Localized(), 
				                                                                this.StartGame);
			}
		}
	}

	private void StartGame()
	{
		AudioManager.PlayGUIsound( GuiSounds.Enter );
		SingletonMonoBehaviour<GameManager>.Instance.StartGame ();
		// Read after GameManager.StartGame; GetRewardGold later uses this count.
		this.enemiesInLevel = SingletonMonoBehaviour<WavesManager>.Instance.EnemiesCount;
	}

	/// <summary>
	/// Removes the same handlers Awake added; removing a handler that already unsubscribed itself
	/// has no effect on a C# event.
	/// </summary>
	protected override void OnDestroy()
	{
		if( LoadingLevelManager.CurrentScene != Scenes.Menu )
		{
			WavesManager.OnWavePackEnd -= this.StageDone;
			AltarHero.OnAltarDestroyed -= this.StageFail;
			GameManager.OnGameOver -= this.GameOver;
		}
		base.OnDestroy ();
	}

	/// <summary>
	/// Clears the built list. Since isInit stays true, Stages then returns the empty list instead
	/// of rebuilding it.
	/// </summary>
	public void RemoveAllEpisods()
	{
		this.Stages.Clear();
	}

    /// <summary>
    /// While true, StageFail ignores altar destruction.
    /// </summary>
    public bool LockFailStage { get; set; }

    #region Some Adventure Game Events
    private void StageDone()
	{
		// Unsubscribing first means later wave-pack ends do not call WinGame again.
		// OnWinGameSession is hooked before WinGame so GameWined runs even if the event fires
		// during that call.
		WavesManager.OnWavePackEnd -= this.StageDone;
		GameManager.OnWinGameSession += this.GameWined;
		SingletonMonoBehaviour<GameManager>.Instance.WinGame();
	}

    private void StageFail( AltarHero altar )
	{
        if( !LockFailStage )
        {
            // Same pattern as StageDone: one loss per subscription, with the session handler
            // hooked before LoseGame.
            AltarHero.OnAltarDestroyed -= this.StageFail;
		    GameManager.OnLoseGameSession += this.GameLosed;
		    SingletonMonoBehaviour<GameManager>.Instance.LoseGame();
        }
	}
	#endregion

	/// <summary>
	/// Order matters. The reward is generated while CurrentEpisodeInfo still holds the stored
	/// stars, so only newly earned stars pay out. Stars are saved before CompleteAdventure reads
	/// them and before the profile is sent and saved. A dead hero gets the end panel at once;
	/// otherwise the win animation plays, the camera turns on the hero, and the panel appears after
	/// the animation's duration.
	/// </summary>
	private void GameWined()
	{
		GameManager.OnWinGameSession -= this.GameWined;
		this.currentReward = this.GenerateReward();
		Debugging.DebugLog(base.name, "GameOver()", "Credit gold", this.currentReward.awardGold);
		SingletonMonoBehaviour<PlayersManager>.Instance.CreditGold( this.currentReward.awardGold, new GameOverReasonChange(SingletonMonoBehaviour<PlayersManager>.Instance.Gold, this.currentReward.awardGold, selectedStage.Episode, selectedStage.Stage, GameResultEnum.Win));
		
        HeroManager.CurrentHero.AddExperience( this.currentReward.awardExperience );
		// Stars are written only when the result differs from the stored set.
		if (!this.CurrentEpisodeInfo.IsEqualsStars(this.currentReward.stars))
			SingletonMonoBehaviour<PlayersManager>.Instance.SetStarsForStage( SelectedStage.Id, this.currentReward.stars );
		this.CompleteAdventure();
		if (OnEpisodWinned != null)
			OnEpisodWinned( this.CurrentEpisodeInfo );
		if (SingletonMonoBehaviour<RequestManager>.DoesInstanceExist())
			SingletonMonoBehaviour<PlayersManager>.Instance.SendProfile();
		PlayersManager.SaveProfile();
        if (HeroManager.CurrentHero.IsDeath)
		{
			SingletonMonoBehaviour<UIGameManager>.Instance.ShowEndGamePanel();
		}
        else
		{
			HeroManager.CurrentHero.PlayWin();
            SingletonMonoBehaviour<CameraManager>.Instance.RunRotation(); 
			SingletonMonoBehaviour<CameraManager>.Instance.Init (HeroManager.CurrentHero, 0.25f);
			StartCoroutine( WaitAndShowGameOverPopup( HeroManager.CurrentHero.WinAnimationDuration ) );
            AudioManager.StopMusic();
            AudioManager.StopCategory( SoundCategories.Ambient, 1f );
			AudioManager.PlayMusic( Musics.Victory );
        }
	}

	private IEnumerator WaitAndShowGameOverPopup( float delay )
	{
		yield return new WaitForSeconds (delay);
		SingletonMonoBehaviour<UIGameManager>.Instance.ShowEndGamePanel();
	}

	private void GameLosed()
	{
		GameManager.OnLoseGameSession -= this.GameLosed;
		// Leaves CurrentReward null after a loss, so no earlier win's reward remains.
		this.currentReward = null;
		PlayersManager.SaveProfile();
	}

	private void GameOver()
	{
		// It unsubscribes itself, so it runs once per manager; the profile is sent only when a
		// RequestManager exists.
		GameManager.OnGameOver -= this.GameOver;
		if (SingletonMonoBehaviour<RequestManager>.DoesInstanceExist())
			SingletonMonoBehaviour<PlayersManager>.Instance.SendProfile();
	}

	/// <summary>
	/// Returns without recording anything as soon as any stage's unlock condition is unmet.
	/// Otherwise it takes the lowest star count over all stages, starting from 3, and records it
	/// and raises OnCompleteAdventure when nothing was stored yet or the new minimum beats the
	/// stored one. Example: with 1 stored, stages at 3, 2 and 2 stars give 2, which is recorded;
	/// stages at 3 and 1 give 1, which is not.
	/// </summary>
	private void CompleteAdventure()
	{
		int importedCompleted;
		bool isImported = SingletonMonoBehaviour<PlayersManager>.Instance.IsCompleteAdventure( out importedCompleted );
		
        StageSettings stageSettings;
        StageInfo stageInfo;
		int minValue =  NUMBER_OF_STARS;
		foreach (StageSettings settings in this.Stages) 
		{
			stageSettings = settings;
			if( !stageSettings.ConditionUnlock.IsDone() ) return;
			stageInfo = this.GetStageInfo( stageSettings );
            if (minValue > stageInfo.StarsCount)
                minValue = stageInfo.StarsCount;
		}
		if( !isImported || minValue > importedCompleted )
        {
			SingletonMonoBehaviour<PlayersManager>.Instance.CompleteAdventure( minValue );
			if( OnCompleteAdventure != null )
				OnCompleteAdventure(minValue);
		}
	}

	/// <summary>
	/// Stars come from the stage's star quest. The experience and gold awards compare them with the
	/// stars already stored for the stage.
	/// </summary>
	private RewardContainer GenerateReward()
	{
		StageInfo lastStarsInfo = this.CurrentEpisodeInfo;
		RewardContainer container = new RewardContainer ();
		StarQuest starsQuest = SingletonMonoBehaviour<StarQuestsManager>.Instance.GetByQuestBy( this.CurrentEpisodeSettings.StarQuestId );
		container.stars = starsQuest.StarGetted;
		container.obtainedExperience = HeroManager.CurrentHero.GettedExperience;
		container.awardExperience = this.GetRewardExperience( lastStarsInfo.Stars, container.stars );
		container.obtainedGold = SingletonMonoBehaviour<PlayersManager>.Instance.GettedGoldInGame;
		container.awardGold = this.GetRewardGold( lastStarsInfo.Stars, container.stars );
		return container;
	}

	/// <summary>
	/// Adds the experience of each star earned now but not before, and gives the stage's default
	/// experience when none is new. Example: stored [true,false,false] and now [true,true,false]
	/// pays only StarExperience(2).
	/// </summary>
	private int GetRewardExperience( bool[] lastStars, bool[] currentStars )
	{
		int addedExperience = 0;
		for( int s = 0; s < NUMBER_OF_STARS; s++ )
		{
			if( currentStars[s] && !lastStars[s] )
				addedExperience += this.CurrentEpisodeSettings.StarExperience( s + 1 );
		}
		if( addedExperience == 0 )
			addedExperience = this.CurrentEpisodeSettings.DefaultExperience;
		return addedExperience;
	}

	/// <summary>
	/// Star gold follows the same new-star rule, but gold per enemy is always added on top, with no
	/// default fallback. Example: a new second star worth 50 gold plus 20 enemies at 2 gold each
	/// gives 90.
	/// </summary>
	private int GetRewardGold( bool[] lastStars, bool[] currentStars )
	{
		int addedGold = 0;
		for( int s = 0; s < NUMBER_OF_STARS; s++ )
		{
			if( currentStars[s] && !lastStars[s] )
				addedGold += this.CurrentEpisodeSettings.StarGold( s + 1 );
		}
		addedGold += this.enemiesInLevel * this.CurrentEpisodeSettings.GoldPerEnemy;
		return addedGold;
	}

	/// <summary>
	/// Records a gold change caused by a finished game. Serialize writes the type name, the base
	/// fields, then episode, stage and result, separated by commas.
	/// </summary>
	private class GameOverReasonChange : ReasonChange
	{
		#region implemented abstract members of ReasonChange
		private readonly int episode;
		private readonly int stage;
		private readonly GameResultEnum result;
		public GameOverReasonChange(int currentValue, int changeAmount, int episode, int stage, GameResultEnum result) : base(currentValue, changeAmount) 
		{ 
			this.episode = episode;
			this.stage = stage;
			this.result = result;
		}
		public override string Serialize { get {
			return this.GetType () + "," + base.Serialize + "," + this.episode + "," + this.stage + "," + this.result;
		} }
		#endregion
	}

	private class EpisodSettingsComparer : Comparer<StageSettings>
	{
		/// <summary>
		/// Orders by episode, then by type enum value, then by stage number. Only entries matching
		/// in all three return 0; entries from different episodes never compare equal.
		/// </summary>
		public override int Compare (StageSettings x, StageSettings y)
		{
			if (x.Episode == y.Episode) 
			{
				if (x.Type > y.Type) 
					return 1;
				if (x.Type < y.Type)
					return -1;
				if (x.Stage > y.Stage)
					return 1;
				if (x.Stage == y.Stage)
					return 0;
				return -1;
			}
			return x.Episode > y.Episode ? 1 : -1;
		}
	}
}
