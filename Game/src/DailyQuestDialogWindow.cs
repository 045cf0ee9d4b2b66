/*
 * Fills a dialog from a DialogInfo and wires the OK button to run info.okCallback and then Hide,
 * with the button's collider left disabled.
 */
using System;

public class DailyQuestDialogWindow : DialogWindow
{
    public override void Init(DialogInfo info, Action hideCallback)
    {
        title.text = info.title;
        message.text = info.message;
        icon.spriteName = info.iconName;

        okButton.onClick.Clear();
        okButton.onClick.Add(new EventDelegate( info.okCallback ) );

        okButton.onClick.Add(new EventDelegate(Hide));
        okButton.collider.enabled = false;

        this.hideCallback = hideCallback;
    }
}
