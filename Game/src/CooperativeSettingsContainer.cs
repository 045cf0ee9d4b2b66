/*
 * Holds the state of one cooperative game session. Init fills in the opponents, the allies and a
 * nullable game-server flag from the start message, and UpdateGameServer can later overwrite that
 * flag. Chat messages build up in order as they are added. The getters return empty arrays or
 * false in place of null.
 */
using System.Collections.Generic;
using ProtoSerializableClasses;

public class CooperativeSettingsContainer
{
    private ProtoUserInfo[] opponents;
    private ProtoUserInfo[] allies;
    private bool? isGameServer;
    private List<InProtoChatActivity> chat = new List<InProtoChatActivity>();

    public void Init(InProtoRunCooperativeGame data)
    {
        opponents = data.opponentsInfo;
        allies = data.alliesInfo;
        isGameServer = data.isGameServer;
    }

    public void UpdateGameServer(InProtoGameServerStatus data)
    {
        isGameServer = data.status;
    }

    public ProtoUserInfo[] Opponents
    {
        get
        {
            return opponents ?? new ProtoUserInfo[0];
        }
    }

    public ProtoUserInfo[] Allies
    {
        get
        {
            return allies ?? new ProtoUserInfo[0];
        }
    }

    public bool IsGameServer
    {
        get
        {
            // A null flag reads as false, both before Init and after a null status arrives.
            return isGameServer != null && (bool)isGameServer;
        }
    }

    public void AddChatActivity(InProtoChatActivity newMessage)
    {
        chat.Add(newMessage);
    }

    public InProtoChatActivity[] Chat
    {
        get
        {
            // Each read returns a new array, so callers see a snapshot and cannot change the
            // stored log.
            return chat.ToArray();
        }
    }
}
