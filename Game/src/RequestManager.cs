/*
 * Connects game code to a Socket.IO server in both directions. Public request methods wrap game
 * actions in proto objects and queue them as EmitItems in one static list. Update sends that list
 * through SocketIONetworkConnection.EmitAll, but only on frames when the socket is Open, and it
 * asks for a reconnect while the socket is closed. Incoming server events are bound by name to
 * static handlers whenever the connection's work client changes. Each handler deserialises its
 * payload with ProtoLoader, updates the shared static state (token, login key, game id, settings
 * containers) and raises a matching static event. Each time the connection opens, the saved token
 * is replayed, so a session continues across reconnects.
 */
using System;
using System.Collections.Generic;
using ProtoSerializableClasses;
using UnitySocketIO.Messages;
using UnityEngine;
using UnityDebugging;
using WebSocketSharp;


/// <summary>
/// Its fields, events and server handlers are static, so every caller shares them and they outlive
/// any single instance. The public request methods are instance methods, but they only append to
/// the same static queue.
/// </summary>
public class RequestManager : SingletonMonoBehaviour<RequestManager>
{
    public const string REQUEST_MANAGER_VERSION = "1.0.5";


    public RequestManager() { }


    /// <summary>
    /// An empty string means not authenticated. It is set only from a Success activate or login
    /// result. It is cleared by logout, authentication error, a non-Success result or a login
    /// result with a stale key. ConnectionOpened replays it after every reconnect.
    /// </summary>
    private static string lastRequestToken = string.Empty;
    /// <summary>
    /// Both containers stay null until their property is first read. After that the same object is
    /// kept, and each new game calls Init on it again rather than replacing it.
    /// </summary>
    private static MultiplayerSettingsContainer multiplayerSettings = null;
    private static CooperativeSettingsContainer cooperativeSettings = null;

    /// <summary>
    /// Null means there is no current game. It is set from a runMultiplayerGame or
    /// runCooperativeGame payload and cleared by ResetGameId, which the cancel, win and lose
    /// handlers call.
    /// </summary>
    private static int? gameId = null;
    /// <summary>
    /// Holds the serverTime string from the last startGame message. It is cleared together with the
    /// game id.
    /// </summary>
    private static string startGameServerTime = null;

    /// <summary>
    /// Holds the random key sent with the latest login or hide-login request. A loginResult whose
    /// key does not equal it is treated as stale. It is null until the first login call.
    /// </summary>
    private static string lastLoginRequestKey = null;


    /// <summary>
    /// The ?? assignment creates the container on the first read, so every later read returns that
    /// same object.
    /// </summary>
    public static MultiplayerSettingsContainer MultiplayerSettings
    {
        get { return multiplayerSettings ?? (multiplayerSettings = new MultiplayerSettingsContainer()); }
    }

    public static CooperativeSettingsContainer CooperativeSettings
    {
        get { return cooperativeSettings ?? (cooperativeSettings = new CooperativeSettingsContainer()); }
    }

    /// <summary>
    /// True only when this singleton exists and the connection reports it is connected. Requests
    /// are queued whether or not this is true; it is there for callers to check.
    /// </summary>
    public static bool CanDoRequest { get { return DoesInstanceExist() && SocketIONetworkConnection.IsConnected; } }
    /// <summary>
    /// Checks run in order. If no connection instance exists, or the socket is Closed or Closing,
    /// the result is false. Otherwise it depends only on the saved token. Disconnecting does not
    /// clear the token, so during Connecting after a drop this still returns true until
    /// activateUserResult decides.
    /// </summary>
    public static bool IsLoggedIn
    {
        get
        {
            if (!SocketIONetworkConnection.DoesInstanceExist())
                return false;

            if (
                (SocketIONetworkConnection.ReadyState == WebSocketSharp.WebSocketState.Closed) ||
                (SocketIONetworkConnection.ReadyState == WebSocketSharp.WebSocketState.Closing)
                )
                return false;

            return !lastRequestToken.IsNullOrEmpty();
        }
    }

    public static int? GameId { get { return gameId; } }
    /// <summary>
    /// Clears the id and the start time together. After this call SendCurrentGameId reports -1.
    /// </summary>
    public static void ResetGameId() { gameId = null; startGameServerTime = null; }


    #region Server responses events

    /// <summary>
    /// Each event is raised by its server handler after deserialising, and each raise is
    /// null-checked. A message that arrives with no subscriber is only logged. OnDestroy nulls the
    /// fields, so subscribers are dropped when the manager is destroyed.
    /// </summary>
    public static event Action<InProtoActivateUserResult.ActivateUserResult> OnActivateUserResult;
    public static event Action<InProtoLoginResult.LoginResult> OnLoginResult;
    public static event Action<string> OnAuthenticatonError;

    public static event Action<InProtoUpdatePlayerProfile> OnUpdatePlayerProfile;
    public static event Action<InProtoFriendsProgress.FriendProgress[]> OnFriendsAdventureProgressLoaded;

    public static event Action<string> OnLeaderboardLeagueInfoLoaded;
    public static event Action<ProtoLeaderboardUserInfo[]> OnLeaderboardLoaded;

    public static event Action<InProtoNewOrder> OnNewOrderGetted;

    public static event Action OnRunMultiplayerGame;
    public static event Action OnDoesntFindMultiplayerGame;

    public static event Action OnRunCooperativeGame;
    public static event Action OnDoesntFindCooperativeGame;
    public static event Action<InProtoChatActivity> OnUpdateChatActivity;
    public static event Action<bool> OnGameServerChanged;

    public static event Action<int> OnNeedSpawnMainBase;
    public static event Action<int> OnNeedSpawnMainHero;

    public static event Action<InProtoSpawnAllyHero> OnNeedSpawnAllyHero;
    public static event Action<int> OnNeedDestroyAllyHero;

    public static event Action<InProtoSpawnEnemy> OnNeedSpawnEnemy;
    public static event Action<int> OnNeedDestroyEnemy;

    public static event Action<InProtoSetAttackTarget> OnNeedSetAttackTarget;
    public static event Action<InProtoSetAimOfPersecution> OnNeedSetAimOfPersecution;
    public static event Action<ProtoPersonPosition> OnNeedSetMoveTo;

    public static event Action<InProtoAttackResult> OnAttackResult;
    public static event Action<InProtoSetDamage> OnNeedSetDamage;
    public static event Action<InProtoPlayAttackAnimation> OnNeedPlayAttackAnimation;
    public static event Action<InProtoApplyHeroAbility> OnNeedApplyHeroAbility;

    public static event Action<InProtoAddEffect> OnNeedAddEffect;
    public static event Action<InProtoRemoveEffect> OnNeedRemoveEffect;

