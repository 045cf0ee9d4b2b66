/*
 * Tracks the game's difficulty. The current mode comes from a static override if one is set,
 * otherwise from the player's saved choice, and changes to the saved value raise
 * OnCurrentModeChanged. Per-mode DifficultyPreferences are gathered lazily from child objects.
 * Per-level enemy coefficients for each hero type are read from the "HeroesCoef" CSV into a shared
 * static table and looked up by level.
 */
using UnityEngine;
using System.IO;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using ReadWriteCsv;

public class DifficultyManager : SingletonMonoBehaviour<DifficultyManager>
{
	#region Public static fields
	
	public static event Action OnCurrentModeChanged;
	#endregion
	#region Private fields
	private static DifficultyEnum? overrideCurrentMode;
	private Dictionary<DifficultyEnum, DifficultyPreferences> preferences;
	private static Dictionary<HeroType, List<float>> enemyCoef = null;

	/// <summary>
	/// Reloads from the CSV whenever the shared table is null or empty.
	/// </summary>
	private Dictionary<HeroType, List<float>> EnemyCoef
	{
		get
		{
			if (enemyCoef == null || enemyCoef.Count == 0)
				LoadCoef();
			return DifficultyManager.enemyCoef;
		}
	}

	private void LoadCoef()
	{
		// The header row maps each column index to a HeroType. Every later row appends one value
		// per column, so data row n holds the coefficients for hero level n.
		using (MemoryStream stream = new MemoryStream (PreloadCSVConfigsManager.LoadCsvFile ("HeroesCoef"))) {
			using (CsvFileReader reader = new CsvFileReader (stream)) {
				CsvRow row = new CsvRow ();
				Dictionary<int, HeroType> dictIndexToType = new Dictionary<int, HeroType> ();
				enemyCoef = new Dictionary<HeroType, List<float>> ();
				if (reader.ReadRow (row)) {
					for (int i = 0; i < row.Count; i++) {
						HeroType h = GetTypeByName (row [i]);
						dictIndexToType.Add (i, h);
						if (!enemyCoef.ContainsKey (h))
							enemyCoef.Add (h, new List<float> ());
					}
				}
				while (reader.ReadRow (row)) {
					for (int i = 0; i < row.Count; i++) {
						// Commas become dots and parsing uses the invariant culture, so "1,25" and
						// "1.25" both give 1.25.
						enemyCoef [dictIndexToType [i]].Add (Convert.ToSingle (row [i].Replace (',', '.'), CultureInfo.InvariantCulture));
					}
				}
				
			}
		}
	}

	private HeroType GetTypeByName (string heroName)
	{
		switch (heroName) {
		case "Lion":
			return HeroType.Lion;
		case "Salamander":
			return HeroType.Salamander;
		case "Hawk":
			return HeroType.Hawk;
		case "Fox":
			return HeroType.Fox;
		case "Bear":
			return HeroType.Bear;
		case "Snake":
			return HeroType.Snake;
		case "Crow":
			return HeroType.Crow;
		case "Spider":
			return HeroType.Spider;
		}
		// Unrecognised names fall back to Lion, so the values of such a column are appended to
		// Lion's list.
		return HeroType.Lion;
	}

	#endregion
	#region Properties
	private Dictionary<DifficultyEnum, DifficultyPreferences> Preferences
	{
		get
		{
			if(preferences == null)
			{
				preferences = new Dictionary<DifficultyEnum, DifficultyPreferences>();
				foreach(Transform child in transform)
				{
					var pref = child.GetComponent<DifficultyPreferences>();
					if(pref != null)
					{
						// The first preference for a mode wins; later duplicates are logged and
						// skipped.
						if(preferences.ContainsKey(pref.difficultyMode))
						{
							UnityDebugging.Debugging.DebugLogError(name, "Find duplicate!");
							continue;
						}
						preferences.Add(pref.difficultyMode, pref);
					}
				}
			}
			return preferences;
		}
	}

	public static DifficultyEnum CurrentMode
	{
		get
		{
			return (overrideCurrentMode ?? PlayersManager.Instance.LastDifficulty);
		}
		set
		{
			// The override is cleared first, so prevMode is the saved value and the event fires
			// only when the saved difficulty actually changes.
			ResetOverrideCurrentMode();
			var prevMode = CurrentMode;
			PlayersManager.Instance.LastDifficulty = value;
			if((prevMode != CurrentMode) && (OnCurrentModeChanged != null))
			{
				OnCurrentModeChanged();
			}
		}
	}

	public static void ResetOverrideCurrentMode()
	{
		overrideCurrentMode = null;
	}

	public static void SetOverrideCurrentMode(DifficultyEnum mode)
	{
		overrideCurrentMode = mode;
	}

	public static DifficultyRangeEnum CurrentRange
	{
		get
		{
			return PlayersManager.Instance.LastDifficultyRange;
		}
		set
		{
			PlayersManager.Instance.LastDifficultyRange = value;
		}
	}

	public DifficultyPreferences CurrentPreference
	{
		get
		{
			// Returns null when no child defines preferences for the current mode.
			return Preferences.ContainsKey(CurrentMode) ? Preferences[CurrentMode] : null;
		}
	}
	#endregion

	public float GetHeroDifficultCoef (int levelHero, HeroType type)
	{
		// The level is clamped to the list: with five entries, level 0 or 1 reads index 0, level 3
		// reads index 2, and level 9 reads index 4.
		return EnemyCoef [type][Mathf.Max (0, Mathf.Min (EnemyCoef [type].Count - 1, levelHero - 1))];
	}

	protected override void OnDestroy()
	{
		// Drops every handler registered on the static event when this instance is destroyed.
		OnCurrentModeChanged = null;
		base.OnDestroy();
	}
}
