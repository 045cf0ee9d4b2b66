/*
 * Fills the dialog's title, message and icon; OK runs the caller's callback, then hides, and it
 * becomes clickable only once the base ShowDone runs after the fade-in.
 */
using System;
using UnityEngine;

/// <summary>
/// Контролирует начальный диалог.
/// </summary>
public class StartDialogWindow : DialogWindow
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
