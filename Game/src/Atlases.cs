/// <summary>
/// Atlases.
/// </summary>
public enum Atlases
{
    /// <summary>
    /// Members get implicit values in declaration order, starting with GlobalMap at 0, so inserting
    /// or reordering a member changes the number of every member after it.
    /// </summary>
    GlobalMap,
    GamePopups,
    AbilitiesHawk,
    AbilitiesLion,
    AbilitiesFox,
    AbilitiesSalamander,
    Loading,
    Items,
    Store,
    Multiplayer,
    MultiplayerGame,
    AbilitiesBear,
    AbilitiesSnake,
    Chests,
    AbilitiesSpider,
    AbilitiesCrow,
    ChooseHero,
    Leaderboard,
    CountryFlags,
    Shop,
    DailyQuest,
    /// <summary>
    /// GlobalMapAnimations is 21, which makes the following Abilities 22.
    /// </summary>
    GlobalMapAnimations,

    /// <summary>
    /// Old
    /// </summary>
    Abilities,
}
