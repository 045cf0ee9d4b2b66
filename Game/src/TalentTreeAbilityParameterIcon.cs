/*
 * Draws one talent-tree parameter. It shows the current and maximum level labels, displays either
 * the level bar or the done bar, and uses the normal or grayscale atlas for the frame, icon and
 * connector parts depending on whether the level can be raised. Each ConditionOfConnector colours
 * its connector from another icon's stored level. That icon must already have a level from Init or
 * UpdateIcon before CheckCondition reads it.
 */
using System;
using UnityEngine;

public class TalentTreeAbilityParameterIcon : CachedMonoBehaviour {

    [SerializeField]
    private UISprite iconSprt;

    [SerializeField]
    private UIWidget levelBar;

    [SerializeField]
    private UILabel currentLevelLbl;

    [SerializeField]
    private UILabel maxLevelLbl;

    [SerializeField]
    private UIWidget doneBar;

    [SerializeField]
    private UISprite frameSprt;

    [SerializeField]
    private UISprite[] connectorParts;

    [SerializeField]
    private ConditionOfConnector[] conditions;

    #region Local variables
    private ILevel currentLevel;
    #endregion

    #region Getters
    private ILevel CurrentLevel {
        get { return currentLevel; }
    }
    #endregion

    #region Methods
    public void Init(ILevel level) {
        currentLevel = level;
    }

    public void UpdateIcon(ILevel level, IInfo info, HeroType hero) {
        currentLevel = level;

        #region Levels
        currentLevelLbl.text = level.Level.ToString();
        // Example: at level 3 of 5 the labels read "3" and "/5" and the level bar shows. At 5 of 5
        // only the done bar shows.
        maxLevelLbl.text = "/" + level.MaxLevel;

        levelBar.alpha = level.Level < level.MaxLevel ? 1f : 0f;
        doneBar.alpha = level.Level < level.MaxLevel ? 0f : 1f;
        #endregion

        frameSprt.atlas = level.IsAvailableToLevelUp ? AtlasesManager.Instance.NormalAbilitiesAtlas : AtlasesManager.Instance.BWAbilitiesAtlas;
        frameSprt.Update();

        iconSprt.spriteName = info.IconName;
        iconSprt.atlas = level.IsAvailableToLevelUp ? AtlasesManager.Instance.NormalAbilitiesAtlas : AtlasesManager.Instance.BWAbilitiesAtlas;
        iconSprt.Update();

        foreach (var part in connectorParts) {
            part.atlas = level.IsAvailableToLevelUp ? AtlasesManager.Instance.NormalAbilitiesAtlas : AtlasesManager.Instance.BWAbilitiesAtlas;
            part.Update();
        }

        // When this icon can't level up, every connector is switched to grayscale. Otherwise each
        // condition checks its linked icon.
        foreach (var condition in conditions) {
            if (level.IsAvailableToLevelUp) {
                condition.CheckCondition(hero);
            }
            else {
                condition.SwitchConnector(hero);
            }
        }
    }
    #endregion

    #region Class
    [Serializable]
    private class ConditionOfConnector {
        public UISprite connector;
        public TalentTreeAbilityParameterIcon paramaterIcon;
        /// <summary>
        /// A target of 0 makes the connector follow the linked icon's availability. Otherwise the
        /// connector is coloured once the linked level reaches the target, so a target of 2 with a
        /// linked level of 1 stays grey.
        /// </summary>
        public int targetLevel;

        public void CheckCondition(HeroType hero) {
            if (targetLevel == 0) {
                SwitchConnector(hero, paramaterIcon.CurrentLevel.IsAvailableToLevelUp);
            }
            else {
                SwitchConnector(hero, paramaterIcon.CurrentLevel.Level >= targetLevel);
            }
        }

        /// <summary>
        /// With the state left at its default of false, the connector takes the grayscale atlas.
        /// </summary>
        public void SwitchConnector(HeroType hero, bool state = false) {
            connector.atlas = state ? AtlasesManager.Instance.NormalAbilitiesAtlas : AtlasesManager.Instance.BWAbilitiesAtlas;
        }
    }
    #endregion
}
