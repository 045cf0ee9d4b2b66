/*
 * Protobuf messages that set a person's health, mana, experience and level, each keyed by
 * personId. Health and mana carry current and maximum values. Experience carries the current value
 * and the amount needed, and level carries only the current value.
 */
using ProtoBuf;

namespace ProtoSerializableClasses
{
    [ProtoContract]
    public class InProtoUpdateHealthValue
    {
        [ProtoMember(1)]
        public int personId;
        [ProtoMember(2)]
        public int currentValue;
        [ProtoMember(3)]
        public int maxValue;
    }

    [ProtoContract]
    public class InProtoUpdateManaValue
    {
        [ProtoMember(1)]
        public int personId;
        [ProtoMember(2)]
        public int currentValue;
        [ProtoMember(3)]
        public int maxValue;
    }

    [ProtoContract]
    public class InProtoUpdateExperienceValue
    {
        [ProtoMember(1)]
        public int personId;
        [ProtoMember(2)]
        public int currentValue;
        [ProtoMember(3)]
        public int needValue;
    }

    [ProtoContract]
    public class InProtoUpdateLevelValue
    {
        [ProtoMember(1)]
        public int personId;
        [ProtoMember(2)]
        public int currentValue;
    }
}
