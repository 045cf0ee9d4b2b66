/*
 * Protobuf messages for spawning and removing the main base, heroes and enemies. Spawn messages
 * carry a uniquePersonId, while the removal messages carry only a personId. Ally heroes bring
 * their full starting stats, position and abilities, and enemies bring a text description with a
 * scaling factor.
 */
using ProtoBuf;

namespace ProtoSerializableClasses
{
    [ProtoContract]
    public class InProtoSpawnMainBase
    {
        [ProtoMember(1)]
        public int uniquePersonId;
    }

    [ProtoContract]
    public class InProtoSpawnMainHero
    {
        [ProtoMember(1)]
        public int uniquePersonId;
    }

    [ProtoContract]
    public class InProtoSpawnAllyHero
    {
        [ProtoMember(1)]
        public int uniquePersonId;
        [ProtoMember(2)]
        public int heroType;
        [ProtoMember(3)]
        public int health;
        [ProtoMember(4)]
        public int mana;
        [ProtoMember(5)]
        public int experience;
        [ProtoMember(6)]
        public int level;
        /// <summary>
        /// A nested position record, which also carries its own personId and speeds alongside the
        /// spawn point.
        /// </summary>
        [ProtoMember(7)]
        public ProtoPersonPosition spawnPosition;
        [ProtoMember(8)]
        public string[] abilitiesData;
        [ProtoMember(9)]
        public float visualRange;
    }

    [ProtoContract]
    public class InProtoDestroyAllyHero
    {
        [ProtoMember(1)]
        public int personId;
    }

    [ProtoContract]
    public class InProtoSpawnEnemy
    {
        /// <summary>
        /// The enemy description is kept as text; this class does not parse it.
        /// </summary>
        [ProtoMember(1)]
        public string enemyData;
        [ProtoMember(2)]
        public float parametersCoef;
        [ProtoMember(3)]
        public int uniquePersonId;
    }

    [ProtoContract]
    public class InProtoDestroyEnemy
    {
        [ProtoMember(1)]
        public int personId;
    }
}
