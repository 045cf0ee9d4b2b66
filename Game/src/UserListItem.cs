/*
 * One entry in the user list, with an invite button that locks itself while waiting.
 */
using UnityEngine;

public class UserListItem : MonoBehaviour
{
    [SerializeField]
    private UILabel userName;
    [SerializeField]
    private UIButton inviteButton;
    [SerializeField]
    private UILabel buttonTitle;

    private int? authId;

    private void Invite()
    {
        // An invite needs a user id and is refused while any room join is pending.
        if (authId != null && RoomListItem.TryJoining == false)
        {
            buttonTitle.text = "...";
            inviteButton.SetState(UIButtonColor.State.Disabled, false);
            inviteButton.isEnabled = false;
        }
    }

    private void Cancel()
    {
        if (authId != null && RoomListItem.TryJoining == false)
        {
            // Cancel also drops the button's click handlers and turns it green before locking it.
            inviteButton.onClick.Clear();
            inviteButton.defaultColor = Color.green;
            buttonTitle.text = "...";
            inviteButton.SetState(UIButtonColor.State.Disabled, false);
            inviteButton.isEnabled = false;
        }
    }
}
