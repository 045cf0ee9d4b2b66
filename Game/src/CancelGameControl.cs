/*
 * Shows a message when a multiplayer game cannot begin, either because the opponent cancelled or
 * because the network is unavailable, with a button that loads the menu scene.
 */
#pragma warning disable 649
using UnityEngine;

public class CancelGameControl : MonoBehaviour
{
    [SerializeField]
    private string networkIsntAvaliableKey;
    [SerializeField]
    private string opponentCancelGameKey;
    [SerializeField]
    private UILabel message;
    [SerializeField]
    private UIButton openMenuBtn;
    private void Start()
    {
        // Clearing first leaves OpenMenu as the button's only handler.
        openMenuBtn.onClick.Clear();
        openMenuBtn.onClick.Add(new EventDelegate(OpenMenu));
    }
    private void OpenMenu()
    {
        LoadingLevelManager.Instance.LoadLevel(Scenes.Menu, LoadingScreenType.Default);
    }
    public void ShowCancelGame()
    {
        message.text = opponentCancelGameKey;
        Show();
    }
    public void ShowNetworkIsntAvaliable()
    {
        message.text = networkIsntAvaliableKey;
        Show();
    }
    private void Show()
    {
        gameObject.SetActive(true);
        // A tween duration of 0 sets the alpha to 1 at once instead of fading.
        TweenAlpha.Begin(gameObject, 0f, 1f);
    }
    private void Hide()
    {
        gameObject.SetActive(false);
        TweenAlpha.Begin(gameObject, 0f, 0f);
    }
}
