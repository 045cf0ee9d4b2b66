/*
 * Login panel that mirrors its two input fields into loginName and password through onChange and
 * gates both buttons on those fields being non-empty. The connect path subscribes to
 * RequestManager.OnLoginResult only when the device has network reachability. The result handler
 * hides the panel once RequestManager reports a login, or otherwise shows the result name in the
 * alert label. isLoggining blocks repeated attempts until a result arrives or the panel is hidden.
 */
using UnityEngine;

public class LoginPanelControl : PanelControl
{
    [SerializeField] private UIButton connectBtn;
    [SerializeField] private UIButton startAsGuestBtn;
    [SerializeField] private UIInput loginInp;
    [SerializeField] private UIInput passwordInp;
    [SerializeField] private UILabel alertInfoLbl;

    private string loginName;
    private string password;

    /// <summary>
    /// Set while a login is pending. Both buttons do nothing while it is true.
    /// </summary>
    private bool isLoggining;

    public override void Show()
    {
        // The fields are re-read because the inputs may have changed while the panel was hidden,
        // and the alert is cleared so an old error is not shown.
        loginName = loginInp.value;
        password = passwordInp.value;

        alertInfoLbl.text = string.Empty;
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
        RequestManager.OnLoginResult -= LoginRequestResult;
        // Hiding drops the result subscription and clears the pending flag, so the next showing
        // can start a new attempt.
        isLoggining = false;
    }

    public void Reset()
    {
        loginInp.value = string.Empty;
        passwordInp.value = string.Empty;
    }

    protected override void Init()
    {
        loginInp.onChange.Add(new EventDelegate( () => { loginName = loginInp.value; } ));
        passwordInp.onChange.Add(new EventDelegate( () => { password = passwordInp.value; } ));

        connectBtn.onClick.Add(new EventDelegate(Login));
        startAsGuestBtn.onClick.Add(new EventDelegate(LoginWithLastUserName));

        loginName = loginInp.value;
        password = passwordInp.value;
    }

    /// <summary>
    /// Both the name and the password must be non-null and non-empty.
    /// </summary>
    private bool CanLogin
    {
        get
        {
            return !(string.IsNullOrEmpty(loginName)) && !(string.IsNullOrEmpty(password));
        }
    }

    private void Login()
    {
        // The click sound plays even when the attempt is then rejected.
        AudioManager.PlayGUIsound(GuiSounds.Click);
        if(!CanLogin || isLoggining) return;

        // Without reachability nothing happens and the flag stays false, so the user can try
        // again.
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            isLoggining = true;

            RequestManager.OnLoginResult -= LoginRequestResult;
            RequestManager.OnLoginResult += LoginRequestResult;
        }
    }

    private void LoginWithLastUserName()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);
        if(!CanLogin || isLoggining) return;

        // When RequestManager reports that requests cannot be made, the panel just hides.
        if(!RequestManager.CanDoRequest)
        {
            Hide();
            return;
        }
    }

    private void LoginRequestResult(ProtoSerializableClasses.InProtoLoginResult.LoginResult result)
    {
        // Success is judged by RequestManager.IsLoggedIn, not by the result value passed in.
        if(RequestManager.IsLoggedIn)
        {
            Hide();
        }
        else
        {
            // On failure the alert shows the enum member's name.
            alertInfoLbl.text = result.ToString();
        }

        isLoggining = false;

        // The flag is reset and the handler removed in both cases, so each attempt is handled
        // once.
        RequestManager.OnLoginResult -= LoginRequestResult;
    }
}
