/*
 * Counts down a configured delay on a timer, showing the remaining whole seconds, and then asks
 * the server to start the pending game. When the countdown ends it either calls ReadyToStart with
 * the current game id, or, with no server or no id, hands off to CancelGameControl to show the
 * reason. Handlers on the timer and on RequestManager are removed before being added, so repeated
 * Show calls never stack them, and the start, cancel and connection-failure paths each remove both
 * RequestManager handlers again.
 */
#pragma warning disable 649
using UnityEngine;

public class AutoStartPanelControl : PanelControl
{
    [SerializeField]
    private CancelGameControl cancelGameControl;
    [SerializeField]
    private UILabel counter;
    [SerializeField]
    private float delay;
    [SerializeField]
    private string waitTiltKey;
    private Timer currentTimer;

    /// <summary>
    /// Fetched from TimerManager for this object on first use and then reused, so Show, Reset and
    /// the exit paths all act on the same timer.
    /// </summary>
    public Timer CurrentTimer
    {
        get
        {
            if (currentTimer == null)
            {
                currentTimer = TimerManager.Instance.GetTimer(this.gameObject, false);
            }
            return currentTimer;
        }
    }
    protected override void Start()
    {
        Show();
    }
    public override void Show()
    {
        CurrentTimer.StartTimer(delay);
        CurrentTimer.StartTimer();
        // Removing before adding keeps exactly one subscription when Show runs again after Reset.
        CurrentTimer.OnTimeOutTick -= InitRunGame;
        CurrentTimer.OnTimeOutTick += InitRunGame;
        CurrentTimer.OnTimeOutTickRemainingTime -= RemainingTime;
        CurrentTimer.OnTimeOutTickRemainingTime += RemainingTime;
        RequestManager.OnCancelGame -= CancelGame;
        RequestManager.OnCancelGame += CancelGame;
        base.Show();
    }
    public void Reset()
    {
        Hide();
        CurrentTimer.StopTimer();
        CurrentTimer.ResetTimer();
    }
    private void RemainingTime(float time)
    {
        // Rounds up to whole seconds: 2.4 s left gives (int)2.4 + 1 = 3, and 0.3 s gives 1, so the
        // counter never reads 0 while ticking.
        counter.text = ((int)time + 1).ToString();
    }
    private void InitRunGame(Timer timer)
    {
        // Detaches from the timer first, so a further timeout tick cannot run this method a second
        // time.
        timer.OnTimeOutTick -= InitRunGame;
        timer.OnTimeOutTickRemainingTime -= RemainingTime;
        timer.StopTimer();
        counter.text = waitTiltKey.Localized();
        if (SocketIONetworkConnection.IsServerAvaliable)
        {
            if (RequestManager.GameId != null)
            {
                RequestManager.OnStartGame -= StartGame;
                RequestManager.OnStartGame += StartGame;
                // StartGame runs only when RequestManager later raises OnStartGame in answer to
                // this request.
                RequestManager.Instance.ReadyToStart(RequestManager.GameId.Value);
            }
            else
            {
                CancelGame();
            }
        }
        else
        {
            ConnectionFailed();
        }
        // Hide removes this subscription, so the panel closes once on the game's start and is not
        // hooked again until the next timeout.
        GameManager.OnStartGame += Hide;
    }
    private void StartGame()
    {
        RequestManager.OnCancelGame -= CancelGame;
        RequestManager.OnStartGame -= StartGame;
        GameManager.Instance.StartGame();
    }
    private void CancelGame()
    {
        CurrentTimer.StopTimer();
        RequestManager.OnCancelGame -= CancelGame;
        RequestManager.OnStartGame -= StartGame;
        cancelGameControl.ShowCancelGame();
        Hide();
    }
    private void ConnectionFailed()
    {
        CurrentTimer.StopTimer();
        RequestManager.OnCancelGame -= CancelGame;
        RequestManager.OnStartGame -= StartGame;
        // Unlike CancelGame, this path also clears the stored game id.
        RequestManager.ResetGameId();
        cancelGameControl.ShowNetworkIsntAvaliable();
        Hide();
    }
    public override void Hide()
    {
        base.Hide();
        // Unsubscribing here makes the OnStartGame hook from InitRunGame fire at most once.
        GameManager.OnStartGame -= Hide;
    }
}
