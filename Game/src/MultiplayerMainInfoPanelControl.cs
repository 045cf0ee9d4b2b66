/*
 * Drives the multiplayer lobby panel, showing the player's name, wins, rank and Facebook avatar
 * and letting the name be edited in place. It starts a match search or goes back through
 * MenuManager. A Facebook login is required before anything is filled in, and a reachable server
 * before a search starts.
 */
using UnityEngine;

public class MultiplayerMainInfoPanelControl : PanelControl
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
		// Handlers are attached once here; the Facebook picture subscription is removed again in
		// Relese.
		backBtn.onClick = delegate(GameObject target) 
		{
			Back();
		};
		battleBtn.onClick.Add(new EventDelegate(FindGame));
		playerNameInput.onSubmit.Add(new EventDelegate(EditNameEnd));
		playerNameInput.onChange.Add(new EventDelegate(UpdateName));
		UIEventListener l = UIEventListener.Get(playerNameInput.gameObject);
		l.onSelect = EditName;
		FacebookManager.OnMyPictureLoadSuccessful += UpdateAvatar;
	}

	public override void Show()
	{
        if(!FacebookManager.IsLoggedIn)
        {
            // Without a Facebook login, the login panel is shown with Show itself as its callback,
            // and this panel stays hidden.
            needLoginPanel.Show(Show);
            return;
        }

		beginEditPlayerNameIcon.SetActive(true);
		endEditPlayerNameIcon.SetActive(false);
        playerNameInput.value = PlayersManager.UserName;
		winsAmountLbl.text = PlayersManager.Instance.MultiplayerModeGamesWinned.ToString();

        // A picture that is already loaded is applied now. Otherwise the load is requested, and
        // UpdateAvatar, subscribed in Init, applies the picture when OnMyPictureLoadSuccessful
        // fires.
        if (FacebookManager.IsMyPictureLoaded)
        {
            UpdateAvatar(FacebookManager.MyLoadedPicture);
        }
        else
        {
        FacebookManager.LoadMyPicture();
        }
        
		rankLbl.text = PlayersManager.MultiplayerRank.ToString();
		// The rate is a fraction shown as a truncated percent, so 0.237 gives 23 in the localized
		// text. A rate of zero or less leaves the label empty.
		additionalInfoLbl.text = (PlayersManager.MultiplayerRankRatePercent > 0) ? string.Format(additionalInfoKey.Localized(), (int)(PlayersManager.MultiplayerRankRatePercent * 100)) : string.Empty;

		base.Show();
	}

	protected override void Relese()
	{
		FacebookManager.OnMyPictureLoadSuccessful -= UpdateAvatar;
    }

	private void UpdateName()
	{
		if(!playerNameInput.value.IsNullOrEmpty())
		{
			newPlayerName = playerNameInput.value;
		}
	}

	/// <summary>
	/// Selecting the input starts editing; losing selection ends it the same way as submitting
	/// does.
	/// </summary>
	private void EditName(GameObject target, bool state)
	{
        if(state)
		{
			EditNameBegin();
		}
		else
		{
			EditNameEnd();
		}
	}

	private void EditNameBegin()
	{
	    beginEditPlayerNameIcon.SetActive(false);
		endEditPlayerNameIcon.SetActive(true);
	    newPlayerName = playerNameInput.value = PlayersManager.UserName;
	}

	private void EditNameEnd()
	{
	    beginEditPlayerNameIcon.SetActive(true);
		endEditPlayerNameIcon.SetActive(false);
		// An empty field falls back to the stored name, so the stored name is kept rather than
		// overwritten with an empty one.
		newPlayerName = playerNameInput.value.IsNullOrEmpty() ? PlayersManager.UserName : playerNameInput.value;
	    playerNameInput.value = PlayersManager.UserName = newPlayerName;
	}

	private void UpdateAvatar(Texture texture)
	{
		playerAvatar.mainTexture = texture;
	}

    private void FindGame()
    {
        if(!SocketIONetworkConnection.IsServerAvaliable)
        {
            serverDoesntAvaliablePanel.Show();
            return;
        }

        // With the server reachable but RequestManager not logged in, the click does nothing.
        if(RequestManager.IsLoggedIn)
        {
            MenuManager.Instance.OnShowFindMultiplayerTimer();
        }
    }

	private void Back()
	{
		AudioManager.PlayGUIsound(GuiSounds.ClickWhoosh);
		MenuManager.Instance.OnShowPrevious();
	}
}
