/*
 * Protobuf message with an integer rank and two float percentages, in fields 1 to 3.
 */
using ProtoBuf;

namespace ProtoSerializableClasses
{
    [ProtoContract]
    public class InProtoYouAreWin
    {
        [ProtoMember(1)]
        public int currentMultiplayerRank;
        [ProtoMember(2)]
        public float rankRatePercent;
        [ProtoMember(3)]
        public float percentToNextRank;
    }
}
