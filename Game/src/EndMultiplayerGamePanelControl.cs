/*
 * End screen of a multiplayer game, with labels for both players' status, the opponent's name,
 * runes, experience and ranking, plus a menu button. The canShowAward flag decides what Show
 * displays: while it is false every result label is blanked and the info label is shown in their
 * place. While it is true the info label is hidden and the labels keep whatever text they hold.
 * Reset returns to the blank, info-label layout without showing the panel.
 */
#pragma warning disable 649
using UnityEngine;

public class EndMultiplayerGamePanelControl : PanelControl
{
    [SerializeField]
    private UILabel yourStatusLbl;
    [SerializeField]
    private UILabel opponentsStatusLbl;
    [SerializeField]
    private UILabel opponentNameLbl;
    [SerializeField]
    private UILabel runeLbl;
    [SerializeField]
    private UILabel experienceLbl;
    [SerializeField]
    private UILabel rankingLbl;
    [SerializeField]
    private UILabel infoLbl;
    [SerializeField]
    private UIButton menuBtn;
    private bool canShowAward;
    public override void Show()
    {
        // When awards can be shown, the result labels are left as they are and only the info label
        // is hidden.
        if (canShowAward)
        {
            infoLbl.gameObject.SetActive(false);
        }
        else
        {
            yourStatusLbl.text = string.Empty;
            opponentsStatusLbl.text = string.Empty;
            opponentNameLbl.text = string.Empty;
            runeLbl.text = string.Empty;
            experienceLbl.text = string.Empty;
            rankingLbl.text = string.Empty;
            infoLbl.gameObject.SetActive(true);
        }
        base.Show();
    }
    /// <summary>
    /// Clears the flag and every label but leaves visibility alone, so a later Show starts from the
    /// blank layout.
    /// </summary>
    public void Reset()
    {
        canShowAward = false;
        yourStatusLbl.text = string.Empty;
        opponentsStatusLbl.text = string.Empty;
        opponentNameLbl.text = string.Empty;
        runeLbl.text = string.Empty;
        experienceLbl.text = string.Empty;
        rankingLbl.text = string.Empty;
        infoLbl.gameObject.SetActive(true);
    }
    protected override void Init()
    {
        // Init runs once from Awake, so a single listener sends the player to the menu through
        // GameManager.
        menuBtn.onClick.Add(new EventDelegate(delegate()
        {
            GameManager.Instance.OpenMenu();
        }));
    }
    protected override void Relese()
    {
    }
}
