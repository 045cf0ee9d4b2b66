/*
 * Coordinates the in-game sub-panels: talent tree, respawn, chat, HUD and store. statePanel
 * records which sub-panels should be open, indexed by the Panels enum, so Show can reopen exactly
 * those after the group was hidden with Hide. Opening the talent tree or the store hides the HUD
 * and, in Adventure mode during the Game state, pauses the game; closing them shows the HUD again
 * and resumes if paused. Reset, hooked to GameManager.OnStartGame, returns to the HUD-only layout.
 */
#pragma warning disable 649
using System.Collections.Generic;
using UnityEngine;

public class GamePanelControl : PanelControl
{
    [SerializeField]
    private TalentTreePanelControl talentTreePanel;
    [SerializeField]
    private RespawnPanelControl respawnPanel;
    [SerializeField]
    private ChatMessagesPanelControl chatMessages;
    [SerializeField]
    private HUDPanelControl hudPanel;
    [SerializeField]
    private GameStorePanelControl storePanel;
    /// <summary>
    /// The order of these seven values is the index into statePanel, so both must keep the same
    /// length and order; WavesInfo has no panel behind it.
    /// </summary>
    private enum Panels
    {
        TalenTree,
        Respawn,
        ChatMessages,
        HUD,
        WavesInfo,
        StoreGold,
        StoreRune,
    }
    /// <summary>
    /// Starts with only index 3, the HUD, set to open.
    /// </summary>
    private bool[] statePanel = new[] { false, false, false, true, false, false, false };
    /// <summary>
    /// Filled in Init with each assigned sub-panel; Hide walks this list.
    /// </summary>
    private List<PanelControl> allPanels = new List<PanelControl>();
    public override bool IsVisible
    {
        get
        {
            bool result = false;
            result |= talentTreePanel.IsVisible;
            result |= respawnPanel.IsVisible;
            result |= hudPanel.IsVisible;
            result |= storePanel.IsVisible;
            // The chat panel may be unassigned, so it only counts when present.
            result |= chatMessages != null && chatMessages.IsVisible;
            return result;
        }
    }
    public override void Show()
    {
        // Opens only the flagged sub-panels and never calls base.Show, so this object's own fade
        // is not used.
        for (int i = 0; i < statePanel.Length; i++)
        {
            switch ((Panels)i)
            {
                case Panels.TalenTree:
                    if (statePanel[i])
                    {
                        talentTreePanel.Show();
                    }
                    break;
                case Panels.Respawn:
                    if (statePanel[i])
                    {
                        respawnPanel.Show();
                    }
                    break;
                case Panels.ChatMessages:
                    if (statePanel[i] && chatMessages != null)
                    {
                        chatMessages.Show();
                    }
                    break;
                case Panels.HUD:
                    if (statePanel[i])
                    {
                        hudPanel.Show();
                    }
                    break;
                case Panels.WavesInfo:
                    break;
                // If both store flags are set, storePanel.Show runs twice and the Rune call comes
                // last.
                case Panels.StoreGold:
                    if (statePanel[i])
                    {
                        storePanel.Show(StoreType.Gold);
                    }
                    break;
                case Panels.StoreRune:
                    if (statePanel[i])
                    {
                        storePanel.Show(StoreType.Rune);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Flags stay as they are, so a later Show restores the same layout.
    /// </summary>
    public override void Hide()
    {
        foreach (var panel in allPanels)
        {
            panel.Hide();
        }
    }
    public void Reset()
    {
        talentTreePanel.Hide();
        respawnPanel.Hide();
        if (chatMessages != null)
        {
            chatMessages.Hide();
        }
        storePanel.Hide();
        hudPanel.Show();
        // A fresh array puts the flags back to the HUD-only starting layout.
        statePanel = new[] { false, false, false, true, false, false, false };
    }
    /// <summary>
    /// Reached both from ShopsManager and from the store panel's own OnShowStore event; for a type
    /// other than Gold or Rune only the HUD flag changes.
    /// </summary>
    public void OpenStore(StoreType type)
    {
        hudPanel.Hide();
        storePanel.Show(type);
        if (type == StoreType.Gold)
        {
            statePanel[(int)Panels.StoreGold] = true;
        }
        else if (type == StoreType.Rune)
        {
            statePanel[(int)Panels.StoreRune] = true;
        }
        statePanel[(int)Panels.HUD] = false;
        // Pauses only in Adventure mode while in the Game state; in other modes the game keeps
        // running behind the store.
        if (GameModeManager.CurrentMode == GameModeEnum.Adventure && GameManager.CurrentState == GameStateEnum.Game)
        {
            GameManager.Instance.Pause();
        }
    }
    public void ShowRespawnPanel()
    {
        respawnPanel.Show();
        statePanel[(int)Panels.Respawn] = true;
    }
    public void HideRespawnPanel()
    {
        respawnPanel.Hide();
        statePanel[(int)Panels.Respawn] = false;
    }
    /// <summary>
    /// Neither HUD method touches statePanel, so the next Show follows the stored flag rather than
    /// this call.
    /// </summary>
    public void ShowhHUD()
    {
        hudPanel.Show();
    }
    public void HidehHUD()
    {
        hudPanel.Hide();
    }
    /// <summary>
    /// Runs once from PanelControl.Awake; the store and ShopsManager subscriptions are removed
    /// again in Relese.
    /// </summary>
    protected override void Init()
    {
        GameManager.OnStartGame += Reset;
        talentTreePanel.OnHidePanel += HidetTreeTalent;
        hudPanel.OnPauseClick += PauseGame;
        hudPanel.OnTalentTreeClick += ShowTreeTalent;
        ShopsManager.Instance.OnOpenStore += OpenStore;
        storePanel.OnShowStore += OpenStore;
        storePanel.OnHideStore += HideStore;
        allPanels.Add(talentTreePanel);
        allPanels.Add(respawnPanel);
        if (chatMessages != null)
        {
            allPanels.Add(chatMessages);
        }
        allPanels.Add(hudPanel);
        allPanels.Add(storePanel);
    }
    protected override void Relese()
    {
        GameManager.OnStartGame -= Reset;
        // ShopsManager may already be destroyed when this panel is, so its instance is checked
        // first.
        if (ShopsManager.Instance != null)
            ShopsManager.Instance.OnOpenStore -= OpenStore;
        storePanel.OnShowStore -= OpenStore;
        storePanel.OnHideStore -= HideStore;
    }
    private void ShowTreeTalent()
    {
        if (GameManager.IsGameOver)
        {
            return;
        }
        talentTreePanel.Show();
        hudPanel.Hide();
        if (GameModeManager.CurrentMode == GameModeEnum.Adventure && GameManager.CurrentState == GameStateEnum.Game)
        {
            GameManager.Instance.Pause();
        }
        statePanel[(int)Panels.TalenTree] = true;
        statePanel[(int)Panels.HUD] = false;
    }
    private void HidetTreeTalent()
    {
        talentTreePanel.Hide();
        hudPanel.Show();
        statePanel[(int)Panels.TalenTree] = false;
        statePanel[(int)Panels.HUD] = true;
        // Resume is called only when the game is paused, for example after the Adventure-mode
        // pause in ShowTreeTalent.
        if (GameManager.CurrentState == GameStateEnum.Pause)
        {
            GameManager.Instance.Resume();
        }
    }
    private void HideStore()
    {
        storePanel.Hide();
        hudPanel.Show();
        statePanel[(int)Panels.StoreGold] = false;
        statePanel[(int)Panels.StoreRune] = false;
        statePanel[(int)Panels.HUD] = true;
        if (GameManager.CurrentState == GameStateEnum.Pause)
        {
            GameManager.Instance.Resume();
        }
    }
    private void PauseGame()
    {
        // After game over the pause button does nothing.
        if (GameManager.IsGameOver)
        {
            return;
        }
        AudioManager.PlayGUIsound(GuiSounds.Click);
        // The game is paused only in Adventure mode, but the pause panel is shown in every mode.
        if (GameModeManager.CurrentMode == GameModeEnum.Adventure)
        {
            GameManager.Instance.Pause();
        }
        UIGameManager.Instance.ShowPausePanel();
    }
}
