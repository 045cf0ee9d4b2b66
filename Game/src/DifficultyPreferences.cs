using System;
using UnityEngine;

/// <summary>
/// Holds per-difficulty multipliers. Each is limited to 0.1–4.0 in the Inspector, where 1.0 means
/// the base 100%.
/// </summary>
public class DifficultyPreferences : MonoBehaviour {
	public DifficultyEnum difficultyMode;

	// Enemy health bar (base is 100%) / player attack = number of enemy attacks to kill enemy (for level 1 player)
	[Range(0.1f, 4.0f)]
	public float enemyHealsCoef;
	
	// Enemy attack / player health bar (base is 100%) = number of attacks the player needs to die
	[Range(0.1f, 4.0f)]
	public float enemyDamageCoef;

	// Gold dropped by enemy (base is 100%)
	[Range(0.1f, 4.0f)]
	public float enemyKillGoldCoef;
	
	// Experiecne dropped by enemy (base is 100%)
	[Range(0.1f, 4.0f)]
	public float enemyKillExperienceCoef;

}
