/*
 * Fills the dialog's title, message and icon; OK runs the caller's callback and then hides, and it
 * stays disabled until the base ShowDone enables it after the fade-in.
 */
using System;
using UnityEngine;

/// <summary>
/// Контролирует диалог покупки.
/// </summary>
public class ShopDialogWindow : DialogWindow
{
    public override void Init(DialogInfo info, Action hideCallback)
    {
        title.text = info.title;
        message.text = info.message;
        icon.spriteName = info.iconName;

        okButton.onClick.Clear();
        okButton.onClick.Add(new EventDelegate(info.okCallback));
        okButton.onClick.Add(new EventDelegate(Hide));

        okButton.collider.enabled = false;

        this.hideCallback = hideCallback;
    }
}
