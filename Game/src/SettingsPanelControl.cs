/*
 * Runs the settings panel: version label, language popup, sound toggle, Facebook login/logout
 * button and back button. Init wires the handlers, and the Facebook button title stays subscribed
 * to login-status changes until Relese. Show refreshes the sound icons and Facebook title, and
 * subscribes Back so that a login-status change returns to the previous menu. A Facebook click
 * first checks server availability, then initialises the Facebook manager or logs in or out
 * depending on its state.
 */
using UnityEngine;

public class SettingsPanelControl : PanelControl
{
    [SerializeField]
    private ServerDoesntAvaliableControl serverDoesntAvaliablePanel;

    [SerializeField]
    private UIButton fbBtn;

    [SerializeField]
    private string fbLoginKey;

    [SerializeField]
    private string fbLogoutKey;

    [SerializeField]
    private UILabel fbTitle;

    [SerializeField]
    private UIButton volumeBtn;

    [SerializeField]
    private GameObject volumeOnSprt;

    [SerializeField]
    private GameObject volumeOffSprt;

    [SerializeField]
    private UIEventListener backBtn;

    [SerializeField]
    private Popup popup;

    [SerializeField]
    private UILabel versionLbl;

    public override void Show()
    {
        gameObject.SetActive(true);

        UpdateVolumeIcons();

        UpdateFBButton();

        // Back unsubscribes itself when it runs, so this lasts until the first login-status change
        // or back press; Relese also removes it.
        FacebookManager.OnLoginStatusChanged += Back;
        
        base.Show();
    }

    protected override void Init()
    {
        versionLbl.text = "v. " + Bundle.VersionCode;

        popup.Init(LocalizationManager.Instance.Languages, LocalizationManager.Instance.LocaleValue);
        popup.SelectValue += UpdateLanguage;
        popup.ShowedPopup += () => AudioManager.PlayGUIsound(GuiSounds.Click);
        popup.HidedPopup += () => AudioManager.PlayGUIsound(GuiSounds.ClickBackward);

        volumeBtn.onClick.Add(new EventDelegate(ChangeSoundState));

        // Assigning rather than adding replaces any earlier back handler on the listener.
        backBtn.onClick = delegate
        {
            Back();
        };

        #region Facebook

        UpdateFBButton();
        FacebookManager.OnLoginStatusChanged += UpdateFBButton;
        fbBtn.onClick.Add(new EventDelegate(ClickFacebook));

        #endregion Facebook
    }

    protected override void Relese()
    {
        FacebookManager.OnLoginStatusChanged -= UpdateFBButton;
        FacebookManager.OnLoginStatusChanged -= Back;
    }

    private void UpdateLanguage(string language)
    {
        LocalizationManager.Instance.SelectLanguage(language);

        // The title is localized again so it matches the newly selected language.
        UpdateFBButton();
    }

    private void ClickFacebook()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);

        // With no server, only the unavailable-server panel is shown and Facebook is not touched.
        if (!SocketIONetworkConnection.IsServerAvaliable)
        {
            serverDoesntAvaliablePanel.Show();
            return;
        }

        if (FacebookManager.IsInitialized)
        {
            if (FacebookManager.IsLoggedIn)
            {
                FacebookManager.TryLogout("Settings panel");
            }
            else
            {
                FacebookManager.TryLogin("Settings panel");
            }
        }
        else
        {
            // When uninitialised, this click only calls Init; no login is requested here.
            FacebookManager.Init();
        }
    }

    private void UpdateFBButton()
    {
        fbTitle.text = FacebookManager.IsLoggedIn ? fbLogoutKey.Localized() : fbLoginKey.Localized();
    }

    private void UpdateVolumeIcons()
    {
        // Volumes up to and including 0.05 count as muted and show the off icon.
        if (AudioManager.GetVolume(SoundCategories.Global) > 0.05f)
        {
            volumeOnSprt.SetActive(true);
            volumeOffSprt.SetActive(false);
        }
        else
        {
            volumeOnSprt.SetActive(false);
            volumeOffSprt.SetActive(true);
        }
    }

    private void ChangeSoundState()
    {
        // Toggles between silence and full volume: for example, 0.8 becomes 0 and 0.03 becomes 1.
        AudioManager.SetGlobalVolume(SoundCategories.Global,
                                     AudioManager.GetVolume(SoundCategories.Global) > 0.05f ? 0.0f : 1.0f);

        UpdateVolumeIcons();

        AudioManager.PlayGUIsound(GuiSounds.Click);
    }

    private void Back()
    {
        FacebookManager.OnLoginStatusChanged -= Back;

        AudioManager.PlayGUIsound(GuiSounds.ClickWhoosh);
        MenuManager.Instance.OnShowPrevious();
    }
}
