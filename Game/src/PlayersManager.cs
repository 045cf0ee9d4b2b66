/*
 * Keeps one player's profile in a key-value store opened per account file and exposes its fields
 * as properties, while a singleton instance handles server traffic and currency rules. The store
 * is opened lazily from the last-used file name or by one of the Initialize methods, which can
 * carry a device-only profile over to a newly logged-in account. Currencies, boosts, chests, hero
 * abilities and adventure stars are kept as delimited strings that each method parses, edits and
 * writes back whole. Gold and rune changes also append reason records, which SendProfile later
 * posts with the serialized profile, and UpdatePlayerProfile reconciles a server-pushed profile
 * with the local one. Most setters raise static events so views can refresh, and the store is
 * flushed on save, pause and quit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using ProtoSerializableClasses;
using UnityDebugging;

/// <summary>
/// Static members read and write through CurrentPlayer, while instance members need the singleton;
/// InitializeFor and UserExperienceToNextUserLevel reach it through
/// SingletonMonoBehaviour&lt;PlayersManager&gt;.Instance, so the component must exist before those
/// run.
/// </summary>
public class PlayersManager : SingletonMonoBehaviour<PlayersManager>
{
    public enum GenderEnum
    {
        Male,
        Female
    }

    /// <summary>
    /// Shared store for the active profile; it stays null until CurrentPlayer or an Initialize
    /// method opens it, and IsInitialized is only a null check on it.
    /// </summary>
    private static IStorageData currentPlayer;

    /// <summary>
    /// Per-session tallies kept in memory only; their setters add to the value rather than replace
    /// it, and they are never written to the store.
    /// </summary>
    private int gettedGoldInGame;
    private int spendGoldInGame;
    private int spendRuneInGame;


    /// <summary>
    /// These events are static and outlive any single component instance, which is why OnDestroy
    /// clears every one of them.
    /// </summary>
    public static event Action OnCurrentPlayerChanged;
    public static event Action OnCurrentPlayerLoginByFbId;
    public static event Action OnCurrentPlayerLoginBy4GameId;
    public static event Action OnCurrentPlayerLoginByDeviceId;
    public static event Action OnCurrentPlayerRewriteOnClient;
    public static event Action OnCurrentPlayerRewriteOnServer;
    public static event Action OnCurrentPlayerCreateOnServer;
    /// <summary>
    /// Receives the server's last-change data plus two callbacks, one that keeps the local profile
    /// and one that takes the server's; nothing is resolved until a handler calls one of them.
    /// </summary>
    public static event Action<string, Action, Action> OnDetectTwoProfile;
    /// <summary>
    /// Rune and gold events pass the new total and the signed change, with a change of 0 when the
    /// total was set wholesale.
    /// </summary>
    public static event Action<int, int> OnRuneCountChanged;
    public static event Action<int, int> OnGoldCountChanged;
    public static event Action<string, int> OnBoostsChanged;
    public static event Action<string, int> OnChestsChanged;
    public static event Action<int> OnUserLevelChanged;
    public static event Action<int, int> OnUserExperienceChanged;
    public static event Action OnAdventureProgressChanged;


    /// <summary>
    /// Opens the store on first use: if no file exists for the remembered name, it falls back to
    /// the device identifier, remembers that as the new name and hides the Facebook logout option.
    /// </summary>
    private static IStorageData CurrentPlayer
    {
        get
        {
            if (!IsInitialized)
            {
                if (!TXTStorageData.HasFile(LastFileName))
                {
                    LastFileName = SystemInfo.deviceUniqueIdentifier;
                    FacebookManager.HideLogout();
                }

                currentPlayer = new TXTStorageData(LastFileName);
            }

            return currentPlayer;
        }
    }

    /// <summary>
    /// Name of the profile file, kept in PlayerPrefs outside every profile so it survives switching
    /// stores; a null or empty value is stored as the device identifier, and each write is saved at
    /// once.
    /// </summary>
    private static string LastFileName
    {
        get
        {
            return PlayerPrefs.GetString("lastFileName", SystemInfo.deviceUniqueIdentifier);
        }

        set
        {
            PlayerPrefs.SetString("lastFileName", (value.IsNullOrEmpty()) ? SystemInfo.deviceUniqueIdentifier : value);
            PlayerPrefs.Save();
        }
    }


    /// <summary>
    /// Handles a purchase pushed by RequestManager: credits the ordered quantity of runes with an
    /// order reason, confirms the product, then posts the profile so the new rune reason travels
    /// with it (SendProfile only posts when a Facebook id is set).
    /// </summary>
    private void ProcessingOrder(InProtoNewOrder order)
    {
        CreditRune(order.quantity, new OrderDeliveryReasonChange(Rune, order.quantity, order.productId));
        RequestManager.Instance.ConfirmOrder(order.productId);
        SendProfile();
    }

    /// <summary>
    /// Reconciles a profile pushed by the server. It is ignored unless it names at least one
    /// account id and each id it names matches the local one; for example a server fbId of "x"
    /// against an empty local FbId returns at once.
    /// </summary>
    private void UpdatePlayerProfile(InProtoUpdatePlayerProfile profileData)
    {
        ProtoPlayerProfile profile = profileData.profile;

        // && binds tighter than ||, so this reads as three separate reject conditions.
        if (profile.fbId.IsNullOrEmpty() && profile.fourGameId.IsNullOrEmpty()
            || !profile.fbId.IsNullOrEmpty() && !FbId.Equals(profile.fbId)
            || !profile.fourGameId.IsNullOrEmpty() && !FourGameId.Equals(profile.fourGameId))
        {
            return;
        }

        // Rank values are taken from the server whenever the ids match, before any conflict below
        // is resolved.
        MultiplayerRank = profileData.currentMultiplayerRank;
        MultiplayerRankRatePercent = profileData.rankRatePercent;

        // An empty deviceId in the server copy means the server holds no profile yet, so the local
        // one is uploaded unchanged.
        if (profile.deviceId.IsNullOrEmpty())
        {
            // SerializeProfile builds a fresh dictionary from the current local values on this
            // read.
            RequestManager.Instance.RewritePlayerProfile(SerializeProfile);
            Debugging.DebugLog(new object[] { "PlayersManager class", "UpdatePlayerProfile( profile from server )", "Profile created on server", FbId, profile.fbId });

            if (OnCurrentPlayerCreateOnServer != null)
            {
                OnCurrentPlayerCreateOnServer();
            }
        }
        else if (profileData.forceRewrite)
        {
            // Force flag: local data is overwritten from the server copy, then posted back so both
            // sides hold the same data.
            RewritePlayerProfile(profile);
            RequestManager.Instance.RewritePlayerProfile(SerializeProfile);
            Debugging.DebugLog(new object[] { "PlayersManager class", "UpdatePlayerProfile( profile from server )", "Local profile rewrite from server version by force flag", profile.goldCount, profile.runeCount });

            if (OnCurrentPlayerRewriteOnClient != null)
            {
                OnCurrentPlayerRewriteOnClient();
            }
        }
        else if (OnDetectTwoProfile != null)
        {
            // Both choices are deferred in closures over profile, and calling one decides which
            // side wins; when no handler is attached this branch is skipped and neither side
            // changes.
            Action useClientProfile = () =>
            {
                // Keeps local data: the local profile is uploaded and the server copy is
                // discarded.
                RequestManager.Instance.RewritePlayerProfile(SerializeProfile);
                Debugging.DebugLog(new object[] { "PlayersManager class", "useClientProfile lambda", "Local open profile sent to server", Gold, Rune });

                if (OnCurrentPlayerRewriteOnServer != null)
                {
                    OnCurrentPlayerRewriteOnServer();
                }
            };

            Action useServerProfile = () =>
            {
                // Takes server data: the local profile is overwritten and the result is posted
                // back.
                RewritePlayerProfile(profile);
                RequestManager.Instance.RewritePlayerProfile(SerializeProfile);
                Debugging.DebugLog(new object[] { "PlayersManager class", "useServerProfile lambda", "Local profile rewrite from server version", profile.goldCount, profile.runeCount });

                if (OnCurrentPlayerRewriteOnClient != null)
                {
                    OnCurrentPlayerRewriteOnClient();
                }
            };

            OnDetectTwoProfile(profileData.lastChandeData, useClientProfile, useServerProfile);
        }
    }

    /// <summary>
    /// Replaces local profile data with the server copy field by field and flushes at the end.
    /// Setters that raise events, such as level, experience, gold, rune and adventure progress,
    /// fire here with change amounts of 0.
    /// </summary>
    private void RewritePlayerProfile(ProtoPlayerProfile profile)
    {
        UserName = profile.userName;
        LocationCountry = profile.locationCountry;
        UserAge = profile.userAge;
        UserGender = (GenderEnum)profile.userGender;
        UserGameExperienceYears = profile.userGameExperienceYears;
        UserLevel = profile.userLevel;
        UpdateUserExperience(profile.userExperience, 0);

        if (profile.heroProgressList != null)
        {
            foreach (ProtoPlayerProfile.HeroProgressInfo info in profile.heroProgressList)
            {
                // Server hero types are one-based while HeroType is zero-based, matching the +1 in
                // SerializeProfile; server type 1 becomes (HeroType)0.
                HeroType type = (HeroType)(info.type - 1);
                SetHeroLevel(type, info.level);
                SetHeroExperience(type, info.experience);
                SetHeroAllAbilities(type, info.abilitiesData);
                SetHeroThings(type, info.thingsData);
            }
        }

        BagThings = profile.bag;

        // Pending gold reasons are dropped before the balance is overwritten, so local changes
        // made since the last send are not posted afterward; the same happens for runes below.
        CurrentPlayer.DeleteKey("goldReasons");
        SetGold(profile.goldCount);
        CountersManager.UpdateCounters(CouterValueType.Gold);

        CurrentPlayer.DeleteKey("runeReasons");
        SetRune(profile.runeCount);
        CountersManager.UpdateCounters(CouterValueType.Rune);

        Boosts = profile.boosts;
        Chests = profile.chests;
        LastOpenChest = profile.lastOpenChest;
        AdventureProgress = profile.adventureProgress;

        // The game counters have no setters, so they are written straight to the store;
        // cooperative counters are not part of the server profile in either direction.
        CurrentPlayer.SetInt("adventureModeGamesPlayed", profile.adventureModeGamesPlayed);
        CurrentPlayer.SetInt("adventureModeGamesWinned", profile.adventureModeGamesWinned);
        CurrentPlayer.SetInt("adventureModeGamesLosses", profile.adventureModeGamesLosses);

        CurrentPlayer.SetInt("multiplayerModeGamesPlayed", profile.multiplayerModeGamesPlayed);
        CurrentPlayer.SetInt("multiplayerModeGamesWinned", profile.multiplayerModeGamesWinned);
        CurrentPlayer.SetInt("multiplayerModeGamesLosses", profile.multiplayerModeGamesLosses);

        MapChests = profile.mapChests;

        SaveProfile();
    }

    /// <summary>
    /// Builds the upload payload from current properties on every read; optional answers that were
    /// never given are sent as -1.
    /// </summary>
    private Dictionary<string, object> SerializeProfile
    {
        get
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict["userName"] = UserName;
            dict["fbId"] = FbId;
            dict["4GameId"] = FourGameId;
            dict["locationCountry"] = LocationCountry;
            dict["userAge"] = (UserAge != null) ? (object)UserAge.Value : -1;
            // An unset gender is sent as (GenderEnum)(-1), which casts back to the integer -1.
            dict["userGender"] = (int)((UserGender != null) ? UserGender.Value : (GenderEnum)(-1));
            dict["userGameExperienceYears"] = (UserGameExperienceYears != null) ? (object)UserGameExperienceYears.Value : -1;
            dict["userLevel"] = UserLevel;
            dict["userExperience"] = UserExperience;

            List<ProtoPlayerProfile.HeroProgressInfo> heroProgressList = new List<ProtoPlayerProfile.HeroProgressInfo>();

            // One entry per value in HeroManager.AllHeroTypes, with the type shifted to the
            // server's one-based numbering.
            foreach (HeroType type in HeroManager.AllHeroTypes)
            {
                Dictionary<string, object> progressDict = new Dictionary<string, object>();
                progressDict["type"] = (int)type + 1;
                progressDict["level"] = GetHeroLevel(type);
                progressDict["experience"] = GetHeroExperience(type);
                progressDict["abilities"] = GetHeroAllAbilities(type);
                progressDict["things"] = GetHeroThings(type);
                heroProgressList.Add(new ProtoPlayerProfile.HeroProgressInfo(progressDict));
            }

            dict["heroProgressList"] = heroProgressList.ToArray();

            dict["bag"] = BagThings;
            dict["runeCount"] = Rune;
            dict["goldCount"] = Gold;
            dict["boosts"] = Boosts;
            dict["chests"] = Chests;
            dict["lastOpenChest"] = LastOpenChest;
            dict["adventureProgress"] = AdventureProgress;

            // This key is always sent as an empty string.
            dict["curentLevel"] = string.Empty;

            dict["adventureModeGamesPlayed"] = AdventureModeGamesPlayed;
            dict["adventureModeGamesWinned"] = AdventureModeGamesWinned;
            dict["adventureModeGamesLosses"] = AdventureModeGamesLosses;

            dict["multiplayerModeGamesPlayed"] = MultiplayerModeGamesPlayed;
            dict["multiplayerModeGamesWinned"] = MultiplayerModeGamesWinned;
            dict["multiplayerModeGamesLosses"] = MultiplayerModeGamesLosses;

            // Local time, formatted with the current culture's default pattern.
            dict["currentData"] = DateTime.Now.ToString();
            dict["mapChests"] = MapChests;

            return dict;
        }
    }


    /// <summary>
    /// Posts the profile with pending gold and rune reasons, but only when a Facebook id is set;
    /// with a device or 4Game login the reasons keep accumulating in the store.
    /// </summary>
    public void SendProfile()
    {
        if (!FbId.IsNullOrEmpty())
        {
            List<ProtoReason> runeReasons = new List<ProtoReason>();
            
            if (CurrentPlayer.HasKey("runeReasons"))
            {
                // Reasons are ';'-separated records whose comma-separated fields 1 and 2 must
                // parse as integers; a record with fewer than three fields throws here. The full
                // record text is sent as well.
                string[] reasons = CurrentPlayer.GetString("runeReasons").Split(';');

                foreach (string r in reasons)
                {
                    if (r.IsNullOrEmpty())
                    {
                        continue;
                    }

                    string[] res = r.Split(',');
                    runeReasons.Add(new ProtoReason(Convert.ToInt32(res[1]), Convert.ToInt32(res[2]), r));
                }

                // The log is deleted once parsed, before the request is made, so a later call will
                // not send these records again.
                CurrentPlayer.DeleteKey("runeReasons");
            }

            List<ProtoReason> goldReasons = new List<ProtoReason>();
            
            if (CurrentPlayer.HasKey("goldReasons"))
            {
                string[] reasons = CurrentPlayer.GetString("goldReasons").Split(';');

                foreach (string r in reasons)
                {
                    if (r.IsNullOrEmpty())
                    {
                        continue;
                    }

                    string[] res = r.Split(',');
                    goldReasons.Add(new ProtoReason(Convert.ToInt32(res[1]), Convert.ToInt32(res[2]), r));
                }

                CurrentPlayer.DeleteKey("goldReasons");
            }

            RequestManager.Instance.ChangePlayerProfile(SerializeProfile, goldReasons.ToArray(), runeReasons.ToArray());
        }
    }


    /// <summary>
    /// Inspector-tunable values: the per-level experience feeds UserExperienceToNextUserLevel, the
    /// two coefficients feed hero level thresholds, and the initial counts are returned while no
    /// balance is stored.
    /// </summary>
    [SerializeField]
    private int userExperiencePerUserLevel = 1000;
    [SerializeField]
    private int heroExperienceFirstCoefficient = 100;
    [SerializeField]
    private int heroExperienceSecondCoefficient = 200;

    [SerializeField]
    private int initGoldCount = 100;
    [SerializeField]
    private int initRuneCount = 200;


    /// <summary>
    /// Subscribes to server pushes; the handlers are instance methods, so they only run while this
    /// component exists.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        RequestManager.OnUpdatePlayerProfile += UpdatePlayerProfile;
        RequestManager.OnNewOrderGetted += ProcessingOrder;
    }

    protected override void OnDestroy()
    {
        RequestManager.OnUpdatePlayerProfile -= UpdatePlayerProfile;
        RequestManager.OnNewOrderGetted -= ProcessingOrder;

        // Static events hold references to their handlers, so without clearing them, handlers from
        // destroyed objects would still be called.
        OnCurrentPlayerChanged = null;
        OnCurrentPlayerLoginByFbId = null;
        OnCurrentPlayerLoginBy4GameId = null;
        OnCurrentPlayerLoginByDeviceId = null;
        OnCurrentPlayerRewriteOnClient = null;
        OnCurrentPlayerRewriteOnServer = null;
        OnCurrentPlayerCreateOnServer = null;
        OnDetectTwoProfile = null;
        OnRuneCountChanged = null;
        OnGoldCountChanged = null;
        OnBoostsChanged = null;
        OnChestsChanged = null;
        OnUserLevelChanged = null;
        OnUserExperienceChanged = null;
        OnAdventureProgressChanged = null;

        base.OnDestroy();
    }


    public static bool IsInitialized
    {
        get
        {
            return (currentPlayer != null);
        }
    }

    /// <summary>
    /// True only when the open store is the device-identifier file, meaning no account profile is
    /// active.
    /// </summary>
    public static bool IsInitializedAsDefault
    {
        get
        {
            return IsInitialized && currentPlayer.IsCurrentFileNameEqual(SystemInfo.deviceUniqueIdentifier);
        }
    }

    /// <summary>
    /// Switches to the device profile and clears both account ids inside it.
    /// </summary>
    public static void InitializeByDefault()
    {
        InitializeFor(SystemInfo.deviceUniqueIdentifier, false);

        FbId = string.Empty;
        FourGameId = string.Empty;

        if (OnCurrentPlayerLoginByDeviceId != null)
        {
            OnCurrentPlayerLoginByDeviceId();
        }
    }

    /// <summary>
    /// tryFind lets an existing account file take priority over carrying the device profile across;
    /// InitializeFor makes that choice.
    /// </summary>
    public static void InitializeByFbId(string fbId, bool tryFind = false)
    {
        InitializeFor(fbId, tryFind);

        FbId = fbId;
        FourGameId = string.Empty;

        if (OnCurrentPlayerLoginByFbId != null)
        {
            OnCurrentPlayerLoginByFbId();
        }
    }

    public static void InitializeBy4GameId(string fourGameId, bool tryFind = false)
    {
        InitializeFor(fourGameId, tryFind);

        FbId = string.Empty;
        FourGameId = fourGameId;

        if (OnCurrentPlayerLoginBy4GameId != null)
        {
            OnCurrentPlayerLoginBy4GameId();
        }
    }

    /// <summary>
    /// Opens or switches the store for fileName, then broadcasts balances and the change. If that
    /// file is already open it returns early and raises no events. If the device profile is open
    /// and either no file exists for fileName or tryFind is false, the device data is flushed and
    /// cloned to fileName, carrying guest progress over. Otherwise the old store is flushed,
    /// DeleteAll is called on it, and a fresh store is opened.
    /// </summary>
    private static void InitializeFor(string fileName, bool tryFind)
    {
        // The name is remembered before any early return, so a relaunch reopens this file through
        // CurrentPlayer.
        LastFileName = fileName;

        if (currentPlayer != null)
        {
            if (currentPlayer.IsCurrentFileNameEqual(fileName))
            {
                return;
            }
            else if (currentPlayer.IsCurrentFileNameEqual(SystemInfo.deviceUniqueIdentifier)
                && (!TXTStorageData.HasFile(fileName) || !tryFind))
            {
                currentPlayer.FlushAndCloneTo(fileName);
            }
            else
            {
                // Flush runs before DeleteAll on the old store object.
                currentPlayer.Flush();
                currentPlayer.DeleteAll();
                currentPlayer = new TXTStorageData(fileName);
            }
        }
        else
        {
            currentPlayer = new TXTStorageData(fileName);
        }

        // Events fire with a change of 0, and OnCurrentPlayerChanged runs before the calling
        // Initialize method writes FbId and FourGameId.
        if (OnRuneCountChanged != null)
        {
            OnRuneCountChanged(SingletonMonoBehaviour<PlayersManager>.Instance.Rune, 0);
        }

        CountersManager.UpdateCounters(CouterValueType.Rune);

        if (OnGoldCountChanged != null)
        {
            OnGoldCountChanged(SingletonMonoBehaviour<PlayersManager>.Instance.Gold, 0);
        }

        CountersManager.UpdateCounters(CouterValueType.Gold);

        if (OnCurrentPlayerChanged != null)
        {
            OnCurrentPlayerChanged();
        }
    }

    /// <summary>
    /// Flushes only if a store is already open, so it never opens one as a side effect.
    /// </summary>
    public static void SaveProfile()
    {
        if (IsInitialized)
        {
            CurrentPlayer.Flush();
        }
    }

    /// <summary>
    /// Empties the open store and persists the empty state; the remembered file name is not
    /// changed.
    /// </summary>
    public static void DeleteProfile()
    {
        if (IsInitialized)
        {
            CurrentPlayer.DeleteAll();
            CurrentPlayer.Flush();
        }
    }


    /// <summary>
    /// An empty stored name is deleted first so that the default applies: the Facebook first and
    /// last name joined by a space and trimmed, so with only a first name set the default is that
    /// name with no trailing space.
    /// </summary>
    public static string UserName
    {
        get
        {
            if (CurrentPlayer.GetString("lastUserName", string.Empty).IsNullOrEmpty())
            {
                CurrentPlayer.DeleteKey("lastUserName");
            }

            return CurrentPlayer.GetString("lastUserName", (FacebookManager.MyUserFirstName + " " + FacebookManager.MyUserLastName).Trim());
        }

        set
        {
            CurrentPlayer.SetString("lastUserName", value);
        }
    }

    /// <summary>
    /// Same fallback as UserName, with the Facebook location country as the default.
    /// </summary>
    public static string LocationCountry
    {
        get
        {
            if (CurrentPlayer.GetString("lastLocationCountry", string.Empty).IsNullOrEmpty())
            {
                CurrentPlayer.DeleteKey("lastLocationCountry");
            }

            return CurrentPlayer.GetString("lastLocationCountry", FacebookManager.MyLocationCountry);
        }

        set
        {
            CurrentPlayer.SetString("lastLocationCountry", value);
        }
    }

    public static int MultiplayerRank
    {
        get
        {
            // Rank defaults to 1 until the server sends one.
            return CurrentPlayer.GetInt("multiplayerRank", 1);
        }

        set
        {
            CurrentPlayer.SetInt("multiplayerRank", value);
        }
    }

    /// <summary>
    /// -1 marks a value that was never set, which the setter cannot produce because it clamps to
    /// the range 0 to 1; for example 1.4 is stored as 1.
    /// </summary>
    public static float MultiplayerRankRatePercent
    {
        get
        {
            return CurrentPlayer.GetFloat("multiplayerRankRatePercent", -1f);
        }

        set
        {
            CurrentPlayer.SetFloat("multiplayerRankRatePercent", Mathf.Clamp01(value));
        }
    }

    public static float MultiplayerPercentToNextRank
    {
        get
        {
            return CurrentPlayer.GetFloat("multiplayerPercentToNextRank", 1f);
        }

        set
        {
            CurrentPlayer.SetFloat("multiplayerPercentToNextRank", Mathf.Clamp01(value));
        }
    }

    /// <summary>
    /// Account ids are only written by the Initialize methods; an empty string means not linked.
    /// </summary>
    public static string FbId
    {
        get
        {
            return CurrentPlayer.GetString("fbId", string.Empty);
        }

        private set
        {
            CurrentPlayer.SetString("fbId", value);
        }
    }

    public static string FourGameId
    {
        get
        {
            return CurrentPlayer.GetString("4GameId", string.Empty);
        }

        private set
        {
            CurrentPlayer.SetString("4GameId", value);
        }
    }

    /// <summary>
    /// Null while the key is absent. The setter cannot clear the key: assigning null throws
    /// InvalidOperationException from value.Value. The same holds for gender and experience years
    /// below.
    /// </summary>
    public static int? UserAge
    {
        get
        {
            return (CurrentPlayer.HasKey("userAge")) ? (int?)CurrentPlayer.GetInt("userAge") : null;
        }

        set
        {
            CurrentPlayer.SetInt("userAge", value.Value);
        }
    }

    public static GenderEnum? UserGender
    {
        get
        {
            return (CurrentPlayer.HasKey("userGender")) ? (GenderEnum?)CurrentPlayer.GetInt("userGender") : null;
        }

        set
        {
            CurrentPlayer.SetInt("userGender", (int)value.Value);
        }
    }

    public static int? UserGameExperienceYears
    {
        get
        {
            return (CurrentPlayer.HasKey("userGameExperienceYears")) ? (int?)CurrentPlayer.GetInt("userGameExperienceYears") : null;
        }

        set
        {
            CurrentPlayer.SetInt("userGameExperienceYears", value.Value);
        }
    }


    /// <summary>
    /// Defaults to 1; the private setter raises OnUserLevelChanged with the new level.
    /// </summary>
    public static int UserLevel
    {
        get
        {
            return CurrentPlayer.GetInt("userLevel", 1);
        }

        private set
        {
            CurrentPlayer.SetInt("userLevel", value);

            if (OnUserLevelChanged != null)
            {
                OnUserLevelChanged(value);
            }
        }
    }

    /// <summary>
    /// The level-up threshold grows linearly as level × userExperiencePerUserLevel + 1000; with the
    /// default 1000, level 1 needs 2000 and level 3 needs 4000.
    /// </summary>
    public static int UserExperienceToNextUserLevel
    {
        get
        {
            return UserLevel * SingletonMonoBehaviour<PlayersManager>.Instance.userExperiencePerUserLevel + 1000;
        }
    }

    public static int UserExperience
    {
        get
        {
            return CurrentPlayer.GetInt("userExperienceCount", 0);
        }
    }

    /// <summary>
    /// Writes the total and reports it with the delta; RewritePlayerProfile passes a delta of 0.
    /// </summary>
    private static void UpdateUserExperience(int value, int difference)
    {
        CurrentPlayer.SetInt("userExperienceCount", value);

        if (OnUserExperienceChanged != null)
        {
            OnUserExperienceChanged(value, difference);
        }
    }

    /// <summary>
    /// Non-positive amounts are ignored. On reaching the threshold the total wraps modulo the
    /// current level's threshold and the level rises by exactly one. At level 1, 1500 plus 700
    /// gives 200 at level 2, and 1500 plus 5000 gives 500, also at level 2.
    /// </summary>
    public static void AddUserExperience(int amount)
    {
        if (amount <= 0)
        {
            return;
        }

        int value = UserExperience + amount;

        if (value >= UserExperienceToNextUserLevel)
        {
            // The threshold is read before UserLevel++, so the modulo uses the old level.
            value = value % UserExperienceToNextUserLevel;
            UserLevel++;
        }

        UpdateUserExperience(value, amount);
    }


    /// <summary>
    /// Falls back to initRuneCount until a balance has been stored.
    /// </summary>
    public int Rune
    {
        get
        {
            return CurrentPlayer.GetInt("runeCount", initRuneCount);
        }
    }

    private void SetRune(int rune, int changeAmount = 0)
    {
        CurrentPlayer.SetInt("runeCount", rune);

        if (OnRuneCountChanged != null)
        {
            OnRuneCountChanged(rune, changeAmount);
        }
    }

    /// <summary>
    /// Restores the initial balance and empties the rune reason log, leaving the key present with
    /// an empty value.
    /// </summary>
    public void ResetRune()
    {
        CurrentPlayer.SetInt("runeCount", initRuneCount);
        CurrentPlayer.SetString("runeReasons", string.Empty);

        if (OnRuneCountChanged != null)
        {
            OnRuneCountChanged(Rune, 0);
        }
    }

    /// <summary>
    /// Rejects a non-positive amount or a missing reason. The reason is appended to the
    /// ';'-separated log, with empty entries dropped and the trailing separator trimmed, before the
    /// balance and event change.
    /// </summary>
    public void CreditRune(int amount, ReasonChange reason)
    {
        if (amount <= 0)
        {
            return;
        }

        if (reason == null)
        {
            return;
        }

        List<string> reasons = CurrentPlayer.HasKey("runeReasons") ? new List<string>(CurrentPlayer.GetString("runeReasons").Split(';')) : new List<string>();
        reasons.Add(reason.Serialize);

        StringBuilder sb = new StringBuilder();

        foreach (string r in reasons)
        {
            if (!r.IsNullOrEmpty())
            {
                sb.Append(r);
                sb.Append(';');
            }
        }

        CurrentPlayer.SetString("runeReasons", sb.ToString().TrimEnd(';'));

        SetRune(Rune + amount, amount);
    }

    /// <summary>
    /// Fails without changes on a negative amount, a null reason or too few runes; with 50 held and
    /// 60 asked it returns false. A zero amount passes, logs the reason and fires the event with 0.
    /// </summary>
    public bool TryDebitRune(int amount, ReasonChange reason)
    {
        if (amount < 0 || Rune < amount || reason == null)
        {
            return false;
        }

        List<string> reasons = CurrentPlayer.HasKey("runeReasons") ? new List<string>(CurrentPlayer.GetString("runeReasons").Split(';')) : new List<string>();
        reasons.Add(reason.Serialize);

        StringBuilder sb = new StringBuilder();

        foreach (string r in reasons)
        {
            if (!r.IsNullOrEmpty())
            {
                sb.Append(r);
                sb.Append(';');
            }
        }

        CurrentPlayer.SetString("runeReasons", sb.ToString().TrimEnd(';'));

        SetRune(Rune - amount, -amount);
        // This setter adds to the session total rather than replacing it.
        SpendRuneInGame = amount;
        AnalyticsManager.SpentRune += amount;

        return true;
    }


    public int Gold
    {
        get
        {
            return CurrentPlayer.GetInt("goldCount", initGoldCount);
        }
    }

    private void SetGold(int gold, int changeAmount = 0)
    {
        CurrentPlayer.SetInt("goldCount", gold);

        if (OnGoldCountChanged != null)
        {
            OnGoldCountChanged(gold, changeAmount);
        }
    }

    /// <summary>
    /// Assignment accumulates, so setting 30 then 20 gives 50. Negative values count as 0, and
    /// nothing is added while the menu or menu-loading scene is current.
    /// </summary>
    public int GettedGoldInGame
    {
        get
        {
            return gettedGoldInGame;
        }

        set
        {
            if (LoadingLevelManager.CurrentScene != Scenes.Menu
                && LoadingLevelManager.CurrentScene != Scenes.LoadingMenuScene)
            {
                gettedGoldInGame += Mathf.Max(0, value);
            }
        }
    }

    public int SpendGoldInGame
    {
        get
        {
            return spendGoldInGame;
        }

        private set
        {
            if (LoadingLevelManager.CurrentScene != Scenes.Menu
                && LoadingLevelManager.CurrentScene != Scenes.LoadingMenuScene)
            {
                spendGoldInGame += Mathf.Max(0, value);
            }
        }
    }

    public int SpendRuneInGame
    {
        get
        {
            return spendRuneInGame;
        }

        private set
        {
            if (LoadingLevelManager.CurrentScene != Scenes.Menu
                && LoadingLevelManager.CurrentScene != Scenes.LoadingMenuScene)
            {
                spendRuneInGame += Mathf.Max(0, value);
            }
        }
    }

    public void ResetGold()
    {
        CurrentPlayer.SetInt("goldCount", initGoldCount);
        CurrentPlayer.SetString("goldReasons", string.Empty);

        if (OnGoldCountChanged != null)
        {
            OnGoldCountChanged(Gold, 0);
        }
    }

    /// <summary>
    /// Same rules as CreditRune, but the log is appended directly: the first record is stored alone
    /// and later ones are joined with ';'.
    /// </summary>
    public void CreditGold(int amount, ReasonChange reason)
    {
        if (amount <= 0)
        {
            return;
        }

        if (reason == null)
        {
            return;
        }

        string listAsString = CurrentPlayer.GetString("goldReasons");

        if (listAsString.IsNullOrEmpty())
        {
            CurrentPlayer.SetString("goldReasons", reason.Serialize);
        }
        else
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(listAsString);
            sb.Append(';');
            sb.Append(reason.Serialize);
            CurrentPlayer.SetString("goldReasons", sb.ToString());
        }

        SetGold(Gold + amount, amount);
    }

    /// <summary>
    /// Same checks and logging as TryDebitRune, applied to gold, and it also feeds SpendGoldInGame
    /// and AnalyticsManager.SpentGold.
    /// </summary>
    public bool TryDebitGold(int amount, ReasonChange reason)
    {
        if (amount < 0 || Gold < amount || reason == null)
        {
            return false;
        }

        List<string> reasons = CurrentPlayer.HasKey("goldReasons") ? new List<string>(CurrentPlayer.GetString("goldReasons").Split(';')) : new List<string>();
        reasons.Add(reason.Serialize);

        StringBuilder sb = new StringBuilder();

        foreach (string r in reasons)
        {
            if (!r.IsNullOrEmpty())
            {
                sb.Append(r);
                sb.Append(';');
            }
        }

        CurrentPlayer.SetString("goldReasons", sb.ToString().TrimEnd(';'));
        
        SetGold(Gold - amount, -amount);
        SpendGoldInGame = amount;
        AnalyticsManager.SpentGold += amount;

        return true;
    }

    /// <summary>
    /// A hero's abilities are 'abilityId=data' entries joined by ':', stored under a key built from
    /// the hero type's name.
    /// </summary>
    private string GetHeroAllAbilities(HeroType type)
    {
        return CurrentPlayer.GetString("heroAbilities_" + type, string.Empty);
    }

    private void SetHeroAllAbilities(HeroType type, string abilitiesData)
    {
        CurrentPlayer.SetString("heroAbilities_" + type, abilitiesData);
    }

    /// <summary>
    /// Returns the text after 'abilityId=' from the first entry whose text contains abilityId, or
    /// an empty string if no entry does.
    /// </summary>
    public string GetHeroAbility(HeroType type, string abilityId)
    {
        string listAsString = GetHeroAllAbilities(type);
        string[] elList = listAsString.Split(':');

        for (int i = 0; i < elList.Length; i += 1)
        {
            if (elList[i].Contains(abilityId))
            {
                return elList[i].Replace(abilityId + '=', string.Empty);
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Reads the first ';'-separated field of the ability data as a bool, so 'True;…' gives true;
    /// missing data gives false.
    /// </summary>
    public bool HeroAbilityIsUpgraded(HeroType type, string abilityId)
    {
        string data = GetHeroAbility(type, abilityId);

        if (!data.IsNullOrEmpty())
        {
            string[] dataArr = data.Split(';');
            return Convert.ToBoolean(dataArr[0]);
        }
        else
        {
            return false;
        }
    }

    public void ResetHeroAbility(HeroType type)
    {
        CurrentPlayer.DeleteKey("heroAbilities_" + type);
    }

    /// <summary>
    /// Replaces every entry containing abilityId, or appends a new one, then rebuilds the ':' list
    /// while skipping empty entries. An empty store splits into one empty string, so adding 'a'
    /// with data 'x' yields 'a=x' with no leading separator.
    /// </summary>
    public void SetHeroAbility(HeroType type, string abilityId, string data)
    {
        List<string> list = new List<string>(GetHeroAllAbilities(type).Split(':'));

        if (!list.Exists((a) => a.Contains(abilityId)))
        {
            list.Add(abilityId + '=' + data);
        }
        else
        {
            for (int i = 0; i < list.Count; i += 1)
            {
                if (list[i].Contains(abilityId))
                {
                    list[i] = abilityId + '=' + data;
                }
            }
        }

        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < list.Count; i += 1)
        {
            if (!list[i].IsNullOrEmpty())
            {
                sb.Append(list[i]);
                sb.Append(':');
            } 
        }

        list.Clear();

        SetHeroAllAbilities(type, sb.ToString().TrimEnd(':'));
    }

    /// <summary>
    /// The default is six commas, which splits into seven empty fields.
    /// </summary>
    public string GetHeroThings(HeroType type)
    {
        return CurrentPlayer.GetString("heroThings_" + type, ",,,,,,");
    }

    public void SetHeroThings(HeroType type, string thingsData)
    {
        CurrentPlayer.SetString("heroThings_" + type, thingsData);
    }

    public string BagThings
    {
        get
        {
            return CurrentPlayer.GetString("bagThings", string.Empty);
        }
        set
        {
            CurrentPlayer.SetString("bagThings", value);
        }
    }


    /// <summary>
    /// Boosts are 'id|count' entries joined by ','. Each method below parses them into a
    /// dictionary, and a repeated id or a non-integer count throws during that parse.
    /// </summary>
    private string Boosts
    {
        get
        {
            return CurrentPlayer.GetString("boosts", string.Empty);
        }

        set
        {
            CurrentPlayer.SetString("boosts", value);
        }
    }

    /// <summary>
    /// Negative counts become 0, and the event reports the new total. For example, adding 3 of 'a'
    /// to 'a|2,b|1' stores 5 for 'a' and reports ('a', 5).
    /// </summary>
    public void AddBoost(string boostId, int count)
    {
        Dictionary<string, int> boostsList = new Dictionary<string, int>();

        string getStr = Boosts;

        if (!getStr.IsNullOrEmpty())
        {
            string[] elList = getStr.Split(',');

            foreach (string el in elList)
            {
                string[] elArr = el.Split('|');
                boostsList.Add(elArr[0], Convert.ToInt32(elArr[1]));
            }
        }

        count = Mathf.Max(0, count);

        if (boostsList.ContainsKey(boostId))
        {
            count = (boostsList[boostId] += count);
        }
        else
        {
            boostsList.Add(boostId, count);
        }
        
        StringBuilder sb = new StringBuilder();

        foreach (var el in boostsList)
        {
            sb.Append(el.Key);
            sb.Append('|');
            sb.Append(el.Value);
            sb.Append(',');
        }

        getStr = sb.ToString().TrimEnd(',');

        Boosts = getStr;

        if (OnBoostsChanged != null)
        {
            OnBoostsChanged(boostId, count);
        }
    }

    public int HowManyBoostsIHave(string boostId)
    {
        Dictionary<string, int> boostsList = new Dictionary<string, int>();

        string getStr = Boosts;

        if (!getStr.IsNullOrEmpty())
        {
            string[] elList = getStr.Split(',');

            foreach (string el in elList)
            {
                string[] elArr = el.Split('|');
                boostsList.Add(elArr[0], Convert.ToInt32(elArr[1]));
            }
        }

        return (boostsList.ContainsKey(boostId)) ? boostsList[boostId] : 0;
    }

    /// <summary>
    /// Returns false if the id is absent. Removing at least the held count deletes the entry and
    /// reports 0; otherwise the remainder is reported, so 5 minus 2 reports 3.
    /// </summary>
    public bool RemoveBoost(string boostId, int count)
    {
        Dictionary<string, int> boostsList = new Dictionary<string, int>();

        string getStr = Boosts;

        if (!getStr.IsNullOrEmpty())
        {
            string[] elList = getStr.Split(',');

            foreach (string el in elList)
            {
                string[] elArr = el.Split('|');
                boostsList.Add(elArr[0], Convert.ToInt32(elArr[1]));
            }
        }

        count = Mathf.Max(0, count);

        if (!boostsList.ContainsKey(boostId))
        {
            return false;
        }
        else if (count >= boostsList[boostId])
        {
            count = 0;
            boostsList.Remove(boostId);
        }
        else
        {
            count = (boostsList[boostId] -= count);
        }

        StringBuilder sb = new StringBuilder();

        foreach (var el in boostsList)
        {
            sb.Append(el.Key);
            sb.Append('|');
            sb.Append(el.Value);
            sb.Append(',');
        }

        getStr = sb.ToString().TrimEnd(',');

        Boosts = getStr;

        if (OnBoostsChanged != null)
        {
            OnBoostsChanged(boostId, count);
        }

        return true;
    }

    /// <summary>
    /// Also clears the boosts chosen for the next game.
    /// </summary>
    public void ClearBoosts()
    {
        Boosts = string.Empty;
        BoostsForGame = string.Empty;
    }


    /// <summary>
    /// Chests use the same 'id|count' format as boosts and follow the same parse rules.
    /// </summary>
    private string Chests
    {
        get
        {
            return CurrentPlayer.GetString("chests", string.Empty);
        }

        set
        {
            CurrentPlayer.SetString("chests", value);
        }
    }

    public void ResetChests()
    {
        Chests = string.Empty;
    }

    /// <summary>
    /// Adding 0 still creates an entry with count 0, and HaveChestIds then lists it.
    /// </summary>
    public void AddChest(string chestId, int count)
    {
        Dictionary<string, int> theChestList = new Dictionary<string, int>();

        string getStr = Chests;

        if (!getStr.IsNullOrEmpty())
        {
            string[] elList = getStr.Split(',');

            foreach (string el in elList)
            {
                string[] elArr = el.Split('|');
                theChestList.Add(elArr[0], Convert.ToInt32(elArr[1]));
            }
        }

        count = Mathf.Max(0, count);

        if (theChestList.ContainsKey(chestId))
        {
            count = (theChestList[chestId] += count);
        }
        else
        {
            theChestList.Add(chestId, count);
        }

        StringBuilder sb = new StringBuilder();

        foreach (var el in theChestList)
        {
            sb.Append(el.Key);
            sb.Append('|');
            sb.Append(el.Value);
            sb.Append(',');
        }

        getStr = sb.ToString().TrimEnd(',');

        Chests = getStr;

        if (OnChestsChanged != null)
        {
            OnChestsChanged(chestId, count);
        }
    }

    /// <summary>
    /// Ids in stored order, including entries whose count is 0.
    /// </summary>
    public string[] HaveChestIds
    {
        get
        {
            List<string> resStrList = new List<string>();
            string getStr = Chests;

            if (!getStr.IsNullOrEmpty())
            {
                string[] elList = getStr.Split(',');

                foreach (string el in elList)
                {
                    string[] elArr = el.Split('|');
                    resStrList.Add(elArr[0]);
                }
            }

            return resStrList.ToArray();
        }
    }

    public int HowManyChestsIHave(string chestId)
    {
        Dictionary<string, int> theChestList = new Dictionary<string, int>();

        string getStr = Chests;

        if (!getStr.IsNullOrEmpty())
        {
            string[] elList = getStr.Split(',');

            foreach (string el in elList)
            {
                string[] elArr = el.Split('|');
                theChestList.Add(elArr[0], Convert.ToInt32(elArr[1]));
            }
        }

        return (theChestList.ContainsKey(chestId)) ? theChestList[chestId] : 0;
    }

    /// <summary>
    /// Sums the counts over all chest types.
    /// </summary>
    public int HowManyChestsIHave()
    {
        string getStr = Chests;

        int count = 0;

        if (!getStr.IsNullOrEmpty())
        {
            string[] elList = getStr.Split(',');

            foreach (string el in elList)
            {
                string[] elArr = el.Split('|');
                count += Convert.ToInt32(elArr[1]);
            }
        }

        return count;
    }

    /// <summary>
    /// Same removal rules as RemoveBoost: false if absent, the entry is deleted and 0 reported when
    /// the held count is reached, otherwise the remainder is reported.
    /// </summary>
    public bool RemoveChest(string chestId, int count)
    {
        Dictionary<string, int> theChestList = new Dictionary<string, int>();

        string getStr = Chests;

        if (!getStr.IsNullOrEmpty())
        {
            string[] elList = getStr.Split(',');

            foreach (string el in elList)
            {
                string[] elArr = el.Split('|');
                theChestList.Add(elArr[0], Convert.ToInt32(elArr[1]));
            }
        }

        count = Mathf.Max(0, count);

        if (!theChestList.ContainsKey(chestId))
        {
            return false;
        }
        else if (count >= theChestList[chestId])
        {
            count = 0;
            theChestList.Remove(chestId);
        }
        else
        {
            count = (theChestList[chestId] -= count);
        }

        StringBuilder sb = new StringBuilder();

        foreach (var el in theChestList)
        {
            sb.Append(el.Key);
            sb.Append('|');
            sb.Append(el.Value);
            sb.Append(',');
        }

        getStr = sb.ToString().TrimEnd(',');

        Chests = getStr;

        if (OnChestsChanged != null)
        {
            OnChestsChanged(chestId, count);
        }

        return true;
    }


    /// <summary>
    /// Hero levels start at 1 and hero experience at 0 while unset.
    /// </summary>
    public int GetHeroLevel(HeroType type)
    {
        return CurrentPlayer.GetInt("heroLevel_" + type, 1);
    }

    public int SetHeroLevel(HeroType type, int level)
    {
        CurrentPlayer.SetInt("heroLevel_" + type, level);
        return level;
    }

    public int GetHeroExperienceToNextHeroLevel(HeroType type)
    {
        return GetHeroExperienceToNextHeroLevel(type, GetHeroLevel(type));
    }

    /// <summary>
    /// The hero threshold is quadratic in level: level² × first coefficient + second; with the
    /// defaults 100 and 200, level 3 needs 1100. Only the level argument affects the result.
    /// </summary>
    public int GetHeroExperienceToNextHeroLevel(HeroType type, int level)
    {
        return level * level * heroExperienceFirstCoefficient + heroExperienceSecondCoefficient;
    }

    public int GetHeroExperience(HeroType type)
    {
        return CurrentPlayer.GetInt("heroExperience_" + type, 0);
    }

    public int SetHeroExperience(HeroType type, int experience)
    {
        CurrentPlayer.SetInt("heroExperience_" + type, experience);
        return experience;
    }


    public string MapChests
    {
        get
        {
            return CurrentPlayer.GetString("map_chests", string.Empty);
        }
        set
        {
            CurrentPlayer.SetString("map_chests", value);
        }
    }

    public bool IsAdventureModeCompleted
    {
        get
        {
            return CurrentPlayer.GetBool("isAdventureModeCompleted", false);
        }
    }


    #region INFO

    public int AdventureModeGamesPlayed
    {
        get
        {
            return CurrentPlayer.GetInt("adventureModeGamesPlayed", 0);
        }
    }

    public int AdventureModeGamesWinned
    {
        get
        {
            return CurrentPlayer.GetInt("adventureModeGamesWinned", 0);
        }
    }

    public int AdventureModeGamesLosses
    {
        get
        {
            return CurrentPlayer.GetInt("adventureModeGamesLosses", 0);
        }
    }

    public int MultiplayerModeGamesPlayed
    {
        get
        {
            return CurrentPlayer.GetInt("multiplayerModeGamesPlayed", 0);
        }
    }

    public int MultiplayerModeGamesWinned
    {
        get
        {
            return CurrentPlayer.GetInt("multiplayerModeGamesWinned", 0);
        }
    }

    public int MultiplayerModeGamesLosses
    {
        get
        {
            return CurrentPlayer.GetInt("multiplayerModeGamesLosses", 0);
        }
    }

    public int CooperativeModeGamesPlayed
    {
        get
        {
            return CurrentPlayer.GetInt("cooperativeModeGamesPlayed", 0);
        }
    }

    public int CooperativeModeGamesWinned
    {
        get
        {
            return CurrentPlayer.GetInt("cooperativeModeGamesWinned", 0);
        }
    }

    public int CooperativeModeGamesLosses
    {
        get
        {
            return CurrentPlayer.GetInt("cooperativeModeGamesLosses", 0);
        }
    }

    /// <summary>
    /// Totals include the cooperative counters, which exist only locally.
    /// </summary>
    public int TotalGamesPlayed
    {
        get
        {
            return AdventureModeGamesPlayed + MultiplayerModeGamesPlayed + CooperativeModeGamesPlayed;
        }
    }

    public int TotalGamesWinned
    {
        get
        {
            return AdventureModeGamesWinned + MultiplayerModeGamesWinned + CooperativeModeGamesWinned;
        }
    }

    public int TotalGamesLosses
    {
        get
        {
            return AdventureModeGamesLosses + MultiplayerModeGamesLosses + CooperativeModeGamesLosses;
        }
    }

    /// <summary>
    /// Each branch increases the played count together with the win count; modes other than the
    /// three listed change nothing.
    /// </summary>
    public void WinGame(GameModeEnum mode)
    {
        switch (mode)
        {
            case GameModeEnum.Adventure:
                {
                    CurrentPlayer.SetInt("adventureModeGamesPlayed", AdventureModeGamesPlayed + 1);
                    CurrentPlayer.SetInt("adventureModeGamesWinned", AdventureModeGamesWinned + 1);
                    break;
                }

            case GameModeEnum.Multiplayer:
                {
                    CurrentPlayer.SetInt("multiplayerModeGamesPlayed", MultiplayerModeGamesPlayed + 1);
                    CurrentPlayer.SetInt("multiplayerModeGamesWinned", MultiplayerModeGamesWinned + 1);
                    break;
                }

            case GameModeEnum.Cooperative:
                {
                    CurrentPlayer.SetInt("cooperativeModeGamesPlayed", CooperativeModeGamesPlayed + 1);
                    CurrentPlayer.SetInt("cooperativeModeGamesWinned", CooperativeModeGamesWinned + 1);
                    break;
                }
        }
    }

    /// <summary>
    /// Same as WinGame, but increases the loss count instead.
    /// </summary>
    public void LoseGame(GameModeEnum mode)
    {
        switch (mode)
        {
            case GameModeEnum.Adventure:
                {
                    CurrentPlayer.SetInt("adventureModeGamesPlayed", AdventureModeGamesPlayed + 1);
                    CurrentPlayer.SetInt("adventureModeGamesLosses", AdventureModeGamesLosses + 1);
                    break;
                }

            case GameModeEnum.Multiplayer:
                {
                    CurrentPlayer.SetInt("multiplayerModeGamesPlayed", MultiplayerModeGamesPlayed + 1);
                    CurrentPlayer.SetInt("multiplayerModeGamesLosses", MultiplayerModeGamesLosses + 1);
                    break;
                }

            case GameModeEnum.Cooperative:
                {
                    CurrentPlayer.SetInt("cooperativeModeGamesPlayed", CooperativeModeGamesPlayed + 1);
                    CurrentPlayer.SetInt("cooperativeModeGamesLosses", CooperativeModeGamesLosses + 1);
                    break;
                }
        }
    }

    #endregion


    #region TEMP DATA

    /// <summary>
    /// Defaults when nothing is stored: the Lion hero, Hard difficulty and the SelectedOnly range.
    /// </summary>
    public HeroType LastSelectHero
    {
        get
        {
            return (HeroType)CurrentPlayer.GetInt("lastSelectHero", (int)HeroType.Lion);
        }
        set
        {
            CurrentPlayer.SetInt("lastSelectHero", (int)value);
        }
    }

    public DifficultyEnum LastDifficulty
    {
        get
        {
            return (DifficultyEnum)CurrentPlayer.GetInt("lastDifficultyMode", (int)DifficultyEnum.Hard);
        }
        set
        {
            CurrentPlayer.SetInt("lastDifficultyMode", (int)value);
        }
    }

    public DifficultyRangeEnum LastDifficultyRange
    {
        get
        {
            return (DifficultyRangeEnum)CurrentPlayer.GetInt("lastDifficultyRange", (int)DifficultyRangeEnum.SelectedOnly);
        }
        set
        {
            CurrentPlayer.SetInt("lastDifficultyRange", (int)value);
        }
    }

    public string BoostsForGame
    {
        get
        {
            return CurrentPlayer.GetString("lastBoostsForGame", string.Empty);
        }
        set
        {
            CurrentPlayer.SetString("lastBoostsForGame", value);
        }
    }

    public string LastOpenChest
    {
        get
        {
            return CurrentPlayer.GetString("lastOpenChestContent", string.Empty);
        }
        set
        {
            CurrentPlayer.SetString("lastOpenChestContent", value);
        }
    }

    #endregion


    /// <summary>
    /// The category name is used directly as the key, so it shares the key space with every other
    /// profile field; the default volume is 1.
    /// </summary>
    public float GetVolume(string categoryName)
    {
        return CurrentPlayer.GetFloat(categoryName, 1);
    }

    public void SetVolume(string categoryName, float value)
    {
        CurrentPlayer.SetFloat(categoryName, value);
    }

    /// <summary>
    /// Language is kept in PlayerPrefs, not in the profile, so it is shared across accounts;
    /// SetLanguage does not call PlayerPrefs.Save.
    /// </summary>
    public static string GetLanguage(string defaultValue)
    {
        return PlayerPrefs.GetString("currentLanguage", defaultValue);
    }

    public static void SetLanguage(string language)
    {
        PlayerPrefs.SetString("currentLanguage", language);
    }

    /// <summary>
    /// Stored as 'stars:flag'; the default string '0:False' gives 0 stars and false.
    /// </summary>
    public bool IsCompleteAdventure(out int minGetStarsForAllMode)
    {
        string getStr = CurrentPlayer.GetString("adventureComplete", 0.ToString() + ':' + false.ToString());
        string[] getStrArr = getStr.Split(':');

        minGetStarsForAllMode = Convert.ToInt32(getStrArr[0]);

        return Convert.ToBoolean(getStrArr[1]);
    }

    /// <summary>
    /// Writes, for example, '12:True', because a bool formats as 'True'.
    /// </summary>
    public void CompleteAdventure(int minGetStarsForAllMode)
    {
        CurrentPlayer.SetString("adventureComplete", minGetStarsForAllMode + ":" + true);
    }

    /// <summary>
    /// Clears both the star data and the completion record, then notifies listeners once.
    /// </summary>
    public void ResetAdventureProgress()
    {
        CurrentPlayer.DeleteKey("adventureProgress");
        CurrentPlayer.DeleteKey("adventureComplete");

        if (OnAdventureProgressChanged != null)
        {
            OnAdventureProgressChanged();
        }
    }

    /// <summary>
    /// Progress is 'id:b,b,b' entries joined by '|', and the setter raises
    /// OnAdventureProgressChanged on every write.
    /// </summary>
    private string AdventureProgress
    {
        get
        {
            return CurrentPlayer.GetString("adventureProgress", string.Empty);
        }
        set
        {
            CurrentPlayer.SetString("adventureProgress", value);

            if (OnAdventureProgressChanged != null)
            {
                OnAdventureProgressChanged();
            }
        }
    }

    /// <summary>
    /// Finds the first entry containing id and parses its flags with ToBoolArray; missing or empty
    /// data gives three false flags.
    /// </summary>
    public bool[] GetAdventureStars(string id)
     {
        string[] elList = AdventureProgress.Split('|');

        for (int i = 0; i < elList.Length; i += 1)
        {
            if (elList[i].Contains(id))
            {
                string[] elArr = elList[i].Split(':');

                return (!elArr[1].IsNullOrEmpty())
                    ? elArr[1].Split(',').ToBoolArray()
                    : new bool[] { false, false, false };
            }
        }

        return new bool[] { false, false, false };
    }

    /// <summary>
    /// Merges new stars with stored ones by OR, so a star once earned stays; stored
    /// True,False,False with new False,True,False gives True,True,False. stars must not be longer
    /// than the stored flag array, or currStars[j] throws.
    /// </summary>
    public void SetStarsForStage(string id, bool[] stars)
    {
        List<string> list = new List<string>(AdventureProgress.Split('|'));
        StringBuilder sb = new StringBuilder();
        sb.Append(id);
        sb.Append(':');

        bool[] currStars = GetAdventureStars(id);

        for (int j = 0; j < stars.Length; j += 1)
        {
            sb.Append(stars[j] || currStars[j]);
            sb.Append(',');
        }

        // Replaces every entry containing id, or appends one when none exists.
        if (!list.Exists((a) => a.Contains(id)))
        {
            list.Add(sb.ToString().TrimEnd(','));
        }
        else
        {
            for (int i = 0; i < list.Count; i += 1)
            {
                if (list[i].Contains(id))
                {
                    list[i] = sb.ToString().TrimEnd(',');
                }
            }
        }

        sb = new StringBuilder();

        for (int i = 0; i < list.Count; i += 1)
        {
            sb.Append(list[i]);
            sb.Append('|');
        }

        list.Clear();

        AdventureProgress = sb.ToString().TrimEnd('|');
    }

    /// <summary>
    /// Achievement counters and flags use the caller's key unchanged, in the same store as the
    /// profile fields.
    /// </summary>
    public int GetPropertyAchievements(string key)
    {
        return CurrentPlayer.GetInt(key, 0);
    }

    public void SetPropertyAchievements(string key, int value)
    {
        CurrentPlayer.SetInt(key, value);
    }

    public bool GetAchievementFlag(string id)
    {
        return CurrentPlayer.GetBool(id, false);
    }

    public void SetAchievementFlag(string id, bool value)
    {
        CurrentPlayer.SetBool(id, value);
    }


    #region SAVE ON QUIT

    /// <summary>
    /// Flushes when pausing begins (state is true); resuming does nothing.
    /// </summary>
    private void OnApplicationPause(bool state)
    {
        if (state)
        {
            SaveProfile();
        }
    }

    private void OnApplicationQuit()
    {
        SaveProfile();
    }

    #endregion
}
