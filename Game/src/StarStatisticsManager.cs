/*
 * Tracks one game session's star-relevant facts for the star conditions: ability and bottle uses,
 * hero deaths, any base hit, hero class and type, and result. Handlers subscribed in Awake update
 * the current session object. A new object is created on each game start, and win or lose stores
 * the result and then fires OnStatisticsChanged. The query members read that object directly, so a
 * game must have started before they are used.
 */
using System;
using UnityEngine;

public class StarStatisticsManager : SingletonMonoBehaviour<StarStatisticsManager>
{
    public static event Action OnStatisticsChanged;
    
    private GameSessionStatistics currentGameSession;
    
    public void HeroUseAbility()
    {
        // Increments the same counter as AbilityActivated, so one use reported through both paths
        // counts twice.
        this.currentGameSession.abilityUseTimes ++;
    }
    
    private void GameSessionStarted()
    {
        // Replacing the object starts every counter at zero for each game and captures the class
        // and hero type chosen at start.
        this.currentGameSession = new GameSessionStatistics(
            SelectHeroManager.SelectedCharacterClassType,
            SelectHeroManager.SelectedHeroType);
    }
    
    private void GameSessionFinished()
    {
		// A finish with no started session is ignored.
		if (this.currentGameSession == null)
			return;

        this.currentGameSession.GameSessionDone( GameManager.ResultGame.Value );
        if(OnStatisticsChanged != null)
            OnStatisticsChanged();
    }
    
    public bool IsCharacterClassEquals(CharacterClassEnum value)
    {
        return this.currentGameSession.IsValidCharacterClass(value);
    }
    
    public bool IsHeroTypeEquals(HeroType value)
    {
        return this.currentGameSession.IsHeroTypeEquals(value);
    }
    
    public bool IsGameResultEquals(GameResultEnum value)
    {
        return this.currentGameSession.IsGameResultEquals(value);
    }
    
	/// <summary>
	/// These read the current session object, which is null until the first game start.
	/// </summary>
	public int AbilityUseTimes{ get{ return currentGameSession.abilityUseTimes; } }

	public int BottleUseTimes{ get{ return currentGameSession.bottleUseTimes; } }

	public int DeathHeroTimes{ get{ return currentGameSession.deathHeroTimes; } }

	public bool IsBaseDamaged{ get{ return currentGameSession.isBaseDamaged; } }
	
    protected override void Awake()
    {
        // Subscriptions are made before base.Awake and removed in OnDestroy.
        GameManager.OnStartGame += GameSessionStarted;
        GameManager.OnWinGameSession += GameSessionFinished;
        GameManager.OnLoseGameSession += GameSessionFinished;
        
        AltarHero.OnAltarHitted += BaseHitted;
		HeroManager.OnHeroKilled += HeroDeath;
		ThingBottle.OnUseThingBottle += BottleUsed;
		AbilitiesManager.OnAbilityActivated += AbilityActivated;

        base.Awake();
    }
    
	private void AbilityActivated(AbilityBase ability, Hero owner){
		this.currentGameSession.abilityUseTimes ++;
		}

	private void BottleUsed(ThingBottle bottle)
    {
		this.currentGameSession.bottleUseTimes ++;
		}

	private void HeroDeath(Hero body)
    {
		this.currentGameSession.deathHeroTimes ++;
        }

	private void BaseHitted(AltarHero altar, float damageAmount)
    {
		this.currentGameSession.isBaseDamaged = true;
    }

    protected override void OnDestroy()
    {
        GameManager.OnStartGame -= GameSessionStarted;
        GameManager.OnWinGameSession -= GameSessionFinished;
        GameManager.OnLoseGameSession -= GameSessionFinished;

		AltarHero.OnAltarHitted -= BaseHitted;
		HeroManager.OnHeroKilled -= HeroDeath;
		ThingBottle.OnUseThingBottle -= BottleUsed;
		AbilitiesManager.OnAbilityActivated -= AbilityActivated;

        base.OnDestroy();
    }

    /// <summary>
    /// Per-game record; the counters are public fields that the manager's event handlers change
    /// directly.
    /// </summary>
    public class GameSessionStatistics
    {
		public bool isBaseDamaged = false;

		public int deathHeroTimes = 0;

        public int abilityUseTimes = 0;
        
		public int bottleUseTimes = 0;
        
        private readonly HeroType heroType;
        
        private readonly CharacterClassEnum characterClass;
        
        private GameResultEnum gameResult;
        
        public GameSessionStatistics(CharacterClassEnum characterClass, HeroType heroType)
		{
            this.characterClass = characterClass;
            this.heroType = heroType;
        }
        
        public void GameSessionDone(GameResultEnum gameResult)
        {
            this.gameResult = gameResult;
        }
        
        public bool IsValidCharacterClass(CharacterClassEnum value)
        {
            // Bitwise flag test: true if any bit is shared. For example, value 0b0101 against
            // class 0b0100 gives 4, which is not 0, so it matches.
            return (value & this.characterClass) != 0;
        }
        
        public bool IsHeroTypeEquals(HeroType value)
        {
            return value == this.heroType;
        }
        
        public bool IsGameResultEquals(GameResultEnum value)
        {
            // Any matches everything, WinOrLose matches a stored Win or Lose, and anything else
            // needs an exact match. Before GameSessionDone, gameResult holds the enum's default
            // value.
            return value == GameResultEnum.Any
				||
				(value == GameResultEnum.WinOrLose && (this.gameResult == GameResultEnum.Win || this.gameResult == GameResultEnum.Lose))
				||
				value == this.gameResult;
        }
    }
}
