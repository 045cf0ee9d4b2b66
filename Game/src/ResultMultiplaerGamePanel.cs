/*
 * End-of-game overlay that shows a win or lose message and a button back to the menu.
 */
using UnityEngine;

public class ResultMultiplaerGamePanel : CachedMonoBehaviour
{
    [SerializeField]
    private UILabel infoLbl;
    [SerializeField]
    private UIButton        menuBtn;

    private void Show()
    {
        // Any result other than Win shows the lose message.
        infoLbl.text = GameManager.ResultGame == GameResultEnum.Win ? "You Win Game!" : "You Lose Game!";

        gameObject.SetActive(true);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }


    private void Start()
    {
        // Clearing first leaves OpenMenu as the only click handler.
        menuBtn.onClick.Clear();
        menuBtn.onClick.Add(new EventDelegate(OpenMenu));
    }

    private void OpenMenu()
    {
        SingletonMonoBehaviour<GameManager>.Instance.OpenMenu();
    }
}
