/*
 * Protobuf messages for match start and for creating, destroying and moving people on the map. The
 * position message carries an array of ProtoPersonPosition records, so many people can move in one
 * message.
 */
using ProtoBuf;
using UnityEngine;

namespace ProtoSerializableClasses
{
    [ProtoContract]
    public class InProtoStartGame
    {
        [ProtoMember(1)]
        public string serverTime;
    }

    [ProtoContract]
    public class InProtoNeedCreatePersonOnMap
    {
        [ProtoMember(1)]
        public int personId;
        [ProtoMember(2)]
        public int personType;
        [ProtoMember(3)]
        public ProtoVector3 spawnPosition;
    }

    [ProtoContract]
    public class InProtoNeedDestroyPersonOnMap
    {
        [ProtoMember(1)]
        public int personId;
    }

    [ProtoContract]
    public class InProtoNeedUpdatePositions
    {
        [ProtoMember(1)]
        public ProtoPersonPosition[] personPositionList;
    }
}
