/*
 * Fades in a notice with two alternative titles, one for a single thing and one for all, then
 * fades it out on click before raising OnClick. IsShow reads the panel's alpha, so it stays true
 * while a fade-out is still running.
 */
using System;
using UnityEngine;

public class ShopDoesntFreeSpaceControl : MonoBehaviour
{
    [SerializeField]
    private TweenAlpha viewTween;
    [SerializeField]
    private UILabel forOneTitle;
    [SerializeField]
    private UILabel forAllTitle;
    [SerializeField]
    private UIEventListener listener;
    private UIPanel root;
    public event Action OnClick;

    private UIPanel Root
    {
        get
        {
            return this.root ?? (this.root = base.GetComponent<UIPanel>());
        }
    }

    public bool IsShow
    {
        get
        {
            return this.Root.alpha > 0f;
        }
    }

    public void Show(bool forOne)
    {
        // Each Show replaces the listener's click handler instead of adding one, so repeated calls
        // do not stack it.
        this.listener.onClick = new UIEventListener.VoidDelegate(this.OnClickButton);
        this.forOneTitle.alpha = ((!forOne) ? 0f : 1f);
        this.forAllTitle.alpha = ((!forOne) ? 1f : 0f);
        this.viewTween.PlayForward();
    }

    public void Hide()
    {
        this.viewTween.PlayReverse();
    }

    private void OnClickButton(GameObject target)
    {
        this.Hide();
        if (this.OnClick != null)
        {
            this.OnClick();
        }
    }
}