    public static event Action OnCancelGame;
    public static event Action OnStartGame;

    public static event Action<InProtoNeedCreatePersonOnMap> OnNeedCreatePersonOnMap;
    public static event Action<InProtoNeedDestroyPersonOnMap> OnNeedDestroyPersonOnMap;
    public static event Action<ProtoPersonPosition[]> OnNeedUpdatePositions;

    public static event Action<InProtoUpdateHealthValue> OnUpdateHealthValue;
    public static event Action<InProtoUpdateManaValue> OnUpdateManaValue;
    public static event Action<InProtoUpdateExperienceValue> OnUpdateExperienceValue;
    public static event Action<InProtoUpdateLevelValue> OnUpdateLevelValue;

    public static event Action<InProtoYouAreWin> OnYouAreWin;
    public static event Action OnYouAreLose;

    public static event Action<string> OnActivateTrouble;

    #endregion


    /// <summary>
    /// Subscribing here means every new work client the connection announces gets the full set of
    /// handlers through InitServerRequests.
    /// </summary>
    protected override void Awake()
    {
        SocketIONetworkConnection.OnWorkClientChanged += InitServerRequests;
        base.Awake();
    }

    /// <summary>
    /// The events are static and outlive this component. Nulling them here stops delegates from a
    /// destroyed scene being invoked through a later instance. Unsubscribing stops a new client
    /// from binding handlers while no manager exists.
    /// </summary>
    protected override void OnDestroy()
    {
        SocketIONetworkConnection.OnWorkClientChanged -= InitServerRequests;

        OnActivateUserResult = null;
        OnLoginResult = null;
        OnAuthenticatonError = null;

        OnUpdatePlayerProfile = null;
        OnFriendsAdventureProgressLoaded = null;

        OnLeaderboardLoaded = null;

        OnNewOrderGetted = null;

        OnRunMultiplayerGame = null;
        OnDoesntFindMultiplayerGame = null;

        OnRunCooperativeGame = null;
        OnDoesntFindCooperativeGame = null;
        OnUpdateChatActivity = null;
        OnGameServerChanged = null;

        OnNeedSpawnMainBase = null;
        OnNeedSpawnMainHero = null;

        OnNeedSpawnAllyHero = null;
        OnNeedDestroyAllyHero = null;

        OnNeedSpawnEnemy = null;
        OnNeedDestroyEnemy = null;

        OnNeedSetAttackTarget = null;
        OnNeedSetAimOfPersecution = null;
        OnNeedSetMoveTo = null;

        OnAttackResult = null;
        OnNeedSetDamage = null;
        OnNeedPlayAttackAnimation = null;
        OnNeedApplyHeroAbility = null;

        OnNeedAddEffect = null;
        OnNeedRemoveEffect = null;

        OnCancelGame = null;
        OnStartGame = null;

        OnNeedCreatePersonOnMap = null;
        OnNeedDestroyPersonOnMap = null;
        OnNeedUpdatePositions = null;

        OnUpdateHealthValue = null;
        OnUpdateManaValue = null;
        OnUpdateExperienceValue = null;
        OnUpdateLevelValue = null;

        OnYouAreWin = null;
        OnYouAreLose = null;

        OnActivateTrouble = null;

        base.OnDestroy();
    }

    /// <summary>
    /// Unity calls this with true when the app goes to the background and false when it returns. It
    /// only queues the notice; the notice is sent on a later Update when the socket is Open.
    /// </summary>
    void OnApplicationPause(bool state)
    {
        ApplicationBackgroundRequest(state);
    }

    /// <summary>
    /// Any requests still queued at quit are dropped rather than emitted.
    /// </summary>
    void OnApplicationQuit()
    {
        emitItems.Clear();
    }

    #region Server responses

    /// <summary>
    /// Called with each new client through OnWorkClientChanged. Event names must match the server's
    /// strings exactly. A server event not bound here never reaches any handler, and "open" is
    /// bound to ConnectionOpened.
    /// </summary>
    void InitServerRequests(UnitySocketIO.Client client)
    {
        client.AddOn("open", ConnectionOpened);

        // General
        client.AddOn("authenticationError", AuthenticationError);
        client.AddOn("activateUserResult", ActivateUserResult);
        client.AddOn("loginResult", LoginRequestResult);
        client.AddOn("updatePlayerProfile", UpdatePlayerProfile);
        client.AddOn("updateFriendsProgress", UpdateFriendsAdventureProgress);

        // giveCurrentGameId is a query from the server. Its handler answers by queueing
        // sendCurrentGameId.
        client.AddOn("giveCurrentGameId", SendCurrentGameId);
        client.AddOn("cancelCurrentGame", CancelCurrentGame);

        client.AddOn("processingNewOrder", NewOrder);

        // Game
        client.AddOn("runMultiplayerGame", RunMultiplayerGame); 
        client.AddOn("fastStartMultiplayerGameFailed", DoesntFindMultiplayerGame); 

        client.AddOn("runCooperativeGame", RunCooperativeGame);
        client.AddOn("fastStartCooperativeGameFailed", DoesntFindCooperativeGame);
        client.AddOn("chatActivity", UpdateChatActivity);
        client.AddOn("setGameServer", UpdateGameServerStatus);

        client.AddOn("needSpawnMainBase", NeedSpawnMainBase);
        client.AddOn("needSpawnMainHero", NeedSpawnMainHero);

        client.AddOn("needSpawnAllyHero", NeedSpawnAllyHero);
        client.AddOn("needDestroyAllyHero", NeedDestroyAllyHero);

        client.AddOn("needSpawnEnemy", NeedSpawnEnemy);
        client.AddOn("needDestroyEnemy", NeedDestroyEnemy);

        client.AddOn("setAttackTarget", NeedSetAttackTarget);
        client.AddOn("setAimOfPersecution", NeedSetAimOfPersecution);
        client.AddOn("moveToDestination", NeedSetMoveTo);

        client.AddOn("attackResult", AttackResult);
        client.AddOn("setDamage", NeedSetDamage);
        client.AddOn("playAttackAnimation", NeedPlayAttackAnimation);
        client.AddOn("applyHeroAbility", NeedApplyHeroAbility);

        client.AddOn("addEffect", NeedAddEffect);
        client.AddOn("removeEffect", NeedRemoveEffect);

        client.AddOn("startGame", StartGame);

        client.AddOn("needCreatePerson", NeedCreatePersonOnMap);
        client.AddOn("needDestroyPerson", NeedDestroyPersonOnMap);
        client.AddOn("needUpdatePositions", NeedUpdatePositions);

        client.AddOn("updateHealthValue", NeedUpdateHealth);
        client.AddOn("updateManaValue", NeedUpdateMana);
        client.AddOn("updateExperienceValue", NeedUpdateExperience);
        client.AddOn("updateLevelValue", NeedUpdateLevel);

        client.AddOn("youAreWin", YouAreWin);
        client.AddOn("youAreLose", YouAreLose);

        client.AddOn("activateTrouble", ActivateTrouble);
    }

