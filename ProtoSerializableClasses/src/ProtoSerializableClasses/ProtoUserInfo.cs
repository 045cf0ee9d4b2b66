/*
 * Protobuf record for a user's name, hero level, experience, hero type, win count and rank.
 */
using ProtoBuf;

namespace ProtoSerializableClasses
{
    /// <summary>
    /// SkipConstructor makes protobuf-net create instances without running any constructor.
    /// Deserialized objects therefore never get the -1 defaults, and members missing from the
    /// stream stay 0 or null.
    /// </summary>
    [ProtoContract(SkipConstructor = true)]
    public class ProtoUserInfo
    {
        [ProtoMember(1)]
        public string userName;
        [ProtoMember(2)]
        public int heroLevel;
        [ProtoMember(3)]
        public int heroExperience;
        [ProtoMember(4)]
        public int heroExperienceToNextLevel;
        [ProtoMember(5)]
        public int heroType;
        [ProtoMember(6)]
        public int winnedGameCount;
        [ProtoMember(7)]
        public int rank;

        public ProtoUserInfo()
        {
            userName = null;
            heroLevel = -1;
            heroExperience = -1;
            heroExperienceToNextLevel = -1;
            heroType = -1;
            winnedGameCount = -1;
            rank = -1;
        }

        /// <summary>
        /// rank is optional and defaults to -1, the same unset marker the parameterless constructor
        /// uses.
        /// </summary>
        public ProtoUserInfo(string userName, int heroLevel, int heroExperience, int heroExperienceToNextLevel,
            int heroType, int winnedGameCount, int rank = -1)
        {
            this.userName = userName;
            this.heroLevel = heroLevel;
            this.heroExperience = heroExperience;
            this.heroExperienceToNextLevel = heroExperienceToNextLevel;
            this.heroType = heroType;
            this.winnedGameCount = winnedGameCount;
            this.rank = rank;
        }
    }
}
