/*
 * Stores the one opponent's profile from the multiplayer start message and exposes its fields.
 * While no opponent is set, fixed defaults stand in: an empty name, level 1, experience 0,
 * experience to next level 1, HeroType.None, 0 wins and rank -1.
 */
using System;
using ProtoSerializableClasses;

public class MultiplayerSettingsContainer
{
    private ProtoUserInfo opponent;

    public void Init(InProtoRunMultiplayerGame data)
    {
        // A later Init replaces the opponent, and a null opponentInfo brings back all the
        // defaults.
        opponent = data.opponentInfo;
    }

    public string OpponentName
    {
        get
        {
            return opponent != null ? opponent.userName : String.Empty;
        }
    }
    public int OpponentHeroLevel
    {
        get
        {
            return opponent != null ? opponent.heroLevel : 1;
        }
    }

    public int OpponentHeroExperience
    {
        get
        {
            return opponent != null ? opponent.heroExperience : 0;
        }
    }

    public int OpponentHeroNeedExperience
    {
        get
        {
            return opponent != null ? opponent.heroExperienceToNextLevel : 1;
        }
    }

    public HeroType OpponentHeroType
    {
        get
        {
            // The raw number is cast with no range check, so a value that HeroType does not define
            // passes through unchanged.
            return opponent != null ? (HeroType)opponent.heroType : HeroType.None;
        }
    }

    public int OpponentWinnedGameCount
    {
        get
        {
            return opponent != null ? opponent.winnedGameCount : 0;
        }
    }

    public int OpponentRank
    {
        get
        {
            return opponent != null ? opponent.rank : -1;
        }
    }
}
