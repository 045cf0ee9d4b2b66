/*
 * Debug panel whose public methods, each wired to a button, change the player's saved state
 * directly through PlayersManager and related singletons. The currency cheats credit a fixed
 * amount with a recorded reason and then refresh the on-screen counters, and each hero cheat
 * raises one hero's level by one. The stage methods rewrite the star flags of adventure stages by
 * index to put the profile at a chosen tutorial point, and they do nothing unless
 * AdventureModeManager exists. ResetProfile returns the whole profile to a starting state and
 * saves it, and the FPS button keeps its label in step with the FPS display.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheatsPanelControl : PanelControl
{
    [SerializeField]
    UILabel fpsButtonTile;
    [SerializeField]
    GameObject body;


    /// <summary>
    /// Sets the FPS button text to match whether the counter is already on, so an enabled counter
    /// shows "hide FPS counter" from the start.
    /// </summary>
    protected override void Init()
    {
        fpsButtonTile.text = (FPSdisplay.Instance.IsOn? "hide" : "show") + " FPS counter";
    }
    #region CheatPanel
    /// <summary>
    /// Toggles the panel based on its current IsShow state.
    /// </summary>
    public void ShowTrigger()
    {
		if(IsShow)
			Hide();
		else
			Show();
    }
    public void Add10000Gold()
    {
        // The change record takes the balance before crediting, so it captures the amount as it
        // was before the 10000 is added.
        var change = new CheatsReasonChange(PlayersManager.Instance.Gold, 10000, "use Add10000Gold cheat");
    	PlayersManager.Instance.CreditGold(10000, change);
        // Counters show their own copies of the values; refreshing here makes the new balance
        // visible at once.
        CountersManager.UpdateCounters(CouterValueType.Gold);
    }
    public void Add10000Rune()
    {
        var change = new CheatsReasonChange(PlayersManager.Instance.Rune, 10000, "use Add10000Rune cheat");
    	PlayersManager.Instance.CreditRune(10000, change);
        CountersManager.UpdateCounters(CouterValueType.Rune);
    }
    public void LionLevelUp()
    {
        // Reads the current level and writes it back plus one, so each call raises the level a
        // single step, e.g. 3 becomes 4. The other seven hero methods below follow the same
        // pattern for their hero.
        PlayersManager.Instance.SetHeroLevel(HeroType.Lion, PlayersManager.Instance.GetHeroLevel(HeroType.Lion) + 1);
    }
    public void FoxLevelUp()
    {
        PlayersManager.Instance.SetHeroLevel(HeroType.Fox, PlayersManager.Instance.GetHeroLevel(HeroType.Fox) + 1);
    }
    public void HawkLevelUp()
    {
        PlayersManager.Instance.SetHeroLevel(HeroType.Hawk, PlayersManager.Instance.GetHeroLevel(HeroType.Hawk) + 1);
    }
    public void SalamanderLevelUp()
    {
        PlayersManager.Instance.SetHeroLevel(HeroType.Salamander, PlayersManager.Instance.GetHeroLevel(HeroType.Salamander) + 1);
    }
    public void BearLevelUp()
    {
        PlayersManager.Instance.SetHeroLevel(HeroType.Bear, PlayersManager.Instance.GetHeroLevel(HeroType.Bear) + 1);
    }
    public void CrowLevelUp()
    {
        PlayersManager.Instance.SetHeroLevel(HeroType.Crow, PlayersManager.Instance.GetHeroLevel(HeroType.Crow) + 1);
    }
    public void SpiderLevelUp()
    {
        PlayersManager.Instance.SetHeroLevel(HeroType.Spider, PlayersManager.Instance.GetHeroLevel(HeroType.Spider) + 1);
    }
    public void SnakeLevelUp()
    {
        PlayersManager.Instance.SetHeroLevel(HeroType.Snake, PlayersManager.Instance.GetHeroLevel(HeroType.Snake) + 1);
    }
    public void UnlockAllLevels()
    {
        if (AdventureModeManager.DoesInstanceExist())
        {
            List<string> stagesId = AdventureModeManager.Instance.StageIds;
            // Every stage gets the flags {true, true, false}: the first two star flags set and the
            // third clear.
            foreach (string stageId in stagesId)
            {
                PlayersManager.Instance.SetStarsForStage(stageId, new bool[] { true, true, false });
            }
        }
    }
    public void ResetDailyQuest()
    {
    	DailyQuestsManager.Reset();
    }
    /// <summary>
    /// Puts the profile back to a starting state: adventure progress, both currencies, all eight
    /// heroes (level 1, zero experience, no things, abilities reset), the bag, chests, boosts, map
    /// chests and daily quests.
    /// </summary>
    public void ResetProfile()
    {
        PlayersManager.Instance.ResetAdventureProgress();

        PlayersManager.Instance.ResetGold();
        // Each currency reset is followed by its counter refresh so the display does not keep the
        // old balance.
        CountersManager.UpdateCounters(CouterValueType.Gold);
        PlayersManager.Instance.ResetRune();
        CountersManager.UpdateCounters(CouterValueType.Rune);

        PlayersManager.Instance.SetHeroLevel(HeroType.Lion, 1);
        PlayersManager.Instance.SetHeroExperience(HeroType.Lion, 0);
        ThingsManager.Instance.SetHeroThings(HeroType.Lion, new ThingBase[0]);
        PlayersManager.Instance.ResetHeroAbility(HeroType.Lion);

        PlayersManager.Instance.SetHeroLevel(HeroType.Fox, 1);
        PlayersManager.Instance.SetHeroExperience(HeroType.Fox, 0);
        PlayersManager.Instance.ResetHeroAbility(HeroType.Fox);
        ThingsManager.Instance.SetHeroThings(HeroType.Fox, new ThingBase[0]);

        PlayersManager.Instance.SetHeroLevel(HeroType.Hawk, 1);
        PlayersManager.Instance.SetHeroExperience(HeroType.Hawk, 0);
        PlayersManager.Instance.ResetHeroAbility(HeroType.Hawk);
        ThingsManager.Instance.SetHeroThings(HeroType.Hawk, new ThingBase[0]);

        PlayersManager.Instance.SetHeroLevel(HeroType.Salamander, 1);
        PlayersManager.Instance.SetHeroExperience(HeroType.Salamander, 0);
        PlayersManager.Instance.ResetHeroAbility(HeroType.Salamander);
        ThingsManager.Instance.SetHeroThings(HeroType.Salamander, new ThingBase[0]);

        PlayersManager.Instance.SetHeroLevel(HeroType.Spider, 1);
        ThingsManager.Instance.SetHeroThings(HeroType.Spider, new ThingBase[0]);
        PlayersManager.Instance.SetHeroExperience(HeroType.Spider, 0);
        PlayersManager.Instance.ResetHeroAbility(HeroType.Spider);

        PlayersManager.Instance.SetHeroLevel(HeroType.Snake, 1);
        PlayersManager.Instance.SetHeroExperience(HeroType.Snake, 0);
        PlayersManager.Instance.ResetHeroAbility(HeroType.Snake);
        ThingsManager.Instance.SetHeroThings(HeroType.Snake, new ThingBase[0]);

        PlayersManager.Instance.SetHeroLevel(HeroType.Bear, 1);
        PlayersManager.Instance.SetHeroExperience(HeroType.Bear, 0);
        PlayersManager.Instance.ResetHeroAbility(HeroType.Bear);
        ThingsManager.Instance.SetHeroThings(HeroType.Bear, new ThingBase[0]);

        PlayersManager.Instance.SetHeroLevel(HeroType.Crow, 1);
        PlayersManager.Instance.SetHeroExperience(HeroType.Crow, 0);
        PlayersManager.Instance.ResetHeroAbility(HeroType.Crow);
        ThingsManager.Instance.SetHeroThings(HeroType.Crow, new ThingBase[0]);

        PlayersManager.Instance.BagThings = string.Empty;

        PlayersManager.Instance.LastOpenChest = string.Empty;
        PlayersManager.Instance.ResetChests();
        PlayersManager.Instance.ClearBoosts();
        PlayersManager.Instance.MapChests = string.Empty;

        DailyQuestsManager.Reset();

        // Saved last, after every reset step, so the stored profile receives the full set of
        // changes in one write.
        PlayersManager.SaveProfile();
    }
    public void ShowFPSTrigger()
    {
        FPSdisplay.Instance.ShowTrigger();
    
        // Reads IsOn after the toggle, so the label offers the opposite of the new state.
        fpsButtonTile.text = (FPSdisplay.Instance.IsOn? "hide" : "show") + " FPS counter";
    }
    /// <summary>
    /// Clears all three star flags on every stage, leaving no stage marked.
    /// </summary>
    public void UnlockFirstTutorial()
    {
        if (AdventureModeManager.DoesInstanceExist())
        {
            List<string> stagesId = AdventureModeManager.Instance.StageIds;
            for (int i = 0; i < stagesId.Count; i++)
            {
                PlayersManager.Instance.SetStarsForStage(stagesId[i], new bool[3]);
            }
        }
    }
    /// <summary>
    /// Sets the first stage to {true, true, false} and clears the rest; with five stages, index 0
    /// is set and indices 1 to 4 are cleared.
    /// </summary>
    public void UnlockSecondTutorial()
    {
        if (AdventureModeManager.DoesInstanceExist())
        {
            List<string> stagesId = AdventureModeManager.Instance.StageIds;
            for (int i = 0; i < stagesId.Count; i++)
            {
                if (i < 1)
                {
                    PlayersManager.Instance.SetStarsForStage(stagesId[i], new bool[] { true, true, false });
                }
                else
                {
                    PlayersManager.Instance.SetStarsForStage(stagesId[i], new bool[3]);
                }
            }
        }
    }
    /// <summary>
    /// Same pattern with the first two stages set, i.e. indices 0 and 1, and every later stage
    /// cleared.
    /// </summary>
    public void UnlockThirdTutorial()
    {
        if (AdventureModeManager.DoesInstanceExist())
        {
            List<string> stagesId = AdventureModeManager.Instance.StageIds;
            for (int i = 0; i < stagesId.Count; i++)
            {
                if (i < 2)
                {
                    PlayersManager.Instance.SetStarsForStage(stagesId[i], new bool[] { true, true, false });
                }
                else
                {
                    PlayersManager.Instance.SetStarsForStage(stagesId[i], new bool[3]);
                }
            }
        }
    }
    /// <summary>
    /// Same pattern with the first three stages set and every later stage cleared.
    /// </summary>
    public void UnlockFourthTutorial()
    {
        if (AdventureModeManager.DoesInstanceExist())
        {
            List<string> stagesId = AdventureModeManager.Instance.StageIds;
            for (int i = 0; i < stagesId.Count; i++)
            {
                if (i < 3)
                {
                    PlayersManager.Instance.SetStarsForStage(stagesId[i], new bool[] { true, true, false });
                }
                else
                {
                    PlayersManager.Instance.SetStarsForStage(stagesId[i], new bool[3]);
                }
            }
        }
    }
    /// <summary>
    /// Sets only the first four stages and leaves every later stage's flags as they were, unlike
    /// the tutorial methods above, which also clear the remaining stages.
    /// </summary>
    public void FinishTutorial()
    {
        if (AdventureModeManager.DoesInstanceExist())
        {
            List<string> stagesId = AdventureModeManager.Instance.StageIds;
            for (int i = 0; i < 4; i++)
            {
                PlayersManager.Instance.SetStarsForStage(stagesId[i], new bool[] { true, true, false });
            }
        }
    }
    #endregion
}
