/*
 * Picks the win or lose panel once the game is over; it has no look of its own, and its visibility
 * is that of either child.
 */
#pragma warning disable 649
using UnityEngine;

public class EndGamePanelControl : PanelControl
{
    [SerializeField]
    private PanelControl losePanel;
    [SerializeField]
    private PanelControl winPanel;
    public override bool IsVisible
    {
        get
        {
            return losePanel.IsVisible || winPanel.IsVisible;
        }
    }
    public override void Show()
    {
        // Show does nothing while the game is still running.
        if (GameManager.IsGameOver)
        {
            var result = GameManager.ResultGame;
            // A null result or any result other than Win shows the lose panel.
            if (result != null && result == GameResultEnum.Win)
            {
                winPanel.Show();
            }
            else
            {
                losePanel.Show();
            }
        }
    }
    /// <summary>
    /// Hides both children without calling base.Hide, so this object's own alpha and state stay
    /// untouched.
    /// </summary>
    public override void Hide()
    {
        winPanel.Hide();
        losePanel.Hide();
    }
}