    /// <summary>
    /// Runs on every open, including reconnects. It first queues a foreground notice, then, if a
    /// token is saved, an activateUser request with it; both use priority 1. The token is not
    /// cleared here, and the later activateUserResult decides whether it survives.
    /// </summary>
    void ConnectionOpened(IMessage msg)
    {
        ApplicationBackgroundRequest(false);

        if (!lastRequestToken.IsNullOrEmpty())
        {
            ActivateUserRequest(lastRequestToken);
        }
    }




    /// <summary>
    /// Unity's realtimeSinceStartup, in seconds since the app started, read fresh on each access.
    /// It is not scaled by Time.timeScale.
    /// </summary>
    float TimeMarker { get { return Time.realtimeSinceStartup; } }
    #endregion


    #region Requests and Responses

    /// <summary>
    /// This per-frame call is the only place in this class where queued requests are sent.
    /// </summary>
    void Update()
    {
        RequestsProcessing();
    }


    /// <summary>
    /// Requests queued while the socket is not Open stay in emitItems. They reach EmitAll only on a
    /// frame where the state is Open.
    /// </summary>
    void RequestsProcessing()
    {
        if (!SocketIONetworkConnection.DoesInstanceExist())
            return;

        // For a closed or closing socket a reconnect is attempted. A false result ends this frame,
        // and a true result does not by itself mean Open; the next check handles that.
        if ((SocketIONetworkConnection.ReadyState == WebSocketSharp.WebSocketState.Closed) || (SocketIONetworkConnection.ReadyState == WebSocketSharp.WebSocketState.Closing))
        {
            if (!SocketIONetworkConnection.Instance.InitConnect())
                return;
        }

        // Connecting and any other non-Open state leave the queue untouched for a later frame.
        if (SocketIONetworkConnection.ReadyState != WebSocketSharp.WebSocketState.Open)
            return;

        // The whole shared list goes to EmitAll, and which items leave the list is decided there.
        SocketIONetworkConnection.EmitAll(emitItems);
    }


    /// <summary>
    /// Both overloads append without checking for duplicates, so a request made twice is queued
    /// twice. They are static so that static server handlers, such as SendCurrentGameId, can queue
    /// replies.
    /// </summary>
    static void AddEmitRequest(EmitItem item)
    {
        emitItems.Add(item);
    }

    static void AddEmitRequest(string emiteName, object protoObject, int priority)
    {
        emitItems.Add(new EmitItem(emiteName, protoObject, priority));
    }

    /// <summary>
    /// Holds pending outgoing requests shared by all callers. AddEmitRequest fills it, EmitAll
    /// receives it on each Open frame, and OnApplicationQuit empties it.
    /// </summary>
    static List<EmitItem> emitItems = new List<EmitItem>();




    /// <summary>
    /// A state of true means going to the background and is logged as "Down"; false is logged as
    /// "Up". The notice is queued with priority 1.
    /// </summary>
    void ApplicationBackgroundRequest(bool state)
    {
        Debugging.DebugLog("RequestManager class", "ApplicationBackgroundRequest()", state ? "Down" : "Up");
        AddEmitRequest("applicationBackgroundActivity", new OutProtoApplicationBackgroundActivity(state), 1);
    }


    /// <summary>
    /// Sends the saved token together with the device's unique identifier. In this class only
    /// ConnectionOpened calls it.
    /// </summary>
    void ActivateUserRequest(string token)
    {
        Debugging.DebugLog("RequestManager class", "ActivateUserRequest()", "Try activate user");
        AddEmitRequest("activateUser", new OutProtoActivateUser(token, SystemInfo.deviceUniqueIdentifier), 1);
    }




    /// <summary>
    /// The assignment inside the argument list stores a fresh key in lastLoginRequestKey and sends
    /// that same key. This lets LoginRequestResult match the reply to this request.
    /// </summary>
    public void LoginVia4Game(string signInCode, string signature)
    {
        Debugging.DebugLog("RequestManager class", "LoginVia4Game()", "Try login");
        AddEmitRequest("loginVia4Game", new OutProtoLoginVia4Game(signInCode, signature, SystemInfo.deviceUniqueIdentifier, lastLoginRequestKey = Helper.GetRandomKey(4)), 0);
    }

    /// <summary>
    /// Uses the same proto type under a different event name, and it also replaces the key. A
    /// result from an earlier login that arrives after this call is therefore treated as stale.
    /// </summary>
    public void HideLoginVia4Game(string signInCode, string signature)
    {
        Debugging.DebugLog("RequestManager class", "HideLoginVia4Game()", "Try hide login");
        AddEmitRequest("hideLoginVia4Game", new OutProtoLoginVia4Game(signInCode, signature, SystemInfo.deviceUniqueIdentifier, lastLoginRequestKey = Helper.GetRandomKey(4)), 0);
    }

    /// <summary>
    /// The token is cleared before queueing, so IsLoggedIn turns false at once and a reconnect will
    /// not reactivate the session. lastLoginRequestKey is left unchanged.
    /// </summary>
    public void LogoutVia4Game(string signInCode)
    {
        Debugging.DebugLog("RequestManager class", "LogoutVia4Game()", "Logout");
        lastRequestToken = string.Empty;
        AddEmitRequest("logoutVia4Game", new OutProtoLogoutVia4Game(signInCode, SystemInfo.deviceUniqueIdentifier), 0);
    }




    /// <summary>
    /// Works like the other login: stores a new key and sends it with the user id, access token and
    /// device id at priority 0.
    /// </summary>
    public void LoginViaFacebook(string fbUserId, string accessToken)
    {
        Debugging.DebugLog("RequestManager class", "LoginViaFb()", "Try login by", fbUserId);
        AddEmitRequest("loginViaFacebook", new OutProtoLoginViaFacebook(fbUserId, accessToken, SystemInfo.deviceUniqueIdentifier, lastLoginRequestKey = Helper.GetRandomKey(4)), 0);
    }

    /// <summary>
    /// Replaces the key as well, so an earlier login result that arrives later is ignored.
    /// </summary>
    public void HideLoginViaFacebook(string fbUserId, string accessToken)
    {
        Debugging.DebugLog("RequestManager class", "HideLoginViaFb()", "Try hide login by", fbUserId);
        AddEmitRequest("hideLoginViaFacebook", new OutProtoLoginViaFacebook(fbUserId, accessToken, SystemInfo.deviceUniqueIdentifier, lastLoginRequestKey = Helper.GetRandomKey(4)), 0);
    }

