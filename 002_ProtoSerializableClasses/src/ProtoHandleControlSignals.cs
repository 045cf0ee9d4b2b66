using ProtoBuf;

namespace ProtoSerializableClasses
{
    [ProtoContract]
    public class InProtoAuthenticationError
    {
        [ProtoMember(1)]
        public string message;
    }

    [ProtoContract]
    public class InProtoActivateUserResult
    {
        [ProtoContract]
        public enum ActivateUserResult
        {
            [ProtoEnum]
            NOT_INIT = -1,
            [ProtoEnum]
            UNKNOWN_ERROR = 0,
            [ProtoEnum]
            OK = 1,
            [ProtoEnum]
            INVALID_TOKEN = 2,
            [ProtoEnum]
            INVALID_DEVICE = 3
        }


        [ProtoMember(1)]
        public ActivateUserResult result;
        [ProtoMember(2)]
        public string token = string.Empty;
    }

    [ProtoContract]
    public class InProtoLoginResult
    {
        [ProtoContract]
        public enum LoginResult
        {
            [ProtoEnum]
            NOT_INIT = -1,
            [ProtoEnum]
            UNKNOWN_ERROR = 0,
            [ProtoEnum]
            OK = 1,
            [ProtoEnum]
            PASSWORD_INCORRECT = 2,
            [ProtoEnum]
            USER_NOT_FIND = 3,
            [ProtoEnum]
            LOCKED = 4
        }


        [ProtoMember(1)]
        public LoginResult result;
        [ProtoMember(2)]
        public string loginRequestKey;
        [ProtoMember(3)]
        public string token;
    }


    [ProtoContract]
    public class InProtoUpdatePlayerProfile
    {
        [ProtoMember(1)]
        public ProtoPlayerProfile profile;
        [ProtoMember(2)]
        public string lastChandeData;
        [ProtoMember(3)]
        public int currentMultiplayerRank;
        [ProtoMember(4)]
        public float rankRatePercent;
        [ProtoMember(5)]
        public bool forceRewrite;
    }

    [ProtoContract]
    public class InProtoFriendsProgress
    {
        [ProtoContract]
        public class FriendProgress
        {
            [ProtoMember(1)]
            public string userId;
            [ProtoMember(2)]
            public string currentLevel;
        }


        [ProtoMember(1)]
        public FriendProgress[] friendsList;
    }

    [ProtoContract]
    public class InProtoNewOrder
    {
        [ProtoMember(1)]
        public string productId;
        [ProtoMember(2)]
        public int quantity;
    }

    [ProtoContract]
    public class InProtoRunMultiplayerGame
    {
        [ProtoMember(1)]
        public ProtoUserInfo opponentInfo;
        [ProtoMember(2)]
        public int gameId;
    }
    
    [ProtoContract]
    public class InProtoRunCooperativeGame
    {
        [ProtoMember(1)]
        public ProtoUserInfo[] opponentsInfo;
        [ProtoMember(2)]
        public ProtoUserInfo[] alliesInfo;
        [ProtoMember(3)]
        public int gameId;
        [ProtoMember(4)]
        public bool isGameServer;
    }

    [ProtoContract]
    public class InProtoChatActivity
    {
        [ProtoMember(1)]
        public string userName;
        [ProtoMember(2)]
        public string message;
    }

    [ProtoContract]
    public class InProtoGameServerStatus
    {
        [ProtoMember(1)]
        public bool status;
    }
}
