/*
 * One entry in the room list, with a join button that locks itself while a join is in progress.
 */
using UnityEngine;

public class RoomListItem : MonoBehaviour
{
    [SerializeField]
    private UILabel roomName;
    [SerializeField]
    private UILabel usersCount;
    [SerializeField]
    private UIButton joinButton;
    [SerializeField]
    private UILabel buttonTitle;

    private string      roomId;

    /// <summary>
    /// Shared by all items and read by UserListItem, so one pending join blocks other joins and
    /// invites.
    /// </summary>
    public static bool TryJoining { get; private set; }

    private void Join()
    {
        if (roomId.IsNullOrEmpty() == false && TryJoining == false)
        {
            TryJoining = true;
            buttonTitle.text = "...";
            joinButton.SetState(UIButtonColor.State.Disabled, false);
            joinButton.isEnabled = false;
        }
    }
}
