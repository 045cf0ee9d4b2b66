/*
 * Protobuf record pairing an event name with a float time marker, both set by its only
 * constructor.
 */
using ProtoBuf;

namespace ProtoSerializableClasses
{
    [ProtoContract]
    public class ProtoLogInfo
    {
        [ProtoMember(1)]
        public string eventName;
        [ProtoMember(2)]
        public float timeMarker;

        public ProtoLogInfo(string eventName, float timeMarker)
        {
            this.eventName = eventName;
            this.timeMarker = timeMarker;
        }
    }
}
