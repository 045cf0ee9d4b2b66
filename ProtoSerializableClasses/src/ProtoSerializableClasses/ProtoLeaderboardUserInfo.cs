/*
 * Protobuf record for one leaderboard row: place, name, points, country, battle and win counts,
 * and a dynamic value.
 */
using ProtoBuf;

namespace ProtoSerializableClasses
{
    [ProtoContract]
    public class ProtoLeaderboardUserInfo
    {
        [ProtoMember(1)]
        public int placeNumber;
        [ProtoMember(2)]
        public string userName;
        [ProtoMember(3)]
        public string fbId;
        [ProtoMember(4)]
        public int points;
        [ProtoMember(5)]
        public string country;
        [ProtoMember(6)]
        public int battles;
        [ProtoMember(7)]
        public int wins;
        [ProtoMember(8)]
        public int losses;
        [ProtoMember(9)]
        public int dynamic;

        /// <summary>
        /// Sets every count to -1 and every string to null to mark them unset. dynamic starts at 0
        /// instead, so an unset dynamic reads the same as a real zero.
        /// </summary>
        public ProtoLeaderboardUserInfo()
        {
            placeNumber = -1;
            userName = null;
            fbId = null;
            points = -1;
            country = null;
            battles = -1;
            wins = -1;
            losses = -1;
            dynamic = 0;
        }
    }
}
