/*
 * Defines protobuf-net message contracts for combat: attack and pursuit targets, a move
 * destination, attack results, damage, attack animations, hero abilities, and adding or removing
 * effects. Each class is a plain data holder. Its public fields are written and read by their
 * ProtoMember numbers, so a field's number, not its name or order, must match on both ends.
 * InProtoSetMoveTo nests a ProtoPersonPosition, so its wire shape follows that class.
 */
using ProtoBuf;

namespace ProtoSerializableClasses
{
    [ProtoContract]
    public class InProtoSetAttackTarget
    {
        [ProtoMember(1)]
        public int personId;
        [ProtoMember(2)]
        public int targetId;
    }

    [ProtoContract]
    public class InProtoSetAimOfPersecution
    {
        [ProtoMember(1)]
        public int personId;
        [ProtoMember(2)]
        public int targetId;
    }

    [ProtoContract]
    public class InProtoSetMoveTo
    {
        /// <summary>
        /// A nested message; protobuf-net leaves a null destination out of the stream.
        /// </summary>
        [ProtoMember(1)]
        public ProtoPersonPosition destination;
    }

    [ProtoContract]
    public class InProtoAttackResult
    {
        [ProtoMember(1)]
        public int personId;
        [ProtoMember(2)]
        public string message;
        [ProtoMember(3)]
        public ProtoColor color;
    }

    [ProtoContract]
    public class InProtoSetDamage
    {
        [ProtoMember(1)]
        public int aggressorId;
        [ProtoMember(2)]
        public int targetId;
        [ProtoMember(3)]
        public int damageType;
        [ProtoMember(4)]
        public float amount;
    }

    [ProtoContract]
    public class InProtoPlayAttackAnimation
    {
        [ProtoMember(1)] public int personId;
        [ProtoMember(2)] public int attackType;
    }

    [ProtoContract]
    public class InProtoApplyHeroAbility
    {
        [ProtoMember(1)] public int personId;
        [ProtoMember(2)] public int attackType;
    }

    [ProtoContract]
    public class InProtoAddEffect
    {
        [ProtoMember(1)]
        public int personId;
        [ProtoMember(2)]
        public int effectId;
    }

    [ProtoContract]
    public class InProtoRemoveEffect
    {
        [ProtoMember(1)]
        public int personId;
        [ProtoMember(2)]
        public int effectId;
    }
}
