/*
 * Fills one achievement row of the UI from an AchievementTargetValue: icon, rank stars, localized
 * texts, progress bar and reward labels. Init is the entry point and calls the two helpers.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementItem : CachedMonoBehaviour
{
	private const string FULL_STAR_NAME = "Star_Full";

	private const string CLEAR_STAR_NAME = "Star_Clear";

	[SerializeField]
	private UISprite iconSpr;

	[SerializeField]
	private List<UISprite> stars;

	[SerializeField]
	private UILabel nameLbl;

	[SerializeField]
	private UILabel descriptionLbl;

	[SerializeField]
	private UIProgressBar progress;

	[SerializeField]
	private UILabel progressValueLbl;

	[SerializeField]
	private UILabel expLbl;

	[SerializeField]
	private UILabel runeLbl;

	public void Init(AchievementTargetValue achievement)
	{
		iconSpr.spriteName = achievement.iconName;
		InitStars(achievement.currentRank, achievement.maxRank);
		nameLbl.text = achievement.NameText;
		descriptionLbl.text = achievement.DescriptionText;
		InitProgress(achievement.CurrentValue, achievement.TargetValue);
		expLbl.text = achievement.experienceReward.ToString();
		runeLbl.text = achievement.runeReward.ToString();
	}

	private void InitStars(int current, int max)
	{
		// Stars past maxRank are hidden and the first currentRank ones are full; e.g. max 3 and
		// current 2 over five sprites gives full, full, clear, hidden, hidden.
		int index = 0;
		foreach (UISprite star in stars)
		{
			if (index >= max)
			{
				star.gameObject.SetActive(value: false);
			}
			else
			{
				if (!star.gameObject.activeSelf)
				{
					star.gameObject.SetActive(value: true);
				}
				star.spriteName = ((index < current) ? "Star_Full" : "Star_Clear");
			}
			index++;
		}
	}

	private void InitProgress(int current, int max)
	{
		// Float division: 30 of 100 gives 0.3 and the label "30/100"; a target of 0 gives a
		// non-finite value rather than an exception.
		progress.value = (float)current / (float)max;
		progressValueLbl.text = current + "/" + max;
	}
}