    /// <summary>
    /// Clears the token before queueing the logout, as the other logout does.
    /// </summary>
    public void LogoutViaFacebook(string fbUserId)
    {
        Debugging.DebugLog("RequestManager class", "LogoutViaFb()", "Logout by", fbUserId);
        lastRequestToken = string.Empty;
        AddEmitRequest("logoutViaFacebook", new OutProtoLogoutViaFacebook(fbUserId, SystemInfo.deviceUniqueIdentifier), 0);
    }


    /// <summary>
    /// Writes into the caller's dictionary. deviceId, goldReasons and runeReasons overwrite any
    /// keys of the same name, and the caller sees these entries after the call.
    /// </summary>
    public void ChangePlayerProfile(Dictionary<string, object> profileData, ProtoReason[] goldReasons, ProtoReason[] runeReasons)
    {
        profileData["deviceId"] = SystemInfo.deviceUniqueIdentifier;
        profileData["goldReasons"] = goldReasons;
        profileData["runeReasons"] = runeReasons;
        Debugging.DebugLog("RequestManager class", "ChangePlayerProfile()", "Send changed profile");
        AddEmitRequest("profileChanged", new OutProtoPlayerProfileChanged(profileData), 0);
    }

    /// <summary>
    /// Adds only deviceId to the caller's dictionary before queueing it under rewriteProfile.
    /// </summary>
    public void RewritePlayerProfile(Dictionary<string, object> profileData)
    {
        profileData["deviceId"] = SystemInfo.deviceUniqueIdentifier;
        Debugging.DebugLog("RequestManager class", "RewritePlayerProfile()", "Rewrite profile");
        AddEmitRequest("rewriteProfile", new OutProtoPlayerProfileRewrite(profileData), 0);
    }


    /// <summary>
    /// The reply arrives as updateFriendsProgress and is handled by UpdateFriendsAdventureProgress.
    /// </summary>
    public void GetFriendsAdventureProgress(string[] friendIds)
    {
        Debugging.DebugLog("RequestManager class", "GetFriendsAdventureProgress()");
        AddEmitRequest("getFriendsProgress", new OutProtoGetFriendsProgress(friendIds), 0);
    }

    public void GetLeagueLeaderboardInfo()
    {
        Debugging.DebugLog("RequestManager class", "GetLeagueLeaderboardInfo()");
    }

    public void GetLeagueLeaderboard()
    {
        Debugging.DebugLog("RequestManager class", "GetLeagueLeaderboard()");
    }

    public void GetFriendsLeaderboard(string[] friendIds)
    {
        Debugging.DebugLog("RequestManager class", "GetFriendsLeaderboard()");
    }

    public void GetLocalLeaderboard(string country)
    {
        Debugging.DebugLog("RequestManager class", "GetLocalLeaderboard()", "for", country);
    }



    /// <summary>
    /// The token is cleared before the event is raised, so subscribers already see IsLoggedIn as
    /// false.
    /// </summary>
    static void AuthenticationError(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoAuthenticationError>(msg.GetData());
        Debugging.DebugLogWarning("RequestManager class", "AuthenticationError()", "Error", data.message);
        lastRequestToken = string.Empty;

        if (OnAuthenticatonError != null)
            OnAuthenticatonError(data.message);
    }

    /// <summary>
    /// Subscribers receive only the result value; the token is kept here and not passed on.
    /// </summary>
    static void ActivateUserResult(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoActivateUserResult>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "ActivateUserResult()", "Activate user result", data.result);

        // Any result other than Success leaves the token empty, even if the message carries one.
        lastRequestToken = data.result == InProtoActivateUserResult.ActivateUserResult.Success ? data.token : string.Empty;

