/*
 * Panel showing the countdown to the next wave. Show sets the start value and subscribes to
 * WavesManager's tick; from 3 seconds down, the panel opens itself and shows the number, or "GO!"
 * at 0.
 */
using UnityEngine;

public class WavesInfoPanelControl : PanelControl
{

    #region Inspector Settings
    [SerializeField]
    private UILabel secondsLbl;
    #endregion

    #region Public Methods
    public void Show(float startSeconds)
    {
        secondsLbl.text = startSeconds.ToString();

        // Removing before adding stops repeated Show calls from stacking duplicate handlers.
        WavesManager.OnUpdateTimeToNextWave -= UpdateTimeToNextWave;
        WavesManager.OnUpdateTimeToNextWave += UpdateTimeToNextWave;
    }

    public override void Hide()
    {
        base.Hide();
    }
    #endregion

    #region Private Methods
    private void UpdateTimeToNextWave(int time)
    {
        if (time < 4)
        {
            if (!IsShow)
                Show();

            secondsLbl.text = time == 0 ? "GO!" : time.ToString();
        }
    }
    #endregion
}
