/*
 * Panel shown when the game server cannot be used. Show picks which of two bars is visible, then
 * fades the panel in, and both the close listener and the app-store button hide it again.
 */
using UnityEngine;

public class ServerDoesntAvaliableControl : PanelControl
{
    [SerializeField]
    UIWidget networkIsntAvaliableBar;
    [SerializeField]
    UIWidget needUpdateClientBar;

    [SerializeField]
    private UIEventListener closeBtn;
    [SerializeField]
    private UIButton openAppStoreBtn;

    protected override void Start()
    {
        closeBtn.onClick = Close;
        openAppStoreBtn.onClick.Clear();
        openAppStoreBtn.onClick.Add(new EventDelegate(OpenAppStore));
    }

    void Close(GameObject target)
    {
        AudioManager.PlayGUIsound(GuiSounds.ClickBackward);
        Hide();
    }

    void OpenAppStore()
    {
        Hide();
    }

    public override void Show()
    {
        // Exactly one bar is visible: the update bar when a client update is needed, otherwise the
        // network bar.
        if (SocketIONetworkConnection.NeedUpdateClient)
        {
            networkIsntAvaliableBar.alpha = 0.0f;
            needUpdateClientBar.alpha = 1.0f;
        }
        else
        {
            networkIsntAvaliableBar.alpha = 1.0f;
            needUpdateClientBar.alpha = 0.0f;
        }
        base.Show();
    }
}
