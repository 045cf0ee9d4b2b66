/*
 * Fades a drag-and-drop bar in and out with one tween; IsShow is true whenever the bounds widget
 * has any alpha, including mid-fade.
 */
using UnityEngine;

public class ShopDragAndDropBar : CachedMonoBehaviour
{
    [SerializeField]
    private TweenAlpha viewTween;
    [SerializeField]
    private UIWidget bounds;

    public bool IsShow
    {
        get
        {
            return this.bounds.alpha > 0f;
        }
    }

    public void Show()
    {
        this.viewTween.PlayForward();
    }

    public void Hide()
    {
        this.viewTween.PlayReverse();
    }
}
