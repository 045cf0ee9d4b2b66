/*
 * Sets the title, message and icon; the OK button first calls the caller's callback and then Hide,
 * and it stays disabled until the fade-in completes and ShowDone enables it.
 */
using System;
using UnityEngine;

/// <summary>
/// Контролирует диалог туториала.
/// </summary>
public class TutorialDialogWindow : DialogWindow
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
