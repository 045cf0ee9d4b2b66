/*
 * Defines the protobuf records for a player's saved profile and for a value change with its
 * reason. ProtoPlayerProfile and its nested HeroProgressInfo can each be built two ways: a
 * parameterless constructor that marks every field unset, or a constructor that copies from a
 * string-keyed dictionary. The dictionary path reads fixed keys. It turns each value into a string
 * with ToString or into an int by unboxing, so the dictionary must hold every key, each with a
 * value of the right runtime type.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace ProtoSerializableClasses
{
    [ProtoContract]
    public class ProtoReason
    {
        [ProtoMember(1)]
        public int currentValue;
        [ProtoMember(2)]
        public int changeAmount;
        [ProtoMember(3)]
        public string reason;

        /// <summary>
        /// Stores a value, the amount it changed by and a text reason exactly as given; nothing
        /// checks that they agree.
        /// </summary>
        public ProtoReason(int currentValue, int changeAmount, string reason)
        {
            this.currentValue = currentValue;
            this.changeAmount = changeAmount;
            this.reason = reason;
        }
    }

    [ProtoContract]
    public class ProtoPlayerProfile
    {
        /// <summary>
        /// Per-hero progress entry; abilities and things are kept as opaque strings and not parsed
        /// here.
        /// </summary>
        [ProtoContract]
        public class HeroProgressInfo
        {
            [ProtoMember(1)]
            public int type;
            [ProtoMember(2)]
            public int level;
            [ProtoMember(3)]
            public int experience;
            [ProtoMember(4)]
            public string abilitiesData;
            [ProtoMember(5)]
            public string thingsData;

            public HeroProgressInfo()
            {
                type = -1;
                level = -1;
                experience = -1;
                abilitiesData = null;
                thingsData = null;
            }

            /// <summary>
            /// Reads the keys type, level, experience, abilities and things; the last two fill
            /// abilitiesData and thingsData.
            /// </summary>
            public HeroProgressInfo(Dictionary<string, object> data)
            {
                // This is an unboxing cast, so the boxed value must be exactly an int. A boxed
                // long or double throws InvalidCastException, and a missing key throws
                // KeyNotFoundException.
                type = (int) data["type"];
                level = (int) data["level"];
                experience = (int) data["experience"];
                // ToString on a null value throws NullReferenceException; any other object becomes
                // its text form.
                abilitiesData = data["abilities"].ToString();
                thingsData = data["things"].ToString();
            }
        }


        [ProtoMember(1)]
        public string userName;
        [ProtoMember(2)]
        public string fbId;
        [ProtoMember(3)]
        public string fourGameId;
        [ProtoMember(4)]
        public string locationCountry;
        [ProtoMember(5)]
        public int userAge;
        [ProtoMember(6)]
        public int userGender;
        [ProtoMember(7)]
        public int userGameExperienceYears;
        [ProtoMember(8)]
        public int userLevel;
        [ProtoMember(9)]
        public int userExperience;
        [ProtoMember(10)]
        public HeroProgressInfo[] heroProgressList;
        [ProtoMember(11)]
        public string bag;
        [ProtoMember(12)]
        public int runeCount;
        [ProtoMember(13)]
        public int goldCount;
        [ProtoMember(14)]
        public string boosts;
        [ProtoMember(15)]
        public string chests;
        [ProtoMember(16)]
        public string lastOpenChest;
        [ProtoMember(17)]
        public string deviceId;
        [ProtoMember(18)]
        public string adventureProgress;
        [ProtoMember(19)]
        public string curentLevel;
        [ProtoMember(20)]
        public int adventureModeGamesPlayed;
        [ProtoMember(21)]
        public int adventureModeGamesWinned;
        [ProtoMember(22)]
        public int adventureModeGamesLosses;
        [ProtoMember(23)]
        public int multiplayerModeGamesPlayed;
        [ProtoMember(24)]
        public int multiplayerModeGamesWinned;
        [ProtoMember(25)]
        public int multiplayerModeGamesLosses;
        [ProtoMember(26)]
        public string mapChests;

        /// <summary>
        /// Every number starts at -1 and every string, and the hero list, at null, so a field left
        /// untouched reads as unset.
        /// </summary>
        public ProtoPlayerProfile()
        {
            userName = null;
            fbId = null;
            fourGameId = null;
            locationCountry = null;
            userAge = -1;
            userGender = -1;
            userGameExperienceYears = -1;
            userLevel = -1;
            userExperience = -1;
            heroProgressList = null;
            bag = null;
            runeCount = -1;
            goldCount = -1;
            boosts = null;
            chests = null;
            lastOpenChest = null;
            deviceId = null;
            adventureProgress = null;
            curentLevel = null;
            adventureModeGamesPlayed = -1;
            adventureModeGamesWinned = -1;
            adventureModeGamesLosses = -1;
            multiplayerModeGamesPlayed = -1;
            multiplayerModeGamesWinned = -1;
            multiplayerModeGamesLosses = -1;
            mapChests = null;
        }

        /// <summary>
        /// Every key must be present. The first missing key or wrongly typed value aborts
        /// construction with an exception, and no profile is produced.
        /// </summary>
        public ProtoPlayerProfile(Dictionary<string, object> data)
        {
            userName = data["userName"].ToString();
            fbId = data["fbId"].ToString();
            // The dictionary key is 4GameId while the field is fourGameId.
            fourGameId = data["4GameId"].ToString();
            locationCountry = data["locationCountry"].ToString();
            userAge = (int) data["userAge"];
            userGender = (int) data["userGender"];
            userGameExperienceYears = (int) data["userGameExperienceYears"];
            userLevel = (int) data["userLevel"];
            userExperience = (int) data["userExperience"];
            // A direct reference cast: the stored object must already be a HeroProgressInfo array,
            // and a list or an array of dictionaries throws InvalidCastException. A null value
            // passes the cast and leaves the list null.
            heroProgressList = (HeroProgressInfo[]) data["heroProgressList"];
            bag = data["bag"].ToString();
            runeCount = (int) data["runeCount"];
            goldCount = (int) data["goldCount"];
            boosts = data["boosts"].ToString();
            chests = data["chests"].ToString();
            lastOpenChest = data["lastOpenChest"].ToString();
            deviceId = data["deviceId"].ToString();
            adventureProgress = data["adventureProgress"].ToString();
            curentLevel = data["curentLevel"].ToString();
            adventureModeGamesPlayed = (int) data["adventureModeGamesPlayed"];
            adventureModeGamesWinned = (int) data["adventureModeGamesWinned"];
            adventureModeGamesLosses = (int) data["adventureModeGamesLosses"];
            multiplayerModeGamesPlayed = (int) data["multiplayerModeGamesPlayed"];
            multiplayerModeGamesWinned = (int) data["multiplayerModeGamesWinned"];
            multiplayerModeGamesLosses = (int) data["multiplayerModeGamesLosses"];
            mapChests = data["mapChests"].ToString();
        }
    }
}
