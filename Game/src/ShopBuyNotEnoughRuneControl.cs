/*
 * Shows a message with OK and cancel buttons; OK runs the caller's callback and then hides, while
 * cancel only hides.
 */
using System;
using UnityEngine;

/// <summary>
/// Контролирует диалог нехватки средств.
/// </summary>
public class ShopBuyNotEnoughRuneControl : DialogWindow
{
    [SerializeField]
    private UIButton cancelBtn;

    public override void Init(DialogInfo info, Action hideCallback)
    {
        message.text = info.message;

        okButton.onClick.Clear();
        okButton.onClick.Add(new EventDelegate(info.okCallback));
        okButton.onClick.Add(new EventDelegate(Hide));

        cancelBtn.onClick.Clear();
        cancelBtn.onClick.Add(new EventDelegate(Hide));

        // Both buttons stay unclickable until the fade-in finishes; ShowDone re-enables them.
        okButton.collider.enabled = false;
        cancelBtn.collider.enabled = false;

        this.hideCallback = hideCallback;
    }

    protected override void ShowDone()
    {
        base.ShowDone();
        cancelBtn.collider.enabled = true;
    }
}
