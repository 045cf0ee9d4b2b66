/*
 * Per-hero session counters for waves, kills, time, gold, rune and deaths; Reset zeroes all six so
 * one object can be reused.
 */
using UnityEngine;

public class GameSessionStatistic {
	public int waves = 0;
	public int kills = 0;
	public float time = 0;
	public int gold = 0;
	public int rune = 0;
	public int deaths = 0;
	
	public void Reset() {
		waves = 0;
		kills = 0;
		time = 0;
		gold = 0;
		rune = 0;
		deaths = 0;
	}
}
