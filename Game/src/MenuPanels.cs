/*
 * Holds the inspector-assigned panel objects of one menu layout and hands them out through
 * read-only properties, so UIMenuManager can pick a phone or a tablet instance of this component
 * and address its panels the same way. On Awake, every panel except the global map is collected
 * into one list, which UIMenuManager walks to hide panels before showing another. The list is
 * therefore empty until this object's Awake has run. If the object starts inactive, Awake runs
 * only when it is activated, as UIMenuManager.SwitchPanels does.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuPanels : CachedMonoBehaviour {

    #region Panel
    [SerializeField]
    private PanelControl achievementsPanel;

    [SerializeField]
    private PanelControl chooseHeroPanel;

    /// <summary>
    /// Kept out of allPanels, so hiding everything through that list leaves the global map as it
    /// is; callers hide it separately.
    /// </summary>
    [SerializeField]
    private GlobalMapPanelControl globalMapPanel;

    [SerializeField]
    private PanelControl gameSettingsPanel;

    [SerializeField]
    private PanelControl multiplayerPanel;

    [SerializeField]
    private PanelControl findMultiplayerTimerPanel;

    [SerializeField]
    private PanelControl cooperativePanel;

    [SerializeField]
    private PanelControl findCooperativeTimerPanel;

    [SerializeField]
    private PanelControl startStagePanel;

    [SerializeField]
    private PanelControl selectProfilePanel;

    [SerializeField]
    private DailyTasksPanelControl dailyTasksPanel;

    [SerializeField]
    private GameStorePanelControl storePanel;

    [SerializeField]
    private ShopPanelControl shopPanel;

    [SerializeField]
    private LeaderboardPanelControl leaderboardPanel;

    [SerializeField]
    private NeedLoginFBControl needLoginFBPanel;

    [SerializeField]
    private PanelControl serverDoesntAvaliablePanel;
    #endregion Panel

    /// <summary>
    /// Filled once in Awake with the serialized references as they are, so an unassigned field
    /// becomes a null entry that readers must skip.
    /// </summary>
    private List<PanelControl> allPanels = new List<PanelControl>();

    #region Getters

    public PanelControl AchievementsPanel {
        get {
            return achievementsPanel;
        }
    }

    public PanelControl ChooseHeroPanel {
        get {
            return chooseHeroPanel;
        }
    }

    public GlobalMapPanelControl GlobalMapPanel {
        get {
            return globalMapPanel;
        }
    }

    public PanelControl GameSettingsPanel {
        get {
            return gameSettingsPanel;
        }
    }

    public PanelControl MultiplayerPanel {
        get {
            return multiplayerPanel;
        }
    }

    public PanelControl FindMultiplayerTimerPanel {
        get {
            return findMultiplayerTimerPanel;
        }
    }

    public PanelControl CooperativePanel {
        get {
            return cooperativePanel;
        }
    }

    public PanelControl FindCooperativeTimerPanel {
        get {
            return findCooperativeTimerPanel;
        }
    }

    public PanelControl StartStagePanel {
        get {
            return startStagePanel;
        }
    }

    public PanelControl SelectProfilePanel {
        get {
            return selectProfilePanel;
        }
    }

    public DailyTasksPanelControl DailyTasksPanel {
        get {
            return dailyTasksPanel;
        }
    }

    public GameStorePanelControl StorePanel {
        get {
            return storePanel;
        }
    }

    public ShopPanelControl ShopPanel {
        get {
            return shopPanel;
        }
    }

    public LeaderboardPanelControl LeaderboardPanel {
        get {
            return leaderboardPanel;
        }
    }

    public NeedLoginFBControl NeedLoginFBPanel {
        get {
            return needLoginFBPanel;
        }
    }

    public PanelControl ServerDoesntAvaliablePanel {
        get {
            return serverDoesntAvaliablePanel;
        }
    }

    /// <summary>
    /// Returns this same list instance, so a change made by one caller is seen by every other
    /// reader.
    /// </summary>
    public List<PanelControl> AllPanels {
        get {
            return allPanels;
        }
    }
    #endregion Getters

    #region MonoBehaviour

    /// <summary>
    /// Adds fifteen panels, every serialized one except globalMapPanel; the list order is the order
    /// in which callers iterate and hide them.
    /// </summary>
    private void Awake() {
        allPanels.Add(achievementsPanel);
        allPanels.Add(chooseHeroPanel);
        allPanels.Add(dailyTasksPanel);
        allPanels.Add(storePanel);
        allPanels.Add(shopPanel);
        allPanels.Add(leaderboardPanel);
        allPanels.Add(gameSettingsPanel);
        allPanels.Add(multiplayerPanel);
        allPanels.Add(findMultiplayerTimerPanel);
        allPanels.Add(cooperativePanel);
        allPanels.Add(findCooperativeTimerPanel);
        allPanels.Add(startStagePanel);
        allPanels.Add(selectProfilePanel);
        allPanels.Add(needLoginFBPanel);
        allPanels.Add(serverDoesntAvaliablePanel);
    }

    #endregion MonoBehaviour
}
