/*
 * Drives the main menu's panels. It picks the phone or tablet MenuPanels instance at startup, then
 * answers each MenuManager request event by hiding the visible panels, showing the requested one
 * and logging a screen-jump analytics event. A single lockedButtons flag serialises these
 * transitions: opening a panel sets it, and UnlockButtons clears it once that panel's
 * OnStateChanged reports the Show state. Requests that arrive while a panel is still appearing are
 * dropped, not queued. Every panel lookup goes through currentPanels, which exists only after
 * Awake has called SwitchPanels.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMenuManager : SingletonMonoBehaviour<UIMenuManager> {

    #region Getters
    
    /// <summary>
    /// These private getters read through currentPanels, so they return the chosen layout's panels
    /// and throw a NullReferenceException if used before SwitchPanels has set it.
    /// </summary>
    private PanelControl AchievementsPanel {
        get {
            return currentPanels.AchievementsPanel;
        }
    }

    private PanelControl ChooseHeroPanel {
        get {
            return currentPanels.ChooseHeroPanel;
        }
    }

    private GlobalMapPanelControl GlobalMapPanel {
        get {
            return currentPanels.GlobalMapPanel;
        }
    }

    private PanelControl GameSettingsPanel {
        get {
            return currentPanels.GameSettingsPanel;
        }
    }

    private PanelControl MultiplayerPanel {
        get {
            return currentPanels.MultiplayerPanel;
        }
    }

    private PanelControl FindMultiplayerTimerPanel {
        get {
            return currentPanels.FindMultiplayerTimerPanel;
        }
    }

    private PanelControl CooperativePanel {
        get {
            return currentPanels.CooperativePanel;
        }
    }

    private PanelControl FindCooperativeTimerPanel {
        get {
            return currentPanels.FindCooperativeTimerPanel;
        }
    }

    private PanelControl StartStagePanel {
        get {
            return currentPanels.StartStagePanel;
        }
    }

    private PanelControl SelectProfilePanel {
        get {
            return currentPanels.SelectProfilePanel;
        }
    }

    private DailyTasksPanelControl DailyTasksPanel {
        get {
            return currentPanels.DailyTasksPanel;
        }
    }

    private GameStorePanelControl StorePanel {
        get {
            return currentPanels.StorePanel;
        }
    }

    private ShopPanelControl ShopPanel {
        get {
            return currentPanels.ShopPanel;
        }
    }

    private LeaderboardPanelControl LeaderboardPanel {
        get {
            return currentPanels.LeaderboardPanel;
        }
    }

    private NeedLoginFBControl NeedLoginFB {
        get {
            return currentPanels.NeedLoginFBPanel;
        }
    }

    private PanelControl ServerDoesntAvaliable {
        get {
            return currentPanels.ServerDoesntAvaliablePanel;
        }
    }

    private List<PanelControl> AllPanels {
        get {
            return currentPanels.AllPanels;
        }
    }

    /// <summary>
    /// Public, unlike the other getters; both read the chosen layout's global map panel.
    /// </summary>
    public bool GlobalMapIsZooming { 
        get {
            return GlobalMapPanel.IsZooming;
        }
    }

    public bool GlobalMapIsMoving {
        get { 
            return GlobalMapPanel.IsMoving;
        }
    }
    #endregion Getters

    #region Variables
    [SerializeField]
    private MenuPanels panelsForTablet;
    [SerializeField]
    private MenuPanels panelsForPhone;

    private MenuPanels currentPanels;
    /// <summary>
    /// True from the moment a panel starts opening until UnlockButtons sees that panel reach the
    /// Show state. While it is true, every Open method except OpenChestRewards returns at once. If
    /// a panel never reports Show, the flag stays set and the menu ignores all further requests.
    /// </summary>
    private bool lockedButtons;
    #endregion

    #region Callbacks
    /// <summary>
    /// SwitchPanels must run before the StorePanel, ShopPanel and LeaderboardPanel reads below,
    /// because those go through currentPanels; MenuManager.Instance must also exist by then. The
    /// NeedShow events are reached through the type name, so they are static, and each handler
    /// added here is removed again in OnDestroy.
    /// </summary>
    protected override void Awake() {
        SwitchPanels();
        MenuManager.NeedShowAchievments += OpenAchievements;
        MenuManager.NeedShowLeaderboard += OpenLeaderboard;
        MenuManager.NeedShowChooseHero += OpenChooseHero;
        MenuManager.NeedShowGlobalMap += OpenGlobalMapPanel;
        MenuManager.NeedShowGameSettings += OpenGameSettings;
        MenuManager.NeedShowMultiplayer += OpenMultiplayer;
        MenuManager.NeedShowFindMultiplayerTimer += OpenFindMultiplayerTimer;
        MenuManager.NeedShowCooperative += OpenCooperative;
        MenuManager.NeedShowFindCooperativeTimer += OpenFindCooperativeTimer;
        MenuManager.NeedShowStartStage += OpenStartStage;
        MenuManager.NeedShowDailyTasks += OpenDailyTasks;
        MenuManager.NeedShowStore += OpenStore;
        MenuManager.NeedShowShop += OpenShop;
        MenuManager.NeedShowChestRewards += OpenChestRewards;
        MenuManager.NeedShowSelectProfile += OpenSelectProfile;
        MenuManager.NeedShowServerDoesntAvaliable += OpenServerDoesntAvailable;
        MenuManager.NeedShowNeedLoginFB += OpenNeedLoginFB;
        // These panel events are bound to the MenuManager instance found at this moment and are
        // not re-resolved later.
        StorePanel.OnShowStore += MenuManager.Instance.OnShowStore;
        StorePanel.OnHideStore += MenuManager.Instance.OnShowPrevious;
        ShopPanel.OnHidePanel += MenuManager.Instance.OnShowPrevious;
        LeaderboardPanel.OnHidePanel += MenuManager.Instance.OnShowPrevious;
        base.Awake();
    }

    /// <summary>
    /// Removes the seventeen static subscriptions made in Awake, so the events no longer call into
    /// this destroyed object.
    /// </summary>
    protected override void OnDestroy() {
        MenuManager.NeedShowAchievments -= OpenAchievements;
        MenuManager.NeedShowLeaderboard -= OpenLeaderboard;
        MenuManager.NeedShowChooseHero -= OpenChooseHero;
        MenuManager.NeedShowGlobalMap -= OpenGlobalMapPanel;
        MenuManager.NeedShowGameSettings -= OpenGameSettings;
        MenuManager.NeedShowMultiplayer -= OpenMultiplayer;
        MenuManager.NeedShowFindMultiplayerTimer -= OpenFindMultiplayerTimer;
        MenuManager.NeedShowCooperative -= OpenCooperative;
        MenuManager.NeedShowFindCooperativeTimer -= OpenFindCooperativeTimer;
        MenuManager.NeedShowStartStage -= OpenStartStage;
        MenuManager.NeedShowDailyTasks -= OpenDailyTasks;
        MenuManager.NeedShowStore -= OpenStore;
        MenuManager.NeedShowShop -= OpenShop;
        MenuManager.NeedShowChestRewards -= OpenChestRewards;
        MenuManager.NeedShowSelectProfile -= OpenSelectProfile;
        MenuManager.NeedShowServerDoesntAvaliable -= OpenServerDoesntAvailable;
        MenuManager.NeedShowNeedLoginFB -= OpenNeedLoginFB;
        base.OnDestroy();
    }
    #endregion Callback

    #region PrivateMethods

    /// <summary>
    /// The set matching UIManager.ScreenOfMobile wins and the other is destroyed, with a fallback
    /// to the other set when the matching one is unassigned. Activating the chosen set last matters
    /// if it starts inactive, because its MenuPanels.Awake, which fills AllPanels, then runs only
    /// at that point.
    /// </summary>
    private void SwitchPanels() {
        if(UIManager.ScreenOfMobile) {
            if(panelsForPhone == null) {
                currentPanels = panelsForTablet;
            } else {
                currentPanels = panelsForPhone;
                if(panelsForTablet != null)
                    Destroy(panelsForTablet.gameObject);
            }
        } else {
            if(panelsForTablet == null) {
                currentPanels = panelsForPhone;
            } else {
                currentPanels = panelsForTablet;
                if(panelsForPhone != null)
                    Destroy(panelsForPhone.gameObject);
            }
        }

        currentPanels.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides only panels that are assigned and currently visible; AllPanels never contains the
    /// global map, so that panel stays as it is.
    /// </summary>
    private void TurnOffAll() {
        foreach (var panel in AllPanels) {
            if (panel != null && panel.IsVisible)
                panel.Hide();
        }
    }

    /// <summary>
    /// Like TurnOffAll but leaves exceptionPanel untouched, so a panel that is already open can be
    /// shown again with a different type without first being hidden.
    /// </summary>
    private void TurnOffAllExcept(PanelControl exceptionPanel) {
        foreach (var panel in AllPanels) {
            if (panel != null && panel.IsVisible && panel != exceptionPanel)
                panel.Hide();
        }
    }

    private void OpenChooseHero() {
        if (lockedButtons)
            return;
        TurnOffAll();
        // Needed because TurnOffAll never reaches the global map; this is the only open method
        // that hides it.
        GlobalMapPanel.Hide();
        ShowPanel(ChooseHeroPanel);

        // Every open method logs the same event name with a single "screen" entry naming the
        // destination, sent to the Facebook analytics plugin.
        AnalyticsManager.LogEvent(AnalyticsManager.LOG_JUMP_TO_SCREEN,
            new Dictionary<string, object>() { { "screen", "ChooseHero" } },
            AnalyticsPlugins.Facebook);
    }

    /// <summary>
    /// The map is shown through ShowPanel like the others; ShowTasksInfo is then called on the
    /// daily tasks panel, which TurnOffAll has just hidden if it was visible.
    /// </summary>
    private void OpenGlobalMapPanel() {
        if (lockedButtons)
            return;
        TurnOffAll();
        ShowPanel(GlobalMapPanel);
        DailyTasksPanel.ShowTasksInfo();

        AnalyticsManager.LogEvent(AnalyticsManager.LOG_JUMP_TO_SCREEN,
            new Dictionary<string, object>() { { "screen", "ChooseEpisod" } },
            AnalyticsPlugins.Facebook);
    }

    private void OpenAchievements() {
        if (lockedButtons)
            return;
        TurnOffAll();
        ShowPanel(AchievementsPanel);
        AnalyticsManager.LogEvent(AnalyticsManager.LOG_JUMP_TO_SCREEN,
            new Dictionary<string, object>() { { "screen", "Achievements" } },
            AnalyticsPlugins.Facebook);
    }

    private void OpenGameSettings() {
        if (lockedButtons)
            return;
        TurnOffAll();
        ShowPanel(GameSettingsPanel);
        AnalyticsManager.LogEvent(AnalyticsManager.LOG_JUMP_TO_SCREEN,
            new Dictionary<string, object>() { { "screen", "GameSettings" } }, 
            AnalyticsPlugins.Facebook);
    }

    private void OpenMultiplayer() {
        if (lockedButtons)
            return;
        TurnOffAll();
        ShowPanel(MultiplayerPanel);
        AnalyticsManager.LogEvent(AnalyticsManager.LOG_JUMP_TO_SCREEN,
            new Dictionary<string, object>() { { "screen", "Multiplayer" } },
            AnalyticsPlugins.Facebook);
    }

    private void OpenFindMultiplayerTimer() {
        if (lockedButtons)
            return;
        TurnOffAll();
        ShowPanel(FindMultiplayerTimerPanel);
        AnalyticsManager.LogEvent(AnalyticsManager.LOG_JUMP_TO_SCREEN,
            new Dictionary<string, object>() { { "screen", "FindMultiplayerTimer" } },
            AnalyticsPlugins.Facebook);
    }

    private void OpenCooperative() {
        if (lockedButtons)
            return;
        TurnOffAll();
        ShowPanel(CooperativePanel);
        AnalyticsManager.LogEvent(AnalyticsManager.LOG_JUMP_TO_SCREEN,
            new Dictionary<string, object>() { { "screen", "Cooperative" } },
            AnalyticsPlugins.Facebook);
    }

    private void OpenFindCooperativeTimer() {
        if (lockedButtons)
            return;
        TurnOffAll();
        ShowPanel(FindCooperativeTimerPanel);
        AnalyticsManager.LogEvent(AnalyticsManager.LOG_JUMP_TO_SCREEN,
            new Dictionary<string, object>() { { "screen", "FindCooperativeTimer" } },
            AnalyticsPlugins.Facebook);
    }

    private void OpenStartStage() {
        if (lockedButtons)
            return;
        TurnOffAll();
        ShowPanel(StartStagePanel);
        AnalyticsManager.LogEvent(AnalyticsManager.LOG_JUMP_TO_SCREEN,
            new Dictionary<string, object>() { { "screen", "StartStage" } },
            AnalyticsPlugins.Facebook);
    }

    private void OpenDailyTasks() {
        if (lockedButtons)
            return;
        TurnOffAll();
        ShowPanel(DailyTasksPanel);
        AnalyticsManager.LogEvent(AnalyticsManager.LOG_JUMP_TO_SCREEN,
            new Dictionary<string, object>() { { "screen", "DailyTasks" } },
            AnalyticsPlugins.Facebook);
    }

    /// <summary>
    /// Store, shop and leaderboard differ from the plain panels: each passes a type argument to its
    /// panel's own Show overload and uses TurnOffAllExcept, so the target itself is not hidden
    /// first. The lock is set before Show, so it is already in place if the panel changes state
    /// during that call.
    /// </summary>
    private void OpenStore(StoreType storeType) {
        if(lockedButtons)
            return;

        TurnOffAllExcept(StorePanel);
        lockedButtons = true;
        StorePanel.Show(storeType);
        // Removing before adding keeps at most one UnlockButtons subscription on the panel even
        // when it is opened repeatedly; removing a handler that is not subscribed does nothing.
        StorePanel.OnStateChanged -= UnlockButtons;
        StorePanel.OnStateChanged += UnlockButtons;

        // The enum is concatenated through ToString, so the logged screen is "Store" followed by
        // the member name of storeType; shop and leaderboard do the same with their own prefixes.
        AnalyticsManager.LogEvent(AnalyticsManager.LOG_JUMP_TO_SCREEN,
            new Dictionary<string, object>() { { "screen", "Store" + storeType } },
            AnalyticsPlugins.Facebook);
    }
    
    private void OpenShop(ShopType shopType) {
        if(lockedButtons)
            return;

        TurnOffAllExcept(ShopPanel);
        lockedButtons = true;
        ShopPanel.Show(shopType);
        ShopPanel.OnStateChanged -= UnlockButtons;
        ShopPanel.OnStateChanged += UnlockButtons;

        AnalyticsManager.LogEvent(AnalyticsManager.LOG_JUMP_TO_SCREEN,
            new Dictionary<string, object>() { { "screen", "Shop" + shopType } },
            AnalyticsPlugins.Facebook);
    }

    private void OpenLeaderboard(LeaderboardType leaderboardType) {
        if(lockedButtons)
            return;

        TurnOffAllExcept(LeaderboardPanel);
        lockedButtons = true;
        LeaderboardPanel.Show(leaderboardType);
        LeaderboardPanel.OnStateChanged -= UnlockButtons;
        LeaderboardPanel.OnStateChanged += UnlockButtons;

        AnalyticsManager.LogEvent(AnalyticsManager.LOG_JUMP_TO_SCREEN,
            new Dictionary<string, object>() { { "screen", "Leaderboard" + leaderboardType } },
            AnalyticsPlugins.Facebook);
    }

    /// <summary>
    /// Only logs the screen jump. It shows no panel and neither checks nor sets lockedButtons, so
    /// it also runs while another panel is opening.
    /// </summary>
    private void OpenChestRewards(Chest chest) {
        AnalyticsManager.LogEvent(AnalyticsManager.LOG_JUMP_TO_SCREEN,
            new Dictionary<string, object>() { { "screen", "ChestRewards" } },
            AnalyticsPlugins.Facebook);
    }

    private void OpenSelectProfile() {
        if(lockedButtons)
            return;
        TurnOffAll();
        ShowPanel(SelectProfilePanel);
        AnalyticsManager.LogEvent(AnalyticsManager.LOG_JUMP_TO_SCREEN,
            new Dictionary<string, object>() { { "screen", "SelectProfile" } },
            AnalyticsPlugins.Facebook);
    }

    /// <summary>
    /// Uses TurnOffAll, unlike store and shop, and hands the callback to the panel's own Show; the
    /// lock and UnlockButtons wiring follow the same pattern as ShowPanel.
    /// </summary>
    private void OpenNeedLoginFB(System.Action callback) {
        if(lockedButtons)
            return;

        TurnOffAll();
        lockedButtons = true;
        NeedLoginFB.Show(callback);
        NeedLoginFB.OnStateChanged -= UnlockButtons;
        NeedLoginFB.OnStateChanged += UnlockButtons;

        AnalyticsManager.LogEvent(AnalyticsManager.LOG_JUMP_TO_SCREEN,
            new Dictionary<string, object>() { { "screen", "NeedLoginFB" } },
            AnalyticsPlugins.Facebook);
    }

    private void OpenServerDoesntAvailable() {
        if(lockedButtons)
            return;

        TurnOffAll();
        ShowPanel(ServerDoesntAvaliable);

        AnalyticsManager.LogEvent(AnalyticsManager.LOG_JUMP_TO_SCREEN,
            new Dictionary<string, object>() { { "screen", "ServerDoesntAvaliable" } },
            AnalyticsPlugins.Facebook);
     }
    #endregion PrivateMethods

    /// <summary>
    /// Common path for plain panels: lock first, then show, then keep a single UnlockButtons
    /// subscription so the lock is released once this panel reaches the Show state.
    /// </summary>
    private void ShowPanel(PanelControl panel) {
        lockedButtons = true;
        panel.Show();
        panel.OnStateChanged -= UnlockButtons;
        panel.OnStateChanged += UnlockButtons;
    }

    /// <summary>
    /// Called on every state change of each panel it is subscribed to; intermediate states leave
    /// both the lock and the subscription in place. On Show it clears the lock and unsubscribes, so
    /// later state changes of that panel, such as hiding, no longer touch the flag.
    /// </summary>
    private void UnlockButtons(PanelControl panel) {
        if(panel.State == PanelControl.VisualState.Show) {
            lockedButtons = false;
            panel.OnStateChanged -= UnlockButtons;
        }
    }
}
