/*
 * Sets only the title and message, without an icon; OK runs the caller's callback and then hides,
 * and it stays disabled until the base ShowDone enables it after the fade-in.
 */
using System;
using UnityEngine;

/// <summary>
/// Контролирует информационный диалог волны.
/// </summary>
public class WaveInfoDialogWindow : DialogWindow
{
    public override void Init(DialogInfo info, Action hideCallback)
    {
        title.text = info.title;
        message.text = info.message;

        okButton.onClick.Clear();
        okButton.onClick.Add(new EventDelegate(info.okCallback));
        okButton.onClick.Add(new EventDelegate(Hide));

        okButton.collider.enabled = false;

        this.hideCallback = hideCallback;
    }
}
