/*
 * Lets the player choose between a rating game and a cooperative multiplayer game by moving a
 * selector marker onto the clicked mode button. Init wires the two mode buttons and the play and
 * back buttons; play and back only play their click sounds.
 */
using UnityEngine;

public class MultiplayerPanelControl : PanelControl
{
    [SerializeField]
    private UIButton            ratingGameBtn;
    [SerializeField]
    private UIButton            cooperativeGameBtn;
    [SerializeField]
    private UILabel             descriptioLbl;
    [SerializeField]
    private UILabel             tipLbl;
    [SerializeField]
    private UILabel             rewardGoldLbl;
    [SerializeField]
    private UILabel             rewardRuneLbl;
    [SerializeField]
    private UIButton            playBtn;
    [SerializeField]
    private UIButton            backBtn;

    [SerializeField]
    private Transform           selector;

    protected override void Init()
    {
        ratingGameBtn.onClick.Add(new EventDelegate(SelectRatingGame));
        cooperativeGameBtn.onClick.Add(new EventDelegate(SelectCoopGame));

        playBtn.onClick.Add(new EventDelegate(Play));
        backBtn.onClick.Add(new EventDelegate(Back));
    }

    private void SelectRatingGame()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);
        // The selector takes the button's world position, so it lands on the button wherever the
        // layout places it.
        selector.position = ratingGameBtn.transform.position;
    }
    private void SelectCoopGame()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);
        selector.position = cooperativeGameBtn.transform.position;
    }

    private void Back()
    {
        AudioManager.PlayGUIsound(GuiSounds.ClickBackward);
    }

    private void Play()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);
    }
}
