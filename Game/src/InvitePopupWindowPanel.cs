/*
 * Singleton popup that reports its visibility from its UIPanel alpha and fades out through a
 * TweenAlpha when hidden.
 */
using UnityEngine;

using Object = UnityEngine.Object;

public class InvitePopupWindowPanel : SingletonMonoBehaviour<InvitePopupWindowPanel>
{
    [SerializeField] private UILabel userName;
    [SerializeField] private UILabel difficulty;
    [SerializeField] private UILabel waves;
    [SerializeField] private UILabel runes;

    [SerializeField] private UIButton playButton;
    [SerializeField] private UIButton cancelButton;

    public bool IsShow
    {
        // This stays true while alpha is above zero, so it still reports shown during the 0.25 s
        // fade-out.
        get { return GetComponent<UIPanel>().alpha > 0f; }
    }

    private void LetsPlay()
    {
    }

    private void Cancel()
    {
    }

    private void Hide()
    {
        // Button handlers are cleared before the fade starts, so clicks during the fade do
        // nothing.
        playButton.onClick.Clear();
        cancelButton.onClick.Clear();

        TweenAlpha tween = TweenAlpha.Begin(gameObject, 0.25f, 0f);
        // TweenAlpha.Begin can return a tween already on the object, so onFinished is cleared to
        // keep HideDone as the only callback.
        tween.onFinished.Clear();
        tween.onFinished.Add(new EventDelegate(HideDone));
    }

    private void HideDone()
    {
    }
}
