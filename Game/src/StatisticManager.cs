/*
 * Keeps per-hero session statistics keyed by Hero, fed by kill and death calls and by wave, rune
 * and gold events, plus a whole-second session clock driven by a Timer. Play time is added in
 * slices: SaveTime adds the Time.time elapsed since the last mark to every hero entry and moves
 * the mark. It runs on pause, on finish and in each GetStatistic call, while resume only moves the
 * mark, so paused time is skipped. A new session zeroes existing entries instead of removing them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StatisticManager : SingletonMonoBehaviour<StatisticManager> {
	private float startTime;
	
	private Timer gameSessionTimer;
	private int amountGameSessionSeconds;
	private Dictionary<Hero, GameSessionStatistic> statistics = new Dictionary<Hero, GameSessionStatistic>();

	public event Action<int> OnUpdateGameSessionTime;

	public int GameSessionTime {
		get { return amountGameSessionSeconds; }
	}
	
	public void EnemyIsDead(Hero hero) {
		// An entry is created the first time any event names a hero.
		if (!statistics.ContainsKey(hero)) {
			statistics.Add(hero, new GameSessionStatistic());
		}
		
		statistics[hero].kills++;
	}
	
	public void HeroIsDead(Hero hero) {
		if (!statistics.ContainsKey(hero)) {
			statistics.Add(hero, new GameSessionStatistic());
		}

		statistics[hero].deaths++;
	}

	public void BossIsDead(Hero hero) {
		
	}
	
	public GameSessionStatistic GetStatistic(Hero hero) {
		this.SaveTime();
		
		if (!statistics.ContainsKey(hero)) {
			// An unknown hero gets a fresh zeroed object that is not stored, so changes to it are
			// lost.
			return new GameSessionStatistic();
		}
		
		return statistics[hero];
	}
	
	public GameSessionStatistic GetStatistic() {
		return GetStatistic(HeroManager.CurrentHero);
	}
	
	protected override void Awake() {
		base.Awake();
		 
		this.gameSessionTimer = TimerManager.Instance.GetTimer(this.gameObject, true );
	}
	
	private void Start() {
		// Subscribed in Start and removed in OnDestroy.
		GameManager.OnGameOver += this.FinishGameSession;
		GameManager.OnOpenMenu += this.FinishGameSession;
		GameManager.OnPauseGame += this.PauseGameSession;
		GameManager.OnRestartGame += this.FinishGameSession;
		GameManager.OnResumeGame += this.ResumeGameSession;
		GameManager.OnStartGame += this.StartGameSession;
		
		WavesManager.OnEndWave += this.WaveEnded;
		PlayersManager.OnRuneCountChanged += this.AddRune;
		PlayersManager.OnGoldCountChanged += this.AddGold;
    }

	
	private void WaveEnded(Wave wave) {
		// Only heroes already in the dictionary get the wave.
		foreach(GameSessionStatistic statistic in this.statistics.Values) {
			statistic.waves += 1;
		}
	}
	
	private void StartGameSession() {
		this.Reset();
		
		this.startTime = Time.time;
		this.gameSessionTimer.StartTimer();
		this.amountGameSessionSeconds = 0;
		// Removing before adding keeps a single AddSecond subscription across repeated sessions.
		this.gameSessionTimer.OnSecondTick -= this.AddSecond;
		this.gameSessionTimer.OnSecondTick += this.AddSecond;
	}
	
	private void AddSecond() {
		amountGameSessionSeconds++;

		if (OnUpdateGameSessionTime != null) {
			this.OnUpdateGameSessionTime(this.amountGameSessionSeconds);
		}
	}
	
	private void PauseGameSession() {
		this.SaveTime();
	}
	
	private void ResumeGameSession() {
		this.startTime = Time.time;
	}
	
	private void FinishGameSession() {
		this.SaveTime();
		this.gameSessionTimer.StopTimer();
	}
	
	private void SaveTime() {
		// Example: mark at 10 s, pause at 25 s adds 15 to every entry; resume at 40 s moves the
		// mark to 40, so a save at 50 s adds only 10.
		float lastTime = Time.time - this.startTime;
		this.startTime = Time.time;
		
		foreach(GameSessionStatistic statistic in this.statistics.Values) {
			statistic.time += lastTime;
		}
	}
	
	private void AddRune(int currentValue, int changeAmount) {
		Hero currentHero = HeroManager.CurrentHero;

		// Rune and gold go to whichever hero is current; changeAmount is added as is, so a
		// negative change lowers the total.
		if (!statistics.ContainsKey(currentHero)) {
			statistics.Add(currentHero, new GameSessionStatistic());
		}
		
		statistics[currentHero].rune += changeAmount;
	}
	
	private void AddGold(int currentValue, int changeAmount) {
		Hero currentHero = HeroManager.CurrentHero;
		
		if (!statistics.ContainsKey(currentHero)) {
			statistics.Add(currentHero, new GameSessionStatistic());
		}
		
		statistics[currentHero].gold += changeAmount;
	}
	
	private void Reset() {
		// Keys are kept; only the values are zeroed.
		foreach(GameSessionStatistic statistic in this.statistics.Values) {
			statistic.Reset();
		}
	}
	
	protected override void OnDestroy() {
		GameManager.OnGameOver -= this.FinishGameSession;
		GameManager.OnOpenMenu -= this.FinishGameSession;
		GameManager.OnPauseGame -= this.PauseGameSession;
		GameManager.OnRestartGame -= this.FinishGameSession;
		GameManager.OnResumeGame -= this.ResumeGameSession;
		GameManager.OnStartGame -= this.StartGameSession;
		
		WavesManager.OnEndWave -= this.WaveEnded;
		PlayersManager.OnRuneCountChanged -= this.AddRune;
		PlayersManager.OnGoldCountChanged -= this.AddGold;
		
		base.OnDestroy();
	}
}
