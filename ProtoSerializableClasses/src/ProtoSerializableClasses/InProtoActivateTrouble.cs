/*
 * Protobuf message carrying a single string, troubleId, as field 1.
 */
using ProtoBuf;

namespace ProtoSerializableClasses
{
    [ProtoContract]
    public class InProtoActivateTrouble
    {
        [ProtoMember(1)]
        public string troubleId;
    }
}
