/*
 * Keeps running analytics counters in PlayerPrefs and reports them to Mixpanel and Facebook.
 * Per-hero play time is added up under a key made from GetHeroKey plus "_game_time". Purchase and
 * spend totals sit behind static properties, and rune pack purchases are counted under
 * "Purchased_" plus the pack name. UpdateProfile reads these counters back, adds hero levels,
 * adventure progress and Facebook login details, and pushes one property dictionary to the
 * Mixpanel profile. LogEvent sends a single event to one or both services, as the plugin argument
 * selects.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class AnalyticsManager
{
	public static string LOG_JUMP_TO_SCREEN = "Jump to screen";
	
	public static string RESULT_SUCCESSFUL = "Successful";
	public static string RESULT_FAILED = "Failed";
	public static string RESULT_CANCELLED = "Cancelled";

	/// <summary>
	/// Returns the name used both in PlayerPrefs keys and in profile property names. None and any
	/// unlisted value give an empty string, so time for them would be stored under the bare key
	/// "_game_time".
	/// </summary>
	public static string GetHeroKey(HeroType type)
	{
		switch (type)
		{
			case HeroType.Bear:
				return "Bear";
				
			case HeroType.Snake:
				return "Snake";
				
			case HeroType.Spider:
				return "Spider";
				
			case HeroType.Crow:
				return "Crow";
				
			case HeroType.Lion:
				return "Lion";
				
			case HeroType.Fox:
				return "Fox";
				
			case HeroType.Hawk:
				return "Hawk";
				
			case HeroType.Salamander:
				return "Salamander";
				
			case HeroType.None:
				return string.Empty;
				
			default:
				return string.Empty;
		}
	}
	
	/// <summary>
	/// Adds time to the stored total for the hero: for example, a stored 120 plus time 30 stores
	/// 150. Zero returns before PlayerPrefs is touched.
	/// </summary>
	public static void AddHeroGameTime(HeroType type, int time)
	{
		if (time == 0)
		{
			return;
		}
		
		string key = AnalyticsManager.GetHeroKey(type) + "_game_time";
		PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + time);
	}

	/// <summary>
	/// Each property below maps straight to one PlayerPrefs entry and reads 0 when the key is
	/// absent. Incrementing one means reading it and then assigning the sum.
	/// </summary>
	public static int PurchasedRevivals
	{
		get
		{
			return PlayerPrefs.GetInt("Purchased_revivals", 0);
		}
		set
		{
			PlayerPrefs.SetInt("Purchased_revivals", value);
		}
	}
	
	public static int PurchasedRune
	{
		get
		{
			return PlayerPrefs.GetInt("Purchased_rune", 0);
		}
		set
		{
			PlayerPrefs.SetInt("Purchased_rune", value);
		}
	}
	
	/// <summary>
	/// Kept as a float and rounded to two decimals only when UpdateProfile reports it.
	/// </summary>
	public static float SpentReal
	{
		get
		{
			return PlayerPrefs.GetFloat("Spent_real", 0f);
		}
		set
		{
			PlayerPrefs.SetFloat("Spent_real", value);
		}
	}
	
	public static int SpentRune
	{
		get
		{
			return PlayerPrefs.GetInt("Spent_rune", 0);
		}
		set
		{
			PlayerPrefs.SetInt("Spent_rune", value);
		}
	}
	
	public static int SpentGold
	{
		get
		{
			return PlayerPrefs.GetInt("Spent_gold", 0);
		}
		set
		{
			PlayerPrefs.SetInt("Spent_gold", value);
		}
	}
	
	
	public static int PurchasedBoosters
	{
		get
		{
			return PlayerPrefs.GetInt("Purchased_boosters", 0);
		}
		set
		{
			PlayerPrefs.SetInt("Purchased_boosters", value);
		}
	}

	/// <summary>
	/// Builds a fresh dictionary on each call. For every HeroType except None it adds "Time X" from
	/// the stored game time and "Level X" from PlayersManager.Instance, so that instance must be
	/// available here.
	/// </summary>
	public static void UpdateProfile()
	{
		Dictionary<string, object> properties = new Dictionary<string, object>();
		var types = Enum.GetValues(typeof(HeroType));
		foreach (var entry in types)
		{
			HeroType type = (HeroType)(int)entry;
			if (type.Equals(HeroType.None))
			{
				continue;
			}
			
			properties.Add("Time " + AnalyticsManager.GetHeroKey(type), PlayerPrefs.GetInt(AnalyticsManager.GetHeroKey(type) + "_game_time", 0));

			properties.Add("Level " + AnalyticsManager.GetHeroKey(type), PlayersManager.Instance.GetHeroLevel(type));
		}
		properties.Add("Purchased runes", PurchasedRune);
		// Math.Round has no float overload, so the value is widened to double first; for example,
		// 4.987 is sent as 4.99.
		properties.Add("Purchased in $ ", Math.Round(SpentReal, 2));
		properties.Add("Spent rune", SpentRune);
		properties.Add("Spent gold", SpentGold);
		properties.Add("Purchased XXS Pack", PlayerPrefs.GetInt("Purchased_XXS Pack", 0));
		properties.Add("Purchased XS Pack", PlayerPrefs.GetInt("Purchased_XS Pack", 0));
		properties.Add("Purchased S Pack", PlayerPrefs.GetInt("Purchased_S Pack", 0));
		properties.Add("Purchased M Pack", PlayerPrefs.GetInt("Purchased_M Pack", 0));
		properties.Add("Purchased L Pack", PlayerPrefs.GetInt("Purchased_L Pack", 0));
		properties.Add("Purchased XL Pack", PlayerPrefs.GetInt("Purchased_XL Pack", 0));
		properties.Add("Purchased XXL Pack", PlayerPrefs.GetInt("Purchased_XXL Pack", 0));
		properties.Add("Purchased boosters", PurchasedBoosters);
		properties.Add("Purchased revivals", PurchasedRevivals);

		// The two adventure keys appear only when that manager exists, so profiles sent from other
		// scenes lack them.
		if (AdventureModeManager.DoesInstanceExist())
		{
			properties.Add("Amount stars", AdventureModeManager.Instance.GetStarsAmount());
			properties.Add("Actual stage", AdventureModeManager.Instance.GetActualStage());
		}

		// Login state is sent as the string "True" or "False" from bool.ToString, not as a bool.
		properties.Add("Logginned in FB ", FacebookManager.IsLoggedIn.ToString());
		if (FacebookManager.IsLoggedIn)
		{
			properties.Add("$first_name", FacebookManager.MyUserFirstName);
			properties.Add("$last_name", FacebookManager.MyUserLastName);
			properties.Add("$email", FacebookManager.MyEmail);
			properties.Add("Bithday", FacebookManager.MyBirthday);
			properties.Add("Gender", FacebookManager.MyGender);
		}
		
		Mixpanel.SetToProfile(properties);
	}
	
	/// <summary>
	/// Counts one purchase of the named pack. UpdateProfile reads back only the seven keys from
	/// "Purchased_XXS Pack" to "Purchased_XXL Pack", so any other name is stored but never
	/// reported.
	/// </summary>
	public static void AddRunePack(string packName)
	{
		string key = "Purchased_" + packName;
		PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + 1);
	}

	/// <summary>
	/// plugin defaults to Both, and properties may be null; it is passed unchanged to each selected
	/// service.
	/// </summary>
	public static void LogEvent(string eventName, Dictionary<string, object> properties = null, AnalyticsPlugins plugin = AnalyticsPlugins.Both)
	{
		if (plugin.Equals(AnalyticsPlugins.Both) || plugin.Equals(AnalyticsPlugins.Facebook))
		{
			FacebookManager.LogEvent(eventName, parameters: properties);
		}
		
		if (plugin.Equals(AnalyticsPlugins.Both) || plugin.Equals(AnalyticsPlugins.Mixpanel))
		{
			Mixpanel.SendEvent(eventName, properties);
		}
	}
}
