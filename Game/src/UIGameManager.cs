/*
 * Chooses the phone or tablet set of in-game panels at startup and shows one panel of that set at
 * a time. The game panel appears when GameManager raises its start or resume events, and the
 * end-game or pause panel appears on request. Before each Show call, every other panel in the
 * chosen set's AllPanels list is hidden.
 */
using UnityEngine;

public class UIGameManager : SingletonMonoBehaviour<UIGameManager> {

    [SerializeField]
    private GamePanels panelsForTablet;

    [SerializeField]
    private GamePanels panelsForPhone;

    private GamePanels currentPanels;

    #region Getters

    public GamePanelControl GamePanel {
        get {
            return currentPanels.GamePanel;
        }
    }

    #endregion Getters

    public void ShowEndGamePanel() {
        TurnOffAnotherPanels(currentPanels.EndGamePanel);
        currentPanels.EndGamePanel.Show();
    }

    public void ShowPausePanel() {
        TurnOffAnotherPanels(currentPanels.PausePanel);
        currentPanels.PausePanel.Show();
    }

    #region MonoBehaviour
    protected override void Awake() {
        SwitchPanels();
        GameManager.OnStartGame += ShowGamePanel;
        GameManager.OnResumeGame += ShowGamePanel;
        base.Awake();
    }

    /// <summary>
    /// Unsubscribes from the static events so they no longer invoke ShowGamePanel on this destroyed
    /// object.
    /// </summary>
    protected override void OnDestroy() {
        GameManager.OnStartGame -= ShowGamePanel;
        GameManager.OnResumeGame -= ShowGamePanel;
        base.OnDestroy();
    }
    #endregion MonoBehaviour

    #region PrivateMethods
    /// <summary>
    /// The set matching the screen class is preferred and the other one is destroyed; if the
    /// matching set is unassigned, the other is used instead. If both are unassigned, currentPanels
    /// stays null and the SetActive call throws.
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

    private void ShowGamePanel() {
        TurnOffAnotherPanels(currentPanels.GamePanel);
        currentPanels.GamePanel.Show();
    }

    private void TurnOffAllPanels() {
        foreach (var panel in currentPanels.AllPanels)
            panel.Hide();
    }

    /// <summary>
    /// With a null reserve every panel is hidden; otherwise panels are compared with Equals and all
    /// but the reserve are hidden. Entries are not null-checked, so AllPanels must hold no nulls.
    /// </summary>
    private void TurnOffAnotherPanels(PanelControl reserve) {
        if (reserve == null) {
            TurnOffAllPanels();
        }
        foreach (var panel in currentPanels.AllPanels) {
            if (panel.Equals(reserve))
                continue;
            panel.Hide();
        }
    }
    #endregion PrivateMethods
}