        if (OnActivateUserResult != null)
            OnActivateUserResult(data.result);
    }

    /// <summary>
    /// When the key does not match, the saved token is cleared and the method returns without
    /// raising OnLoginResult. For example, after a login sends key A and a hide-login sends key B,
    /// a result carrying A clears the token silently. A Success result carrying B stores its token
    /// and raises the event.
    /// </summary>
    static void LoginRequestResult(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoLoginResult>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "LoginRequestResult()", "Login result", data.result);

        if (!data.loginRequestKey.Equals(lastLoginRequestKey))
        {
            lastRequestToken = string.Empty;
            return;
        }

        // The token is kept only for a Success result with the current key.
        lastRequestToken = data.result == InProtoLoginResult.LoginResult.Success ? data.token : string.Empty;

        if (OnLoginResult != null)
            OnLoginResult(data.result);
    }

    /// <summary>
    /// Passes the whole payload to subscribers. The log reads profile.fbId from it.
    /// </summary>
    static void UpdatePlayerProfile(IMessage msg)
    {
        Debug.Log("UpdatePlayerProfile");
        var data = ProtoLoader.Deserialize<InProtoUpdatePlayerProfile>(msg.GetData());
        Debugging.DebugLogWarning("RequestManager class", "UpdatePlayerProfile()", "Update PlayerProfile for user", data.profile.fbId);

        if (OnUpdatePlayerProfile != null)
            OnUpdatePlayerProfile(data);
    }

    /// <summary>
    /// friendsList may be null. It is logged as "null" and passed to subscribers unchanged.
    /// </summary>
    static void UpdateFriendsAdventureProgress(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoFriendsProgress>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "UpdateFriendsProgress()", "Friends count", data.friendsList == null ? "null" : data.friendsList.Length.ToString());

        if (OnFriendsAdventureProgressLoaded != null)
            OnFriendsAdventureProgressLoaded(data.friendsList);
    }




    /// <summary>
    /// Replies with the current game id, or -1 when none is set.
    /// </summary>
    static void SendCurrentGameId(IMessage msg)
    {
        Debugging.DebugLog("RequestManager class", "SendCurrentGameId()", "Send game id" + (GameId ?? -1));
        AddEmitRequest("sendCurrentGameId", new OutProtoCurrentGameId(GameId ?? -1), 0);
    }

    /// <summary>
    /// The id is reset before OnCancelGame is raised, so handlers see GameId as null.
    /// </summary>
    static void CancelCurrentGame(IMessage msg)
    {
        Debugging.DebugLog("RequestManager class", "CancelCurrentGame()", "Server cancel current game with id" + (GameId ?? -1));

        ResetGameId();

        if (OnCancelGame != null)
            OnCancelGame();
    }




    /// <summary>
    /// Confirms delivery of the product that processingNewOrder reported.
    /// </summary>
    public void ConfirmOrder(string productId)
    {
        Debugging.DebugLog("RequestManager class", "ConfirmOrder()", "Confirm order", productId);
        AddEmitRequest("confirmOrder", new OutProtoConfirmOrderDelivery(productId), 0);
    }

    /// <summary>
    /// Passes the full order payload, including productId and quantity, to subscribers.
    /// </summary>
    static void NewOrder(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoNewOrder>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "NewOrder()", "New order getted. Id -", data.productId, ". Quantity -", data.quantity);

        if (OnNewOrderGetted != null)
            OnNewOrderGetted(data);
    }



    #region Server requests. Matchmaking.OneVsOne

    /// <summary>
    /// HeroType is sent as an int. The server answers with runMultiplayerGame or
    /// fastStartMultiplayerGameFailed.
    /// </summary>
    public void FindMultiplayerGame(string userName, int heroLevel, int heroExperience, int heroExperienceToNextLevel, HeroType heroType, int winnedGameCount)
    {
        Debugging.DebugLog("RequestManager class", "FindMultiplayerGame()", "Find game", userName, heroLevel, heroExperience, heroExperienceToNextLevel, heroType, winnedGameCount);
        AddEmitRequest("fastStartMultiplayerGame", new OutProtoFindMultiplayerGame(userName, heroLevel, heroExperience, heroExperienceToNextLevel, (int)heroType, winnedGameCount), 0);
    }

    public void CancelFindMultiplayerGame()
    {
        Debugging.DebugLog("RequestManager class", "CancelFindMultiplayerGame()", "Cancel find game");
        AddEmitRequest("cancelFastStartMultiplayerGame", new OutProtoCancelFindMultiplayerGame(), 0);
    }

    /// <summary>
    /// The game id and MultiplayerSettings are set before the event is raised, so subscribers can
    /// read both.
    /// </summary>
    static void RunMultiplayerGame(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoRunMultiplayerGame>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "RunMultiplayerGame()", "Run game with", data.opponentInfo.userName, data.opponentInfo.heroLevel, (HeroType)data.opponentInfo.heroType, data.opponentInfo.rank, data.opponentInfo.winnedGameCount);
        gameId = data.gameId;
        MultiplayerSettings.Init(data);

        if (OnRunMultiplayerGame != null)
            OnRunMultiplayerGame();
    }

    /// <summary>
    /// Has no payload to read; it only logs and raises the event.
    /// </summary>
    static void DoesntFindMultiplayerGame(IMessage msg)
    {
        Debugging.DebugLog("RequestManager class", "DoesntFindMultiplayerGame()", "Doesn't find multiplayer game");
        if (OnDoesntFindMultiplayerGame != null)
            OnDoesntFindMultiplayerGame();
    }

    #endregion


    #region Server requests. Matchmaking.OneVsFew

    /// <summary>
    /// The cooperative counterpart of FindMultiplayerGame. Its answers arrive as runCooperativeGame
    /// or fastStartCooperativeGameFailed.
    /// </summary>
    public void FindCooperativeGame(string userName, int heroLevel, int heroExperience, int heroExperienceToNextLevel, HeroType heroType, int winnedGameCount)
    {
        Debugging.DebugLog("RequestManager class", "FindCooperativeGame()", "Find game", userName, heroLevel,heroType, winnedGameCount);
        AddEmitRequest("fastStartCooperativeGame", new OutProtoFindCooperativeGame(userName, heroLevel, heroExperience, heroExperienceToNextLevel, (int)heroType, winnedGameCount), 0);
    }

    public void CancelFindCooperativeGame()
    {
        Debugging.DebugLog("RequestManager class", "CancelFindCooperativeGame()", "Cancel find game");
        AddEmitRequest("cancelFastStartCooperativeGame", new OutProtoCancelFindCooperativeGame(), 0);
    }

    /// <summary>
    /// Messages from other players come back through chatActivity and are handled by
    /// UpdateChatActivity.
    /// </summary>
    public void SendChatMessage(string userName, string message)
    {
        Debugging.DebugLog("RequestManager class", "SendChatMessage()", "Send message to chat", message);
        AddEmitRequest("sendChatMessage", new  OutProtoChatMessage(userName, message), 0);
    }

    /// <summary>
    /// Enums go out as ints, and the ability strings are forwarded as given.
    /// </summary>
    public void HeroSpawned(int personId, HeroType heroType, int heroHealth, int heroMana, int heroExperience, int heroLevel, Vector3 position, float moveSpeed, float visualRange, string[] abilityData)
    {
        Debugging.DebugLog("RequestManager class", "HeroSpawned()", "Hero spawned", personId, "heroType", heroType, "level", heroLevel, "position", position, "moveSpeed", moveSpeed, "abilityData", abilityData, "visualRange", visualRange);
        AddEmitRequest("mainHeroSpawned", new OutProtoMainHeroSpawned(personId, (int)heroType, heroHealth, heroMana, heroExperience, heroLevel, position, moveSpeed, 0, abilityData, visualRange), 0);
    }

    /// <summary>
    /// Logs through Debug.LogError but otherwise only queues the notice.
    /// </summary>
    public void HeroDead(int personId)
    {
        Debug.LogError("hero dead " + personId);

        AddEmitRequest("mainHeroIsDead", new OutProtoMainHeroIsDead(personId), 0);
    }

    public void EnemyDead(int personId)
    {
        Debugging.DebugLog("RequestManager class", "EnemyDead()", "Enemy dead", personId);
        AddEmitRequest("enemyIsDead", new OutProtoEnemyIsDead(personId), 0);
    }

    /// <summary>
    /// Both target changes send a person id and a target id under different event names.
    /// </summary>
    public void ChangeAttackTarget(int personId, int targetId)
    {
        Debugging.DebugLog("RequestManager class", "ChangeAttackTarget()", "Set new attack target", targetId, "for", personId);
        AddEmitRequest("attackTargetChanged", new OutProtoAttackTargetChanged(personId, targetId), 0);
    }

    public void ChangeAimOfPersecution(int personId, int targetId)
    {
        Debugging.DebugLog("RequestManager class", "ChangeAimOfPersecution()", "Set new aim of persecution", targetId, "for", personId);
        AddEmitRequest("aimOfPersecutionChanged", new OutProtoAimOfPersecutionChanged(personId, targetId), 0);
    }

    /// <summary>
    /// The whole ProtoPersonPosition, including position and move speed, is wrapped and sent.
    /// </summary>
    public void UpdateMoveTo(ProtoPersonPosition destination)
    {
        Debugging.DebugLog("RequestManager class", "UpdateMoveToDestination()", "New destination for", destination.personId, (Vector3)destination.position, destination.moveSpeed);
        AddEmitRequest("moveDestinationChanged", new OutProtoMoveDestination(destination), 0);
    }

    /// <summary>
    /// The Color is passed to the proto constructor together with the message text.
    /// </summary>
    public void AttackHitDone(int personId, string message, Color color)
    {
        Debugging.DebugLog("RequestManager class", "AttackHitDone()", "Attack hit done for", personId, "message", message);
        AddEmitRequest("attackHitResult", new OutProtoAttackHitResult(personId, message, color), 0);
    }

    /// <summary>
    /// damageType is sent as a plain int next to the float amount.
    /// </summary>
    public void SendDamage(int aggressorId, int targetId, int damageType, float amount)
    {
        Debugging.DebugLog("RequestManager class", "SendDamage()", "Send damage for", targetId, "from", aggressorId);
        AddEmitRequest("applyDamage", new OutProtoSendDamage(aggressorId, targetId, damageType, amount), 0);
    }

    /// <summary>
    /// AttackTypeEnum is cast to int for sending, in both this method and HeroUseAbility.
    /// </summary>
    public void RunAttackAnimation(int personId, AttackTypeEnum attackType)
    {
        Debugging.DebugLog("RequestManager class", "RunAttackAnimation()", "Run attack animation for", personId, "attackType", attackType);
        AddEmitRequest("runAttackAnimation", new OutProtoPlayAttackAnimation(personId, (int)attackType), 0);
    }

    public void HeroUseAbility(int personId, AttackTypeEnum attackType)
    {
        Debugging.DebugLog("RequestManager class", "HeroUseAbility()", "Hero", personId, "use ability", attackType);
        AddEmitRequest("heroUseAbility", new OutProtoHeroUseAbility(personId, (int)attackType), 0);
    }

    /// <summary>
    /// Effects are identified by an int id, both when activated and when deactivated.
    /// </summary>
    public void ActivateEffect(int personId, int effectId)
    {
        Debugging.DebugLog("RequestManager class", "ActivateEffect()", "Activate effect", effectId, "to", personId);
        AddEmitRequest("effectActivated", new OutProtoAddEffect(personId, effectId), 0);
    }

    public void DeactivateEffect(int personId, int effectId)
    {
        Debugging.DebugLog("RequestManager class", "DeactivateEffect()", "Deactivate effect", effectId, "from", personId);
        AddEmitRequest("effecDeactivated", new OutProtoRemoveEffect(personId, effectId), 0);
    }




    /// <summary>
    /// Init runs before the log call because the log reads Allies and Opponents from the container.
    /// It also runs before the event, so subscribers see the new game's settings.
    /// </summary>
    static void RunCooperativeGame(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoRunCooperativeGame>(msg.GetData());
        gameId = data.gameId;
        CooperativeSettings.Init(data);
        Debugging.DebugLog("RequestManager class", "RunCooperativeGame()", "Run game with", CooperativeSettings.Allies.Length, "allies", CooperativeSettings.Opponents.Length, "opponents, I is game server -", data.isGameServer);

        if (OnRunCooperativeGame != null)
            OnRunCooperativeGame();
    }

    static void DoesntFindCooperativeGame(IMessage msg)
    {
        Debugging.DebugLog("RequestManager class", "DoesntFindCooperativeGame()", "Doesn't find cooperative game");
        if (OnDoesntFindCooperativeGame != null)
            OnDoesntFindCooperativeGame();
    }

    /// <summary>
    /// The message is stored in CooperativeSettings before the event is raised, so the container
    /// records it even when nobody is subscribed.
    /// </summary>
    static void UpdateChatActivity(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoChatActivity>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "UpdateChatActivity()", "Get message", data.message, "from", data.userName);
        CooperativeSettings.AddChatActivity(data);
        if (OnUpdateChatActivity != null)
            OnUpdateChatActivity(data);
    }

    /// <summary>
    /// The status is stored in CooperativeSettings, then raised as a bool.
    /// </summary>
    static void UpdateGameServerStatus(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoGameServerStatus>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "UpdateGameServer()", "I'm game server?", data.status);
        CooperativeSettings.UpdateGameServer(data);
        if (OnGameServerChanged != null)
            OnGameServerChanged(data.status);
    }




    /// <summary>
    /// Only the unique person id is passed on for the base and the main hero.
    /// </summary>
    static void NeedSpawnMainBase(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoSpawnMainBase>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "NeedSpawnMainBase()", "Altar created", data.uniquePersonId);
        if (OnNeedSpawnMainBase != null)
            OnNeedSpawnMainBase(data.uniquePersonId);
    }

    static void NeedSpawnMainHero(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoSpawnMainHero>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "NeedSpawnMainHero()", "Need spawn main hero", data.uniquePersonId);
        if (OnNeedSpawnMainHero != null)
            OnNeedSpawnMainHero(data.uniquePersonId);
    }




    /// <summary>
    /// Ally spawns pass the full payload, while ally destroys pass only the person id.
    /// </summary>
    static void NeedSpawnAllyHero(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoSpawnAllyHero>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "NeedSpawnAllyHero()", "Need spawn ally hero", data.uniquePersonId, (HeroType)data.heroType);
        if (OnNeedSpawnAllyHero != null)
            OnNeedSpawnAllyHero(data);
    }

    static void NeedDestroyAllyHero(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoDestroyAllyHero>(msg.GetData());
        Debug.LogError("need destroy ally " + data.personId);
        if (OnNeedDestroyAllyHero != null)
            OnNeedDestroyAllyHero(data.personId);
    }




    /// <summary>
    /// Enemy spawns pass the full payload, including enemyData and parametersCoef. Enemy destroys
    /// pass only the person id.
    /// </summary>
    static void NeedSpawnEnemy(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoSpawnEnemy>(msg.GetData());

        Debugging.DebugLog("RequestManager class", "NeedSpawnEnemy()", "Need spawn enemy", data.enemyData, "coef", data.parametersCoef);

        if (OnNeedSpawnEnemy != null)
            OnNeedSpawnEnemy(data);
    }

    static void NeedDestroyEnemy(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoDestroyEnemy>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "NeedDestroyEnemy()", "Need destroy enemy", data.personId);
        if (OnNeedDestroyEnemy != null)
            OnNeedDestroyEnemy(data.personId);
    }




    /// <summary>
    /// These three handlers forward targeting and movement orders. Attack targets and aims pass the
    /// whole payload, and moves pass only the destination.
    /// </summary>
    static void NeedSetAttackTarget(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoSetAttackTarget>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "NeedSetAttackTarget()", "Need set attack target for", data.personId, "target", data.targetId);
        if (OnNeedSetAttackTarget != null)
            OnNeedSetAttackTarget(data);
    }

    static void NeedSetAimOfPersecution(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoSetAimOfPersecution>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "NeedSetAimOfPersecution()", "Need set aim of persecution for", data.personId, "target", data.targetId);
        if (OnNeedSetAimOfPersecution != null)
            OnNeedSetAimOfPersecution(data);
    }

    static void NeedSetMoveTo(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoSetMoveTo>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "NeedSetMoveTo()", "Need set aim of persecution for", data.destination.personId, "position", (Vector3)data.destination.position);
        if (OnNeedSetMoveTo != null)
            OnNeedSetMoveTo(data.destination);
    }




    /// <summary>
    /// These combat handlers forward their deserialised payloads unchanged.
    /// </summary>
    static void AttackResult(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoAttackResult>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "AttackResult()", "Attack result for", data.personId, "message", data.message);
        if (OnAttackResult != null)
            OnAttackResult(data);
    }

    static void NeedSetDamage(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoSetDamage>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "NeedSetDamage()", "Set damage for", data.targetId, "type", data.amount);
        if (OnNeedSetDamage != null)
            OnNeedSetDamage(data);
    }

    static void NeedPlayAttackAnimation(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoPlayAttackAnimation>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "NeedPlayAttackAnimation()", "Play attack animation for", data.personId, "attackType", data.attackType);
        if (OnNeedPlayAttackAnimation != null)
            OnNeedPlayAttackAnimation(data);
    }

    static void NeedApplyHeroAbility(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoApplyHeroAbility>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "NeedApplyHeroAbility()", "Apply hero ability for", data.personId, "attackType", data.attackType);
        if (OnNeedApplyHeroAbility != null)
            OnNeedApplyHeroAbility(data);
    }




    /// <summary>
    /// Effect handlers forward the payload, which carries personId and effectId.
    /// </summary>
    static void NeedAddEffect(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoAddEffect>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "NeedAddEffect()", "Add effect for", data.personId, "id", data.effectId);
        if (OnNeedAddEffect != null)
            OnNeedAddEffect(data);
    }

    static void NeedRemoveEffect(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoRemoveEffect>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "NeedRemoveEffect()", "Remove effect for", data.personId, "id", data.effectId);
        if (OnNeedRemoveEffect != null)
            OnNeedRemoveEffect(data);
    }

    /// <summary>
    /// Sends the gameId argument, not the stored static field.
    /// </summary>
    public void ReadyToStart(int gameId)
    {
        Debugging.DebugLog("RequestManager class", "ReadyToStart()", "I am ready to start game");
        AddEmitRequest("readyToStartGame", new OutProtoReadyToStart(gameId), 0);
    }




    /// <summary>
    /// personType travels as an int and is cast to PersonType only for the log.
    /// </summary>
    public void CreatePersonOnMap(int personId, int personType, Vector3 spawnPosition)
    {
        Debugging.DebugLog("RequestManager class", "CreatePersonOnMap()", "I create person", personId, "type", (PersonType)personType, "position", spawnPosition);
        AddEmitRequest("personCreated", new OutProtoPersonCreatedOnMap(personId, personType, spawnPosition), 0);
    }

    public void DestroyPersonOnMap(int personId)
    {
        Debugging.DebugLog("RequestManager class", "DestroyPersonOnMap()", "I destroy person", personId);
        AddEmitRequest("personDestroyed", new OutProtoPersonDestroyedOnMap(personId), 0);
    }




    /// <summary>
    /// Sends a whole batch of positions as one request.
    /// </summary>
    public void UpdatePositions(ProtoPersonPosition[] positions)
    {
        AddEmitRequest("positionsChanged", new OutProtoPositionsChanged(positions), 0);
    }




    /// <summary>
    /// Sends the current and maximum health values.
    /// </summary>
    public void ChangeHealth(int personId, int currentValue, int maxValue)
    {
        Debugging.DebugLog("RequestManager class", "ChangeHealth()", "I change health", personId, "to", currentValue);
        AddEmitRequest("healthValueChanged", new OutProtoHealthValueChanged(personId, currentValue, maxValue), 0);
    }

    public void ChangeMana(int personId, int currentValue, int maxValue)
    {
        Debugging.DebugLog("RequestManager class", "ChangeMana()", "I change mana", personId, "to", currentValue);
        AddEmitRequest("manaValueChanged", new OutProtoManaValueChanged(personId, currentValue, maxValue), 0);
    }

    /// <summary>
    /// The third value is the experience needed, not a maximum.
    /// </summary>
    public void ChangeExperience(int personId, int currentValue, int needValue)
    {
        Debugging.DebugLog("RequestManager class", "ChangeExperience()", "I change experience", personId, "to", currentValue, "need"+ needValue);
        AddEmitRequest("experienceValueChanged", new OutProtoExperienceValueChanged(personId, currentValue, needValue), 0);
    }

    public void ChangeLevel(int personId, int currentValue)
    {
        Debugging.DebugLog("RequestManager class", "ChangeMana()", "I change level", personId, "to", currentValue);
        AddEmitRequest("levelValueChanged", new OutProtoLevelValueChanged(personId, currentValue), 0);
    }




    /// <summary>
    /// The time stamp is taken when the request is queued, not when it is sent. Like the other
    /// session-end requests, it uses priority 1.
    /// </summary>
    public void BaseDestroyed(ProtoLogInfo[] logDump)
    {
        Debugging.DebugLog("RequestManager class", "BaseDestroyed()", "Base destroyed");
        AddEmitRequest("baseHasBeenDestroyed", new OutProtoBaseHasBeenDestroyed(TimeMarker, logDump), 1);
    }

    /// <summary>
    /// Carries only a time stamp.
    /// </summary>
    public void GameSessionLeave()
    {
        Debugging.DebugLog("RequestManager class", "GameSessionLeave()", "I'm leave");
        AddEmitRequest("gameSessionLeave", new OutProtoGameSessionLeave(TimeMarker), 1);
    }

    public void GameSessionComplete(ProtoLogInfo[] logDump)
    {
        Debugging.DebugLog("RequestManager class", "GameSessionCompleteRequest()", "I'm done");
        AddEmitRequest("gameSessionComplete", new OutProtoGameSessionComplete(TimeMarker, logDump), 1);
    }

    /// <summary>
    /// Shares its name with the static server handler ActivateTrouble(IMessage); C# picks between
    /// them by parameter type.
    /// </summary>
    public void ActivateTrouble(string troubleId)
    {
        Debugging.DebugLog("RequestManager class", "ActivateTrouble()", "I have activate trouble", troubleId, "for my opponent");
        AddEmitRequest("tryActivateTrouble", new OutProtoActivateTrouble(TimeMarker, troubleId), 0);
    }

    #endregion




    #region Logger

    /// <summary>
    /// Each Log method reads TimeMarker once, so the value it returns equals the one sent in the
    /// request.
    /// </summary>
    public float LogStartGameSession()
    {
        var timeMarker = TimeMarker;
        Debugging.DebugLog("RequestManager class", "LogStartGameSession()", "Game session started");
        AddEmitRequest("logStartGameSession", new OutProtoLogStartGameSession(timeMarker), 1);
        return timeMarker;
    }

    /// <summary>
    /// Sends the wave id and enemy count with the time stamp.
    /// </summary>
    public float LogStartEnemyWave(int waveId, int enemyCount)
    {
        var timeMarker = TimeMarker;
        Debugging.DebugLog("RequestManager class", "LogStartEnemyWave()", "Wave", waveId, "started");
        AddEmitRequest("logStartEnemyWave", new OutProtoLogStartEnemyWave(timeMarker, waveId, enemyCount), 1);
        return timeMarker;
    }

    /// <summary>
    /// Pairs with LogStartEnemyWave through the wave id.
    /// </summary>
    public float LogEndEnemyWave(int waveId)
    {
        var timeMarker = TimeMarker;
        Debugging.DebugLog("RequestManager class", "LogEndEnemyWave()", "Wave", waveId, "ended");
        AddEmitRequest("logEndEnemyWave", new OutProtoLogEndEnemyWave(timeMarker, waveId), 1);
        return timeMarker;
    }

    /// <summary>
    /// Sends the spawning enemy's wave id with the time stamp.
    /// </summary>
    public float LogSpawnEnemy(int waveId)
    {
        var timeMarker = TimeMarker;
        Debugging.DebugLog("RequestManager class", "LogSpawnEnemy()", "Enemy from wave", waveId, "spawned");
        AddEmitRequest("logSpawnEnemy", new OutProtoLogSpawnEnemy(timeMarker, waveId), 1);
        return timeMarker;
    }

    /// <summary>
    /// Sends the killed enemy's wave id with the time stamp.
    /// </summary>
    public float LogKillEnemy(int waveId)
    {
        var timeMarker = TimeMarker;
        Debugging.DebugLog("RequestManager class", "LogKillEnemy()", "Enemy from wave", waveId, "killed");
        AddEmitRequest("logKillEnemy", new OutProtoLogKillEnemy(timeMarker, waveId), 1);
        return timeMarker;
    }

    /// <summary>
    /// Sends only the time stamp.
    /// </summary>
    public float LogKillHero()
    {
        var timeMarker = TimeMarker;
        Debugging.DebugLog("RequestManager class", "LogKillHero()", "Hero dead");
        AddEmitRequest("logKillHero", new OutProtoLogKillHero(timeMarker), 1);
        return timeMarker;
    }

    #endregion




    /// <summary>
    /// Stores the server time string until ResetGameId clears it, then raises OnStartGame with no
    /// arguments.
    /// </summary>
    static void StartGame(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoStartGame>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "StartGame()", "Game started", data.serverTime);
        startGameServerTime = data.serverTime;

        if (OnStartGame != null)
            OnStartGame();
    }


    /// <summary>
    /// The person type and position are cast only for the log; subscribers receive the raw payload.
    /// </summary>
    static void NeedCreatePersonOnMap(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoNeedCreatePersonOnMap>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "NeedCreatePersonOnMap()", "Need create", (PersonType)data.personType, data.personId, (Vector3)data.spawnPosition, "on map");  
        if (OnNeedCreatePersonOnMap != null)
            OnNeedCreatePersonOnMap(data);
    }

    /// <summary>
    /// Subscribers receive the whole payload, not only the person id.
    /// </summary>
    static void NeedDestroyPersonOnMap(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoNeedDestroyPersonOnMap>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "NeedDestroyPersonOnMap()", "Need destroy", data.personId, "from map");
        if (OnNeedDestroyPersonOnMap != null)
            OnNeedDestroyPersonOnMap(data);
    }

    /// <summary>
    /// Has no log line. It passes the position list straight to subscribers.
    /// </summary>
    static void NeedUpdatePositions(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoNeedUpdatePositions>(msg.GetData());
        if (OnNeedUpdatePositions != null)
            OnNeedUpdatePositions(data.personPositionList);
    }

    /// <summary>
    /// Health, mana, experience and level updates each forward their payload.
    /// </summary>
    static void NeedUpdateHealth(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoUpdateHealthValue>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "NeedUpdateHealth()", "Update health at person", data.personId, "to", data.currentValue);
        if (OnUpdateHealthValue != null)
            OnUpdateHealthValue(data);
    }

    static void NeedUpdateMana(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoUpdateManaValue>(msg.GetData());
        Debugging.DebugLogWarning("RequestManager class", "NeedUpdateMana()", "Update mana at person", data.personId, "to", data.currentValue);
        if (OnUpdateManaValue != null)
            OnUpdateManaValue(data);
    }

    static void NeedUpdateExperience(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoUpdateExperienceValue>(msg.GetData());
        Debugging.DebugLogWarning("RequestManager class", "NeedUpdateExperience()", "Update experience at person", data.personId, "to", data.currentValue);
        if (OnUpdateExperienceValue != null)
            OnUpdateExperienceValue(data);
    }

    static void NeedUpdateLevel(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoUpdateLevelValue>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "NeedUpdateLevel()", "Update level at person", data.personId, "to", data.currentValue);
        if (OnUpdateLevelValue != null)
            OnUpdateLevelValue(data);
    }

    /// <summary>
    /// The game id is reset before the event is raised. Rank data reaches subscribers through the
    /// payload.
    /// </summary>
    static void YouAreWin(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoYouAreWin>(msg.GetData());
        Debugging.DebugLogWarning("RequestManager class", "YouAreWin()", "You are WIN!", data.currentMultiplayerRank, data.rankRatePercent, data.percentToNextRank);
        ResetGameId();
        if (OnYouAreWin != null)
            OnYouAreWin(data);
    }

    /// <summary>
    /// Reads no payload; it resets the game id and raises the event.
    /// </summary>
    static void YouAreLose(IMessage msg)
    {
        Debugging.DebugLogWarning("RequestManager class", "YouAreLose()", "You are LOSE!");
        ResetGameId();
        if (OnYouAreLose != null)
            OnYouAreLose();
    }

    /// <summary>
    /// Passes only the trouble id to subscribers.
    /// </summary>
    static void ActivateTrouble(IMessage msg)
    {
        var data = ProtoLoader.Deserialize<InProtoActivateTrouble>(msg.GetData());
        Debugging.DebugLog("RequestManager class", "ActivateTrouble()", "Ups! You have a problem", data.troubleId);
        if (OnActivateTrouble != null)
            OnActivateTrouble(data.troubleId);
    }

    #endregion
}
