/*
 * Two protobuf messages: a chat line with the sender's name and text, and a boolean server status.
 */
using ProtoBuf;

namespace ProtoSerializableClasses
{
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
