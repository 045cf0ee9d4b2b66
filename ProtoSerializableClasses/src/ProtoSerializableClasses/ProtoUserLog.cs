/*
 * Outgoing protobuf log records for a wave ending, an enemy spawning, an enemy being killed and a
 * hero being killed. Each holds a float time marker, and the enemy and wave records also hold a
 * wave id. Each is filled only through its one constructor, which copies the arguments unchanged.
 * The three wave records share the same field layout and give identical bytes for equal values, so
 * the receiver must already know which type it is reading.
 */
using ProtoBuf;
using UnityEngine;

namespace ProtoSerializableClasses
{
    [ProtoContract]
    public class OutProtoLogEndEnemyWave
    {
        [ProtoMember(1)]
        public float timeMarker;
        [ProtoMember(2)]
        public int waveId;

        public OutProtoLogEndEnemyWave(float timeMarker, int waveId)
        {
            this.timeMarker = timeMarker;
            this.waveId = waveId;
        }
    }

    [ProtoContract]
    public class OutProtoLogSpawnEnemy
    {
        [ProtoMember(1)]
        public float timeMarker;
        [ProtoMember(2)]
        public int waveId;

        public OutProtoLogSpawnEnemy(float timeMarker, int waveId)
        {
            this.timeMarker = timeMarker;
            this.waveId = waveId;
        }
    }

    [ProtoContract]
    public class OutProtoLogKillEnemy
    {
        [ProtoMember(1)]
        public float timeMarker;
        [ProtoMember(2)]
        public int waveId;

        public OutProtoLogKillEnemy(float timeMarker, int waveId)
        {
            this.timeMarker = timeMarker;
            this.waveId = waveId;
        }
    }

    [ProtoContract]
    public class OutProtoLogKillHero
    {
        [ProtoMember(1)]
        public float timeMarker;

        public OutProtoLogKillHero(float timeMarker)
        {
            this.timeMarker = timeMarker;
        }
    }
}
