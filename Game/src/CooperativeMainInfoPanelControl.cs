/*
 * Shows the player's cooperative-mode profile, with an editable name, win count, Facebook avatar,
 * rank and rank percentage, and starts the search for a game. Show requires a Facebook login;
 * without one, the login panel is shown and Show is handed to it. Init hooks the buttons, the name
 * input's submit, change and select events, and the avatar-loaded event, which Relese removes.
 * Editing swaps two icons and writes the final name to PlayersManager.UserName. The battle button
 * checks the socket server and the login before asking the menu manager for the search timer.
 */
using UnityEngine;

public class CooperativeMainInfoPanelControl : PanelControl
{
    [SerializeField]
    private NeedLoginFBControl needLoginPanel;

    [SerializeField]
    private ServerDoesntAvaliableControl serverDoesntAvaliablePanel;

    [SerializeField]
    private UIEventListener backBtn;

    [SerializeField]
    private UIInput playerNameInput;

    [SerializeField]
    private GameObject beginEditPlayerNameIcon;

    [SerializeField]
    private GameObject endEditPlayerNameIcon;

    [SerializeField]
    private UILabel winsAmountLbl;

    [SerializeField]
    private UILabel descriptionLbl;

    [SerializeField]
    private UITexture playerAvatar;

    [SerializeField]
    private UILabel rankLbl;

    [SerializeField]
    private UILabel additionalInfoLbl;

    [SerializeField]
    private string additionalInfoKey;

    [SerializeField]
    private UIButton battleBtn;

    private string newPlayerName = string.Empty;

    protected override void Init()
    {
        backBtn.onClick = target => Back();
        battleBtn.onClick.Add(new EventDelegate(FindGame));
        playerNameInput.onSubmit.Add(new EventDelegate(EditNameEnd));
        playerNameInput.onChange.Add(new EventDelegate(UpdateName));
        UIEventListener.Get(playerNameInput.gameObject).onSelect = EditName;
        FacebookManager.OnMyPictureLoadSuccessful += UpdateAvatar;
    }

    public override void Show()
    {
        if (!FacebookManager.IsLoggedIn)
        {
            // Show is passed to the login panel as a callback, and the base show is skipped, so
            // none of the fields below are filled yet.
            needLoginPanel.Show(Show);
            return;
        }
        beginEditPlayerNameIcon.SetActive(true);
        endEditPlayerNameIcon.SetActive(false);
        playerNameInput.value = PlayersManager.UserName;
        winsAmountLbl.text = SingletonMonoBehaviour<PlayersManager>.Instance.MultiplayerModeGamesWinned.ToString();
        // A cached picture is applied at once. Otherwise a load is started, and UpdateAvatar,
        // hooked in Init, sets the texture when the load succeeds.
        if (FacebookManager.IsMyPictureLoaded)
        {
            UpdateAvatar(FacebookManager.MyLoadedPicture);
        }
        else
        {
            FacebookManager.LoadMyPicture();
        }
        rankLbl.text = PlayersManager.MultiplayerRank.ToString();
        // The rate is a fraction scaled to a whole percent that fills the localized format, so
        // 0.257 becomes 25. A rate of zero or less leaves the label empty.
        additionalInfoLbl.text = (PlayersManager.MultiplayerRankRatePercent > 0f) ? string.Format(additionalInfoKey.Localized(), (int)(PlayersManager.MultiplayerRankRatePercent * 100f)) : string.Empty;
        base.Show();
    }

    protected override void Relese()
    {
        FacebookManager.OnMyPictureLoadSuccessful -= UpdateAvatar;
    }

    private void UpdateName()
    {
        if (!playerNameInput.value.IsNullOrEmpty())
        {
            // Empty input is ignored, so newPlayerName keeps the last non-empty text.
            newPlayerName = playerNameInput.value;
        }
    }

    private void EditName(GameObject target, bool state)
    {
        // Selecting the input starts editing and losing focus ends it, so the name is stored even
        // without a submit.
        if (state)
        {
            EditNameBegin();
            return;
        }
        EditNameEnd();
    }

    private void EditNameBegin()
    {
        beginEditPlayerNameIcon.SetActive(false);
        endEditPlayerNameIcon.SetActive(true);
        playerNameInput.value = PlayersManager.UserName;
        newPlayerName = PlayersManager.UserName;
    }

    private void EditNameEnd()
    {
        beginEditPlayerNameIcon.SetActive(true);
        endEditPlayerNameIcon.SetActive(false);
        // An empty field falls back to the stored name, so the name cannot be set to empty.
        newPlayerName = (playerNameInput.value.IsNullOrEmpty() ? PlayersManager.UserName : playerNameInput.value);
        // Stores the chosen name and writes the same value back into the field.
        playerNameInput.value = PlayersManager.UserName = newPlayerName;
    }

    private void UpdateAvatar(Texture texture)
    {
        playerAvatar.mainTexture = texture;
    }

    private void FindGame()
    {
        // When the server is down, the unavailable panel is shown and this panel is hidden. When
        // the request manager is not logged in, nothing happens.
        if (!SocketIONetworkConnection.IsServerAvaliable)
        {
            serverDoesntAvaliablePanel.Show();
            Hide();
            return;
        }
        if (RequestManager.IsLoggedIn)
        {
            SingletonMonoBehaviour<MenuManager>.Instance.OnShowFindCooperativeTimer();
            Hide();
        }
    }

    private void Back()
    {
        AudioManager.PlayGUIsound(GuiSounds.ClickWhoosh);
        SingletonMonoBehaviour<MenuManager>.Instance.OnShowPrevious();
    }
}
