/*
 * Lets the player choose between the client profile and the server profile when PlayersManager
 * raises OnDetectTwoProfile. The handler stores both callbacks, binds each button to its own
 * handler and asks MenuManager to show this panel. A press clears that button's handler, runs the
 * stored callback and returns to the previous menu.
 */
using UnityEngine;

public class SelectProfile : PanelControl
{
    [SerializeField]
    private string messageKey;
    [SerializeField]
    private UILabel message;

    [SerializeField]
    private UIButton useClientProfileBtn;
    [SerializeField]
    private UIButton useServerProfileBtn;

    System.Action useClientProfile;
    System.Action useServerProfile;

    protected override void Start()
    {
        base.Start();
        PlayersManager.OnDetectTwoProfile += DetectTwoProfile;
    }

    void OnDestroy()
    {
        PlayersManager.OnDetectTwoProfile -= DetectTwoProfile;
    }

    void DetectTwoProfile(string lastChandeData, System.Action useClientProfileCallback, System.Action useServerProfileCallback)
    {
        useClientProfile = useClientProfileCallback;
        useServerProfile = useServerProfileCallback;

        // The message text comes only from the localized key.
        message.text = messageKey.Localized();

        // Clearing before adding keeps repeated detections from stacking handlers, so one press
        // runs exactly one callback.
        useClientProfileBtn.onClick.Clear();
        useClientProfileBtn.onClick.Add(new EventDelegate(UseClientProfile));
        useServerProfileBtn.onClick.Clear();
        useServerProfileBtn.onClick.Add(new EventDelegate(UseServerProfile));
        SingletonMonoBehaviour<MenuManager>.Instance.OnShowSelectProfile();
    }

    void UseClientProfile()
    {
        // Clearing first means a second press before the menu closes invokes nothing.
        useClientProfileBtn.onClick.Clear();
        useClientProfile();
        SingletonMonoBehaviour<MenuManager>.Instance.OnShowPrevious();
    }

    void UseServerProfile()
    {
        useServerProfileBtn.onClick.Clear();
        useServerProfile();
        SingletonMonoBehaviour<MenuManager>.Instance.OnShowPrevious();
    }
}
