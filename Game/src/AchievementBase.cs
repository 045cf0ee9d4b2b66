/*
 * Shared data for every achievement component: identity, game mode, localized text, rewards and a
 * rank pair whose setters keep currentRank within maxRank. Subclasses raise OnAchievementReached
 * through AchievementReached once an achievement is granted.
 */
using UnityEngine;

public abstract class AchievementBase : CachedMonoBehaviour
{
	public string gameModId = "Adventury";

	public string id;

	public string achievementName;

	public string iconName;

	public string description;

	public int experienceReward;

	public int runeReward;

	public int currentRank;

	public int maxRank;

	/// <summary>
	/// Kept in memory only; Unity does not save these fields with the component.
	/// </summary>
	[System.NonSerialized]
	public string newGameMod;

	[System.NonSerialized]
	public string newId;

	[System.NonSerialized]
	public bool isRemoved;

	[System.NonSerialized]
	public bool foldout;

	public event System.Action<AchievementBase> OnAchievementReached;

	public string NameText => achievementName.Localized();

	public string DescriptionText => description.Localized();

	public virtual void SetId(string value)
	{
		id = value;
	}

	public virtual void SetGameMod(string value)
	{
		gameModId = value;
	}

	public virtual void SetName(string value)
	{
		achievementName = value;
	}

	public virtual void SetIconName(string value)
	{
		iconName = value;
	}

	public virtual void SetDescription(string value)
	{
		description = value;
	}

	public virtual void SetExpReward(int value)
	{
		experienceReward = value;
	}

	public virtual void SetRuneReward(int value)
	{
		runeReward = value;
	}

	public virtual void SetCurrentRank(int value)
	{
		currentRank = value;
		// A maxRank of 0 means no limit yet, so the first rank set becomes the limit; e.g. maxRank
		// 3 with value 5 stores 3, and maxRank 0 with value 2 sets both to 2.
		if (maxRank == 0)
		{
			maxRank = value;
		}
		else if (currentRank > maxRank)
		{
			currentRank = maxRank;
		}
	}

	public virtual void SetMaxRank(int value)
	{
		maxRank = value;
		if (currentRank > maxRank)
		{
			currentRank = maxRank;
		}
	}

	public void AchievementReached(AchievementBase value)
	{
		if (this.OnAchievementReached != null)
		{
			this.OnAchievementReached(value);
		}
	}
}
