/*
 * Asks the player to log in to Facebook before a multiplayer game and runs a callback once login
 * succeeds. Open it through Show(Action), because the parameterless Show does nothing. A login
 * press first checks the server and switches to the server-unavailable panel if the server is
 * down. Otherwise it subscribes to FacebookManager's success and failure events for one attempt,
 * and either outcome removes both handlers and hides the panel.
 */
using UnityEngine;

public class NeedLoginFBControl : PanelControl
{
    [SerializeField]
    private ServerDoesntAvaliableControl serverDoesntAvaliablePanel;

    [SerializeField]
    private UIButton loginToFbBtn;
    [SerializeField]
    private UIButton cancelBtn;
    [SerializeField]
    private UIEventListener backgroundListener;

    System.Action loginSuccessfulCallback;

    protected override void Start()
    {
        loginToFbBtn.onClick.Add(new EventDelegate(this.LoginToFacebook));
        cancelBtn.onClick.Add(new EventDelegate(this.Cancel));
        backgroundListener.onPress = ClosePanel;
    }

    void LoginToFacebook()
    {
        if (!SocketIONetworkConnection.IsServerAvaliable)
        {
            serverDoesntAvaliablePanel.Show();
            Hide();
            return;
        }
        if (FacebookManager.IsLoggedIn == false)
        {
            FacebookManager.OnLoginSuccessful += LoginSuccessful;
            FacebookManager.OnLoginFailed += LoginFailed;
            // A false result means the attempt did not start, so both handlers are removed again,
            // FacebookManager.Init is called and cancel stays enabled. Otherwise cancel is
            // disabled until a result arrives.
            if (!FacebookManager.TryLogin("Before start Multiplayer game"))
            {
                FacebookManager.OnLoginSuccessful -= LoginSuccessful;
                FacebookManager.OnLoginFailed -= LoginFailed;
                FacebookManager.Init();
            }
            else
                cancelBtn.isEnabled = false;
        }
        else
            LoginSuccessful(FacebookManager.MyUserId);
    }

    void LoginSuccessful(string fbId)
    {
        FacebookManager.OnLoginSuccessful -= LoginSuccessful;
        FacebookManager.OnLoginFailed -= LoginFailed;
        Hide();
        if (loginSuccessfulCallback != null)
            loginSuccessfulCallback();
    }

    void LoginFailed()
    {
        FacebookManager.OnLoginSuccessful -= LoginSuccessful;
        FacebookManager.OnLoginFailed -= LoginFailed;
        Hide();
    }

    void ClosePanel(GameObject go, bool state)
    {
        Cancel();
    }

    void Cancel()
    {
        AudioManager.PlayGUIsound(GuiSounds.ClickBackward);
        SingletonMonoBehaviour<MenuManager>.Instance.OnShowPrevious();
        Hide();
    }

    /// <summary>
    /// Does nothing, so the panel opens only through the overload that stores the login callback.
    /// </summary>
    public override void Show()
    {

    }

    public void Show(System.Action loginCallback)
    {
        loginSuccessfulCallback = loginCallback;
        base.Show();
    }
}
