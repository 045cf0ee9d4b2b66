/*
 * On the first run, shows a prompt that either logs in with Facebook or skips straight to the
 * tutorial game. Login is handled through two stages of event handlers: first the Facebook login
 * result, then the player-profile sync result. Each handler detaches every handler of its stage,
 * so only the first event of a stage is acted on. Only a failed login, a player newly created on
 * the server, or Skip starts the tutorial; the two rewrite outcomes just close the prompt.
 */
using UnityEngine;

/// <summary>
/// Контролирует первый вход с FB.
/// </summary>
public class FirstLoginFBControl : MonoBehaviour
{
    [SerializeField]
    private ServerDoesntAvaliableControl serverDoesntAvaliablePanel;
    [SerializeField]
    private UIButton skipBtn;

    [SerializeField]
    private UIButton loginToFbBtn;

    private void Start()
    {
        if (FirstStartManager.isFirstRun)
        {
            skipBtn.onClick.Add(new EventDelegate(Skip));
            loginToFbBtn.onClick.Add(new EventDelegate(LoginToFacebook));

            Show();
        }
    }

    private void LoginToFacebook()
    {
        // Without a server, the unavailable-server panel replaces this prompt.
        if (!SocketIONetworkConnection.IsServerAvaliable)
        {
            serverDoesntAvaliablePanel.Show();
            Hide();
            return;
        }

        // Handlers are attached before TryLogin so they are in place whenever it reports a result.
        FacebookManager.OnLoginSuccessful += LoginSuccessful;
        FacebookManager.OnLoginFailed += LoginFailed;

        if (
            !FacebookManager.TryLogin("First start")
            )
        {
            FacebookManager.OnLoginSuccessful -= LoginSuccessful;
            FacebookManager.OnLoginFailed -= LoginFailed;
            FacebookManager.Init();
        }
        else
        {
            // While a login is pending, Skip is disabled so the tutorial cannot also be started
            // from here.
            skipBtn.isEnabled = false;
        }
    }

    private void LoginSuccessful(string fbId)
    {
        FacebookManager.OnLoginSuccessful -= LoginSuccessful;
        FacebookManager.OnLoginFailed -= LoginFailed;

        // Moves on to the profile-sync stage; whichever of these three events arrives first
        // removes all three.
        PlayersManager.OnCurrentPlayerRewriteOnClient += PlayerRewriteOnClient;
        PlayersManager.OnCurrentPlayerRewriteOnServer += PlayerRewriteOnServer;
        PlayersManager.OnCurrentPlayerCreateOnServer += PlayerCreateOnServer;

        Hide();
    }

    private void LoginFailed()
    {
        FacebookManager.OnLoginSuccessful -= LoginSuccessful;
        FacebookManager.OnLoginFailed -= LoginFailed;

        MenuManager.Instance.StartTutorialGame();
        Hide();
    }

    private void PlayerRewriteOnClient()
    {
        PlayersManager.OnCurrentPlayerRewriteOnClient -= PlayerRewriteOnClient;
        PlayersManager.OnCurrentPlayerRewriteOnServer -= PlayerRewriteOnServer;
        PlayersManager.OnCurrentPlayerCreateOnServer -= PlayerCreateOnServer;

        Hide();
    }

    private void PlayerRewriteOnServer()
    {
        PlayersManager.OnCurrentPlayerRewriteOnClient -= PlayerRewriteOnClient;
        PlayersManager.OnCurrentPlayerRewriteOnServer -= PlayerRewriteOnServer;
        PlayersManager.OnCurrentPlayerCreateOnServer -= PlayerCreateOnServer;

        Hide();
    }

    private void PlayerCreateOnServer()
    {
        PlayersManager.OnCurrentPlayerRewriteOnClient -= PlayerRewriteOnClient;
        PlayersManager.OnCurrentPlayerRewriteOnServer -= PlayerRewriteOnServer;
        PlayersManager.OnCurrentPlayerCreateOnServer -= PlayerCreateOnServer;

        MenuManager.Instance.StartTutorialGame();
        Hide();
    }

    private void Skip()
    {
        AudioManager.PlayGUIsound(GuiSounds.Start);

        MenuManager.Instance.StartTutorialGame();
        Hide();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        // A zero-length tween sets the alpha at once.
        TweenAlpha.Begin(gameObject, 0f, 1f);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        TweenAlpha.Begin(gameObject, 0f, 0f);
    }
}
