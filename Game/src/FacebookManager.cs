/*
 * Wraps the Facebook SDK in one static facade hosted by a scene singleton. It initializes and
 * activates the SDK and logs users in: interactively, with publish permissions, or silently when
 * PlayerPrefs holds a cached login. After every successful login it pulls the profile, the user's
 * own picture and the app scores through Graph API GET calls. Results are kept in static fields
 * (profile, myPicture, userPictures, scores) and announced through static events, so callers read
 * the properties once the matching event fires. The profile load chains into a location request,
 * and the score load chains into picture requests for listed users with no cached picture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Facebook;
using Facebook.MiniJSON;
using UnityDebugging;
using UnityEngine;

/// <summary>
/// Lifetime comes from SingletonMonoBehaviour, and all state and API are static. The instance is
/// used only for its inspector settings and to host coroutines, so URL builders and picture
/// downloads need Instance to exist.
/// </summary>
public class FacebookManager : SingletonMonoBehaviour<FacebookManager> {

	#region Constants

	/// <summary>
	/// These strings are sent by SendEvent as the "state" and "result" parameters of the EVENT_NAME
	/// analytics event.
	/// </summary>
	private const string LOGIN_STATE = "Login";
	private const string LOGOUT_STATE = "Logout";
	private const string RESULT_SUCCESSFUL = "Successful";
	private const string RESULT_FAILED = "Failed";
	private const string EVENT_NAME = "Login to FaceBook";

	#endregion

	#region Inspector

	/// <summary>
	/// Requested picture size in pixels, truncated to int in URLs. The friend picture fields in the
	/// profile query raise each side to at least 64, so (32,128) becomes width 64 and height 128.
	/// </summary>
	[SerializeField] private Vector2 pictureSize = new Vector2(128, 128);
	/// <summary>
	/// Friend cap for the profile query, raised there to at least 1, so 0 or a negative value
	/// becomes 1.
	/// </summary>
	[SerializeField] private int loadFriendsDataLimit = 100;
	/// <summary>
	/// User cap inserted into the scores query as is, with no clamping.
	/// </summary>
	[SerializeField] private int loadUsersScoreDataLimit = 20;

	#endregion

	/// <summary>
	/// Prevents a second FB.Init while one is pending; Initialized clears it.
	/// </summary>
	private static bool initializationProcessing = false;
	/// <summary>
	/// True from an FB.Login call until its callback runs; it blocks concurrent logins and the
	/// silent relogin in CheckLoginStatus.
	/// </summary>
	private static bool loginProcessing = false;
	/// <summary>
	/// Set while a screenshot is captured and uploaded; ScreenshotLoaded clears it.
	/// </summary>
	private static bool screenshotProcessing = false;
	/// <summary>
	/// Normalized subset of the Graph profile, rebuilt on each successful profile load and null
	/// before that. city and country are merged in later by the location request.
	/// </summary>
	private static Dictionary<string, object> profile;
	private static Texture myPicture;
	/// <summary>
	/// Picture cache keyed by user id, shared by own, friend and score-user pictures; entries are
	/// replaced, never removed.
	/// </summary>
	private static Dictionary<string, Texture> userPictures = new Dictionary<string, Texture>();
	/// <summary>
	/// Score entries as parsed JSON dictionaries, sorted by score descending; null until the first
	/// successful load.
	/// </summary>
	private static List<object> scores;
	/// <summary>
	/// Ids with a picture request in progress. LoadFriendPicture and LoadUserPicture return early
	/// for an id already here, and the download callbacks remove the id when they finish or fail.
	/// </summary>
	private static List<string> loadPictureGETRequestPool = new List<string>();
	/// <summary>
	/// Place given to the last TryLogin, reported with the login analytics event in LoginDone.
	/// </summary>
	private static string loginPlace;
	/// <summary>
	/// Static, so ActivateApp runs its body only once, however many instances wake.
	/// </summary>
	private static bool appActivated;
    /// <summary>
    /// Events are static with no sender; results reach subscribers only as arguments or through the
    /// static properties.
    /// </summary>
    public static event System.Action<string> OnLoginSuccessful;
	public static event System.Action OnLoginFailed;
	public static event System.Action<string> OnLoginForPublishSuccessful;
	public static event System.Action OnLoginForPublishFailed;
	public static event System.Action OnLoginStatusChanged;
	public static event System.Action<Texture> OnMyPictureLoadSuccessful;
	public static event System.Action<string> OnMyPictureLoadFailed;
	public static event System.Action<string, Texture> OnUserPictureLoadSuccessful;
	public static event System.Action<string, string> OnUserPictureLoadFailed;
	public static event System.Action<string, Texture> OnFriendPictureLoadSuccessful;
	public static event System.Action<string> OnFriendPictureLoadFailed;
	public static event System.Action<Dictionary<string, object>> OnProfileLoadSuccessful;
	public static event System.Action<string> OnProfileLoadFailed;
	public static event System.Action<Dictionary<string, object>> OnMyLocationLoadSuccessful;
	public static event System.Action<string> OnMyLocationLoadFailed;
	public static event System.Action<List<object>> OnScoresLoadSuccessful;
	public static event System.Action<string> OnScoresLoadFailed;
	public static event System.Action<string> OnAppRequestSended;
	public static event System.Action<string> OnAppRequestCanceled;
	public static event System.Action OnScreenshotLoadSuccessful;
	public static event System.Action<string> OnScreenshotLoadFailed;
    public static event System.Action OnPermissionsStatesLoadSuccessful;
    public static event System.Action<string> OnPermissionsStatesLoadFailed;

	/// <summary>
	/// ActivateApp is guarded by appActivated, so a later instance's Awake does not start
	/// initialization again.
	/// </summary>
	protected override void Awake() {
		ActivateApp();
		base.Awake();
	}

	/// <summary>
	/// Drops subscribers when the singleton is destroyed, so callbacks that arrive later do not
	/// reach handlers from a torn-down scene.
	/// </summary>
	protected override void OnDestroy() {
        OnLoginSuccessful = null;
        OnLoginFailed = null;
        OnLoginForPublishSuccessful = null;
		OnLoginForPublishFailed = null;
		OnLoginStatusChanged = null;
		OnMyPictureLoadSuccessful = null;
		OnMyPictureLoadFailed = null;
		OnUserPictureLoadSuccessful = null;
		OnUserPictureLoadFailed = null;
		OnFriendPictureLoadSuccessful = null;
		OnFriendPictureLoadFailed = null;
        OnProfileLoadSuccessful = null;
        OnProfileLoadFailed = null;
		OnScoresLoadSuccessful = null;
		OnScoresLoadFailed = null;
		OnAppRequestSended = null;
		OnAppRequestCanceled = null;
		OnScreenshotLoadSuccessful = null;
		OnScreenshotLoadFailed = null;
        OnPermissionsStatesLoadSuccessful = null;
        OnPermissionsStatesLoadFailed = null;
        base.OnDestroy();
	}

	// Properties

	public static bool IsLoginProcessing { get { return loginProcessing; } }

	/// <summary>
	/// Read live from the SDK, not cached here.
	/// </summary>
	public static bool IsLoggedIn { get { return FB.IsLoggedIn; } }

	/// <summary>
	/// Written by UpdateLastLoginData and left alone by ResetLastLoginData, so it survives logout
	/// and picks the permission set for the next silent relogin.
	/// </summary>
	public static bool IsLastLoginWithPublishPermission { get { return PlayerPrefs.GetInt("lastLoginWithPublishPermission", 0) > 0; } }

	public static bool IsProfileLoaded { get { return profile != null; } }

	/// <summary>
	/// locationId is set by ProfileDataLoaded only when the response had a location object.
	/// </summary>
	public static bool CanGetLocationData { get { return IsProfileLoaded && profile.ContainsKey("locationId"); } }

	public static bool IsMyPictureLoaded { get { return myPicture != null; } }

	public static bool IsScoresLoaded { get { return scores != null; } }

	/// <summary>
	/// null when logged out, so callers must handle a missing id.
	/// </summary>
	public static string MyUserId { get { return (FB.IsLoggedIn) ? FB.UserId : null; } }

	/// <summary>
	/// The profile string getters return an empty string when there is no profile or no such key.
	/// </summary>
	public static string MyUserFirstName { get { return (profile != null && profile.ContainsKey("first_name")) ? profile["first_name"].ToString() : string.Empty; } }

	public static string MyUserLastName { get { return (profile != null && profile.ContainsKey("last_name")) ? profile["last_name"].ToString() : string.Empty; } }

	public static string MyGender { get { return (profile != null && profile.ContainsKey("gender")) ? profile["gender"].ToString() : string.Empty; } }

	public static string MyBirthday { get { return (profile != null && profile.ContainsKey("birthday")) ? profile["birthday"].ToString() : string.Empty; } }

	public static string MyEmail { get { return (profile != null && profile.ContainsKey("email")) ? profile["email"].ToString() : string.Empty; } }

	public static string MyLocale { get { return (profile != null && profile.ContainsKey("locale")) ? profile["locale"].ToString() : string.Empty; } }

	/// <summary>
	/// city and country arrive only through MyLocationDataLoaded, after the profile itself has
	/// loaded.
	/// </summary>
	public static string MyLocationCity { get { return (profile != null && profile.ContainsKey("city")) ? profile["city"].ToString() : string.Empty; } }

	public static string MyLocationCountry { get { return (profile != null && profile.ContainsKey("country")) ? profile["country"].ToString() : string.Empty; } }

	/// <summary>
	/// Friend ids in profile order with duplicates dropped, or an empty array when there is no
	/// profile or no friends list. List.Contains makes this quadratic in the number of friends.
	/// </summary>
	public static string[] MyFriends {
		get {
			var result = new List<string>();
			if (profile != null && profile.ContainsKey("friends")) {
				var friendsData = (List<object>)profile["friends"];
				foreach (var friendData in friendsData) {
					var friendId = (friendData as Dictionary<string, object>)["id"].ToString();
					if (!result.Contains(friendId)) {
						result.Add(friendId);
					}
				}
			}
			return result.ToArray();
		}
	}

	/// <summary>
	/// Same walk over invitable_friends. UserProfileURL does not request that field, so this is
	/// empty unless the response carries the key anyway.
	/// </summary>
	public static string[] MyInvitableFriends {
		get {
			var result = new List<string>();
			if (profile != null && profile.ContainsKey("invitable_friends")) {
				var friendsData = (List<object>)profile["invitable_friends"];
				foreach (var friendData in friendsData) {
					var friendId = (friendData as Dictionary<string, object>)["id"].ToString();
					if (!result.Contains(friendId)) {
						result.Add(friendId);
					}
				}
			}
			return result.ToArray();
		}
	}

	/// <summary>
	/// These return the shared objects themselves, so a caller that edits them changes the
	/// manager's state.
	/// </summary>
	public static Dictionary<string, object> Profile { get { return profile; } }

	public static Texture MyLoadedPicture { get { return myPicture; } }

	public static Dictionary<string, Texture> UserLoadedPictures { get { return userPictures; } }

	/// <summary>
	/// Returns null for an id with no cached picture.
	/// </summary>
	public static Texture GetLoadedPicture(string userId) { return (userPictures.ContainsKey(userId)) ? userPictures[userId] : null; }

	public static List<object> Scores { get { return scores; } }

	// Public methods

    public static void LoadProfile() {
        if (FB.IsLoggedIn) {
	        // The result goes to ProfileDataLoaded, which in turn starts LoadMyLocation.
	        CustomGETRequestAPI(UserProfileURL("me"), ProfileDataLoaded);
	        Debugging.DebugLog("FacebookManager", "LoadProfile()", "Get user profile request for", FB.UserId);
        }
	}

    public static void LoadMyLocation() {
        // Does nothing until a profile with locationId is loaded.
        if (FB.IsLoggedIn && CanGetLocationData) {
	        CustomGETRequestAPI(LocationURL((string)(profile["locationId"])), MyLocationDataLoaded);
	        Debugging.DebugLog("FacebookManager", "LoadMyLocation()", "Get user location request for", FB.UserId);
        }
	}

	public static void LoadMyPicture() {
		if (FB.IsLoggedIn) {
			// Marks the own id as in flight; the error branch of MyPictureDataLoaded or a
			// successful MyPictureLoaded removes it.
			loadPictureGETRequestPool.Add(FB.UserId);
			CustomGETRequestAPI(UserPictureURL("me"), MyPictureDataLoaded);
	        Debugging.DebugLog("FacebookManager", "LoadMyPicture()", "Get user picture request for", FB.UserId);
		}
	}

	public static void LoadScores() {
		if (FB.IsLoggedIn) {
			// ScoresDataLoaded stores, sorts and publishes the result.
			CustomGETRequestAPI(ScoresURL, ScoresDataLoaded);
			Debugging.DebugLog("FacebookManager", "LoadScores()", "Get scores for app", FB.AppId);
		}
	}
    /// <summary>
    /// Sends the same GET as LoadScores, so its effect is a scores reload handled by
    /// ScoresDataLoaded.
    /// </summary>
    public static void PostProgress() {
        if (FB.IsLoggedIn) {
            CustomGETRequestAPI(ScoresURL, ScoresDataLoaded);
            Debugging.DebugLog("FacebookManager", "PostProgress()", "Get scores for app");
        }
    }
	/// <summary>
	/// If the SDK is already initialized, activation and the login check happen now. Otherwise
	/// FB.Init is started and Initialized does both when it completes.
	/// </summary>
	public static void ActivateApp() {
		if (appActivated)
			return;
		appActivated = true;
		if (FB.IsInitialized) {
			FB.ActivateApp();
			CheckLoginStatus();
		} else {
			if (!initializationProcessing) {
                initializationProcessing = true;
				FB.Init(Initialized, Hided);
			}
		}
	}
	
	/// <summary>
	/// Starts initialization without touching appActivated. It shares initializationProcessing with
	/// ActivateApp, so at most one FB.Init is pending.
	/// </summary>
	public static void Init() {
		if (!FB.IsInitialized) {
			if (!initializationProcessing) {
                initializationProcessing = true;
				FB.Init(Initialized, Hided);
			}
		}
	}

	public static bool IsInitialized { get { return FB.IsInitialized; } }

	// Private methods

	private static void Initialized() {
        // Callback of FB.Init. The pending flag is cleared first, then activation, the start
        // analytics event and the login restore follow.
        initializationProcessing = false;
		FB.ActivateApp();
        AnalyticsManager.LogEvent("Start application", null, AnalyticsPlugins.Both);
		CheckLoginStatus();
	}

	/// <summary>
	/// Visibility callback passed to FB.Init; it is only logged.
	/// </summary>
	private static void Hided(bool isShow) {
		Debugging.DebugLog("FacebookManager", "Hided()", "Application", (isShow) ? "showed" : "hided");
	}

	/// <summary>
	/// Returns true only when the SDK already has a session, which is handled as a restored login:
	/// hidden server login, data loads and events. With no session but a cached login id, it starts
	/// a silent FB.Login using the last permission set and returns false; the outcome arrives in
	/// HideLoginDone or HideLoginForPublishDone.
	/// </summary>
	private static bool CheckLoginStatus() {
		if (FB.IsInitialized) {
            if (FB.IsLoggedIn) {
				// A session already exists, so any in-progress login flag is stale.
				loginProcessing = false;
				PlayersManager.InitializeByFbId(FB.UserId, true);
				RequestManager.Instance.HideLoginViaFacebook(FB.UserId, FB.AccessToken);
                LoadData();
                if (OnLoginSuccessful != null)
                    OnLoginSuccessful(FB.UserId);
                if (OnLoginStatusChanged != null)
                    OnLoginStatusChanged();
                return true;
            } else {
				if (!loginProcessing) {
					// Only users who logged in before are logged in again without a prompt; others
					// wait for TryLogin.
					if (IsLoginedBefor) {
						loginProcessing = true;
						if (IsLastLoginWithPublishPermission) {
							FB.Login("public_profile,email,user_friends,read_friendlists,publish_actions", HideLoginForPublishDone);
						} else {
							FB.Login("public_profile,email,user_friends", HideLoginDone);
						}
						Debugging.DebugLog("FacebookManager", "CheckLoginStatus()", "Restore login hide start");
					}
				}
            }
		}
		return false;
	}

	/// <summary>
	/// True after any successful login until TryLogout or HideLogout clears cachedLoginId.
	/// </summary>
	private static bool IsLoginedBefor {
		get {
			return PlayerPrefs.HasKey("cachedLoginId");
		}
	}

	/// <summary>
	/// Persists the session after a successful login. The expiry goes through DateTime.ToString, so
	/// its text follows the current culture, and PlayerPrefs.Save flushes it at once.
	/// </summary>
	private static void UpdateLastLoginData(string fbId, string token, DateTime tokenExpiresAt, bool loginForPublish) {
		PlayerPrefs.SetString("cachedLoginId", fbId);
		PlayerPrefs.SetString("cachedLoginToken", token);
		PlayerPrefs.SetString("cachedLoginTokenExpiresAt", tokenExpiresAt.ToString());
		PlayerPrefs.SetInt("lastLoginWithPublishPermission", loginForPublish ? 1 : 0);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Removing cachedLoginId stops silent relogins; the publish flag is kept.
	/// </summary>
	private static void ResetLastLoginData() {
		PlayerPrefs.DeleteKey("cachedLoginId");
		PlayerPrefs.DeleteKey("cachedLoginToken");
		PlayerPrefs.DeleteKey("cachedLoginTokenExpiresAt");
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Returns false when the SDK is not initialized or a login is already running. When already
	/// logged in, the success path runs synchronously, using the publish variant if the last login
	/// had publish permission. Otherwise an interactive login starts and ends in LoginDone.
	/// </summary>
	public static bool TryLogin(string place) {
		loginPlace = place;
		if (FB.IsInitialized) {
			if (FB.IsLoggedIn) {
				if (IsLastLoginWithPublishPermission) {
					AlreadyLoginForPublishDone();
				} else {
	                AlreadyLoginDone();
	            }
	            return true;
	        } else {
	            if (!loginProcessing) {
					loginProcessing = true;
	                FB.Login("public_profile,email,user_friends", LoginDone);
					Debugging.DebugLog("FacebookManager", "TryLogin()", "Start login");
	                return true;
	            }
	        }
	    }
	    return false;
	}

	/// <summary>
	/// Reuses the current session. Unlike LoginDone, it neither rewrites the cached login data nor
	/// sends the login analytics event.
	/// </summary>
	private static void AlreadyLoginDone() {
		PlayersManager.InitializeByFbId(FB.UserId, false);
		RequestManager.Instance.LoginViaFacebook(FB.UserId, FB.AccessToken);
		LoadData();
		if (OnLoginSuccessful != null)
			OnLoginSuccessful(FB.UserId);
		if (OnLoginStatusChanged != null)
			OnLoginStatusChanged();
	}

	/// <summary>
	/// Callback of an interactive login. Success is judged by FB.IsLoggedIn, not by result.Error,
	/// so an error text alone is only logged. OnLoginStatusChanged fires last for both outcomes.
	/// </summary>
	private static void LoginDone(FBResult result) {
		if (result != null && !result.Error.IsNullOrEmpty()) {
			Debugging.DebugLog("FacebookManager", "LoginDone()", "Error:", result.Error);
		}
		// Cleared before branching, so handlers raised below may start another login.
		loginProcessing = false;
		if (FB.IsLoggedIn) {
			// The cache is written before the server login and data loads, so a later launch can
			// restore the session even if those steps fail.
			UpdateLastLoginData(FB.UserId, FB.AccessToken, FB.AccessTokenExpiresAt, false);
			PlayersManager.InitializeByFbId(FB.UserId, false);
			RequestManager.Instance.LoginViaFacebook(FB.UserId, FB.AccessToken);
			LoadData();
			if (OnLoginSuccessful != null)
				OnLoginSuccessful(FB.UserId);
		} else {
			Debugging.DebugLog("FacebookManager", "LoginDone()", "Login failed");
			if (OnLoginFailed != null)
				OnLoginFailed();
		}
		// Uses the place stored by TryLogin: TryLogin("menu") followed by success sends state
		// Login, place menu, result Successful.
		SendEvent(loginPlace, LOGIN_STATE, (FB.IsLoggedIn) ? RESULT_SUCCESSFUL: RESULT_FAILED);
		if (OnLoginStatusChanged != null)
			OnLoginStatusChanged();
	}

	/// <summary>
	/// Silent-relogin counterpart of LoginDone: it uses the hidden server login and sends no
	/// analytics event.
	/// </summary>
	private static void HideLoginDone(FBResult result) {
		if (result != null && !result.Error.IsNullOrEmpty()) {
			Debugging.DebugLog("FacebookManager", "HideLoginDone()", "Error:", result.Error);
		}
		loginProcessing = false;
		if (FB.IsLoggedIn) {
			UpdateLastLoginData(FB.UserId, FB.AccessToken, FB.AccessTokenExpiresAt, false);
			PlayersManager.InitializeByFbId(FB.UserId, false);
			RequestManager.Instance.HideLoginViaFacebook(FB.UserId, FB.AccessToken);
			LoadData();
			if (OnLoginSuccessful != null)
				OnLoginSuccessful(FB.UserId);
		} else {
			Debugging.DebugLog("FacebookManager", "HideLoginDone()", "Hide login failed");
			if (OnLoginFailed != null)
				OnLoginFailed();
		}
		if (OnLoginStatusChanged != null)
			OnLoginStatusChanged();
	}

	/// <summary>
	/// Same flow as TryLogin but with the extended permission set and LoginForPublishDone, and
	/// loginPlace is left unchanged. When already logged in without publish permission, it takes
	/// AlreadyLoginDone, so OnLoginSuccessful fires rather than OnLoginForPublishSuccessful.
	/// </summary>
	public static bool TryLoginForPublish() {
		if (FB.IsInitialized) {
			if (FB.IsLoggedIn) {
				if (IsLastLoginWithPublishPermission) {
					AlreadyLoginForPublishDone();
				} else {
	                AlreadyLoginDone();
	            }
				return true;
	        } else {
	            if (!loginProcessing) {
					loginProcessing = true;
	                FB.Login("public_profile,email,user_friends,read_friendlists,publish_actions", LoginForPublishDone);
					Debugging.DebugLog("FacebookManager", "TryLoginForPublish()", "Start login for publish");
	                return true;
	            }
	        }
	    }
	    return false;
	}

	/// <summary>
	/// Publish-flavoured reuse of an existing session; it raises OnLoginForPublishSuccessful.
	/// </summary>
	private static void AlreadyLoginForPublishDone() {
		PlayersManager.InitializeByFbId(FB.UserId, false);
		RequestManager.Instance.LoginViaFacebook(FB.UserId, FB.AccessToken);
		LoadData();
		if (OnLoginForPublishSuccessful != null)
			OnLoginForPublishSuccessful(FB.UserId);
		if (OnLoginStatusChanged != null)
			OnLoginStatusChanged();
	}

	/// <summary>
	/// On success it caches the publish permission as true, which makes later silent relogins and
	/// TryLogin calls take the publish variant.
	/// </summary>
	private static void LoginForPublishDone(FBResult result) {
		if (!result.Error.IsNullOrEmpty()) {
			Debugging.DebugLog("FacebookManager", "LoginForPublishDone()", "Error:", result.Error);
		}
		loginProcessing = false;
		if (FB.IsLoggedIn) {
			UpdateLastLoginData(FB.UserId, FB.AccessToken, FB.AccessTokenExpiresAt, true);
			PlayersManager.InitializeByFbId(FB.UserId, false);
			RequestManager.Instance.LoginViaFacebook(FB.UserId, FB.AccessToken);
			LoadData();
			if (OnLoginForPublishSuccessful != null)
				OnLoginForPublishSuccessful(FB.UserId);
		} else {
			Debugging.DebugLog("FacebookManager", "LoginForPublishDone()", "Login for publish failed");
			if (OnLoginForPublishFailed != null)
				OnLoginForPublishFailed();
		}
		if (OnLoginStatusChanged != null)
			OnLoginStatusChanged();
	}

	/// <summary>
	/// Silent relogin with publish permissions; it mirrors LoginForPublishDone but uses the hidden
	/// server login.
	/// </summary>
	private static void HideLoginForPublishDone(FBResult result) {
		if (!result.Error.IsNullOrEmpty()) {
			Debugging.DebugLog("FacebookManager", "HideLoginForPublishDone()", "Error:", result.Error);
		}
		loginProcessing = false;
		if (FB.IsLoggedIn) {
			UpdateLastLoginData(FB.UserId, FB.AccessToken, FB.AccessTokenExpiresAt, true);
			PlayersManager.InitializeByFbId(FB.UserId, false);
			RequestManager.Instance.HideLoginViaFacebook(FB.UserId, FB.AccessToken);
			LoadData();
			if (OnLoginForPublishSuccessful != null)
				OnLoginForPublishSuccessful(FB.UserId);
		} else {
			Debugging.DebugLog("FacebookManager", "HideLoginForPublishDone()", "Hide login for publish failed");
			if (OnLoginForPublishFailed != null)
				OnLoginForPublishFailed();
		}
		if (OnLoginStatusChanged != null)
			OnLoginStatusChanged();
	}

	/// <summary>
	/// Clears the cached login first, even with no session, so no silent relogin follows. With a
	/// session, the profile and the logout are sent to the server while FB.UserId is still valid,
	/// then the SDK logs out and the player is reset to defaults. Returns false when the SDK is not
	/// initialized or not logged in.
	/// </summary>
	public static bool TryLogout(string place) {
		ResetLastLoginData();
	    if (FB.IsInitialized) {
            if (FB.IsLoggedIn) {
	            Debugging.DebugLog("FacebookManager", "Logout()", "Logout user", FB.UserId);
				PlayersManager.Instance.SendProfile();
				RequestManager.Instance.LogoutViaFacebook(FB.UserId);
                FB.Logout();
				SendEvent(place, LOGOUT_STATE, RESULT_SUCCESSFUL);
				PlayersManager.InitializeByDefault();
	            if (OnLoginStatusChanged != null)
	                OnLoginStatusChanged();
				return true;
	        }
	    }
		return false;
	}
	/// <summary>
	/// Quiet logout: no profile upload, no analytics event and no player reset.
	/// </summary>
	public static bool HideLogout() {
		ResetLastLoginData();
	    if (FB.IsInitialized) {
            if (FB.IsLoggedIn) {
	            Debugging.DebugLog("FacebookManager", "HideLogout()", "Logout user", FB.UserId);
				RequestManager.Instance.LogoutViaFacebook(FB.UserId);
                FB.Logout();
	            if (OnLoginStatusChanged != null)
	                OnLoginStatusChanged();
				return true;
	        }
	    }
		return false;
	}

	/// <summary>
	/// Requests the permission list but discards the payload; subscribers learn only success or the
	/// error text.
	/// </summary>
	public static void GetPermissions() {
		CustomGETRequestAPI("/me/permissions", delegate(FBResult result) {
			if (!result.Error.IsNullOrEmpty()) {
				Debugging.DebugLog("FacebookManager", "getPermissions lambda", "Error:", result.Error);
				if (OnPermissionsStatesLoadFailed != null)
					OnPermissionsStatesLoadFailed(result.Error);
				return;
			}
			if (OnPermissionsStatesLoadSuccessful != null)
				OnPermissionsStatesLoadSuccessful();
		});
	}

	/// <summary>
	/// Logs one analytics event carrying state, place and result to both analytics plugins.
	/// </summary>
	private static void SendEvent(string place, string state = LOGIN_STATE, string result = RESULT_SUCCESSFUL) {
		var parameters = new Dictionary<string, object> {
			{ "state", state },
			{ "place", place },
			{ "result", result }
		};
		AnalyticsManager.LogEvent(EVENT_NAME, parameters, AnalyticsPlugins.Both);
	}

	/// <summary>
	/// Runs on every successful login path. It fires three independent requests whose callbacks may
	/// arrive in any order.
	/// </summary>
	private static void LoadData() {
		Debugging.DebugLog("FacebookManager", "LoggedIn()", "Login successful for user", FB.UserId);
		LoadProfile();
        LoadMyPicture();
		LoadScores();
	}

	/// <summary>
	/// redirect=false makes the response JSON holding data.url rather than the image. With "me" and
	/// pictureSize (128,128) this builds
	/// /me/picture?g&amp;width=128&amp;height=128&amp;redirect=false.
	/// </summary>
	private static string UserPictureURL(string userId) {
		var stringBuilder = new StringBuilder();
		stringBuilder.Append(string.Format("/{0}", userId));
		stringBuilder.Append(string.Format("/picture?g&width={0}&height={1}&redirect=false", (int)Instance.pictureSize.x, (int)Instance.pictureSize.y));
		return stringBuilder.ToString();
	}

	/// <summary>
	/// A location id of 123 gives /v2.0/123?fields=location; MyLocationDataLoaded reads city and
	/// country from that object.
	/// </summary>
	private static string LocationURL(string locationId) {
		var stringBuilder = new StringBuilder();
		stringBuilder.Append("/v2.0");
		stringBuilder.Append(string.Format("/{0}", locationId));
		stringBuilder.Append("?fields=");
		stringBuilder.Append("location");
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Profile query with a nested friends edge capped at loadFriendsDataLimit (at least 1). Each
	/// friend carries names, gender, id and a picture of at least 64 pixels per side. With the
	/// defaults, the tail reads
	/// friends.limit(100).fields(first_name,last_name,gender,id,picture.width(128).height(128)).
	/// </summary>
	private static string UserProfileURL(string userId) {
		var stringBuilder = new StringBuilder();
		stringBuilder.Append("/v2.0");
		stringBuilder.Append(string.Format("/{0}", userId));
		stringBuilder.Append("?fields=");
		stringBuilder.Append("id,");
		stringBuilder.Append("first_name,");
		stringBuilder.Append("last_name,");
		stringBuilder.Append("gender,");
		stringBuilder.Append("birthday,");
		stringBuilder.Append("email,");
		stringBuilder.Append("hometown,");
		stringBuilder.Append("location,");
		stringBuilder.Append("locale,");
		stringBuilder.Append(string.Format("friends.limit({0}).fields(", Mathf.Max(1, Instance.loadFriendsDataLimit)));
		stringBuilder.Append("first_name,");
		stringBuilder.Append("last_name,");
		stringBuilder.Append("gender,");
		stringBuilder.Append("id,");
		stringBuilder.Append(string.Format("picture.width({0}).height({1})", Mathf.Max(64, (int)Instance.pictureSize.x), Mathf.Max(64, (int)Instance.pictureSize.y)));
		stringBuilder.Append(")");
		return stringBuilder.ToString();
	}

	/// <summary>
	/// With the default limit of 20 this gives /app/scores?fields=score,user.limit(20).
	/// </summary>
	private static string ScoresURL { get { return string.Format("/app/scores?fields=score,user.limit({0})", (int)Instance.loadUsersScoreDataLimit); } }

	/// <summary>
	/// Thin wrappers so that Graph calls here pass an explicit HTTP method to FB.API.
	/// </summary>
	private static void CustomGETRequestAPI(string url, FacebookDelegate callback = null, Dictionary<string, string> data = null) {
		FB.API(url, HttpMethod.GET, callback, data);
	}

	private static void CustomPOSTRequestAPI(string url, FacebookDelegate callback = null, Dictionary<string, string> data = null) {
		FB.API(url, HttpMethod.POST, callback, data);
	}

    /// <summary>
    /// On error, the previous profile is kept and OnProfileLoadFailed is raised. On success,
    /// profile becomes a new dictionary that copies only known keys: names are trimmed, hometown
    /// and location are reduced to their ids, and friend lists to their data arrays.
    /// OnProfileLoadSuccessful fires before LoadMyLocation, so city and country come later with
    /// OnMyLocationLoadSuccessful.
    /// </summary>
    private static void ProfileDataLoaded(FBResult result) {
        if (!result.Error.IsNullOrEmpty()) {
	        Debugging.DebugLogError("FacebookManager", "ProfileDataLoaded( result )", "Error:", result.Error);
            if (OnProfileLoadFailed != null)
                OnProfileLoadFailed(result.Error);
            return;
		}
		profile = new Dictionary<string, object>();
		var profileData = Json.Deserialize(result.Text) as Dictionary<string, object>;
        if (profileData.ContainsKey("first_name"))
            profile["first_name"] = profileData["first_name"].ToString().Trim();
        if (profileData.ContainsKey("last_name"))
            profile["last_name"] = profileData["last_name"].ToString().Trim();
        if (profileData.ContainsKey("gender"))
            profile["gender"] = profileData["gender"];
        if (profileData.ContainsKey("birthday"))
            profile["birthday"] = profileData["birthday"];
        if (profileData.ContainsKey("email"))
            profile["email"] = profileData["email"];
        if (profileData.ContainsKey("hometown"))
            profile["hometownId"] = ((Dictionary<string, object>)profileData["hometown"])["id"].ToString();
        if (profileData.ContainsKey("location"))
            profile["locationId"] = ((Dictionary<string, object>)profileData["location"])["id"].ToString();
        if (profileData.ContainsKey("locale"))
            profile["locale"] = profileData["locale"];
        if (profileData.ContainsKey("invitable_friends"))
            profile["invitable_friends"] = ((Dictionary<string, object>)profileData["invitable_friends"])["data"];
        if (profileData.ContainsKey("friends"))
            profile["friends"] = ((Dictionary<string, object>)profileData["friends"])["data"];
		Debugging.DebugLog("FacebookManager", "ProfileDataLoaded( result )", 
            "Profile loaded for", 
            (profile.ContainsKey("first_name")) ? profile["first_name"] : null, 
            (profile.ContainsKey("last_name")) ? profile["last_name"] : null, 
            (profile.ContainsKey("gender")) ? profile["gender"] : null, 
            (profile.ContainsKey("birthday")) ? profile["birthday"] : null, 
            (profile.ContainsKey("email")) ? profile["email"] : null, 
            (profile.ContainsKey("hometownId")) ? profile["hometownId"] : null, 
            (profile.ContainsKey("locationId")) ? profile["locationId"] : null, 
            (profile.ContainsKey("locale")) ? profile["locale"] : null, 
            (profile.ContainsKey("friends")) ? "friends count " + ((List<object>)profile["friends"]).Count : null, 
            (profile.ContainsKey("invitable_friends")) ? "invitable friends count " + ((List<object>)profile["invitable_friends"]).Count : null);
        if (OnProfileLoadSuccessful != null)
            OnProfileLoadSuccessful(profile);
        // Starts the location request only when locationId was stored above.
        LoadMyLocation();
    }

    /// <summary>
    /// Merges city and country into the existing profile dictionary instead of replacing it, then
    /// passes the whole profile to subscribers.
    /// </summary>
    private static void MyLocationDataLoaded(FBResult result) {
        if (!result.Error.IsNullOrEmpty()) {
	        Debugging.DebugLogError("FacebookManager", "MyLocationDataLoaded( result )", "Error:", result.Error);
            if (OnMyLocationLoadFailed != null)
                OnMyLocationLoadFailed(result.Error);
            return;
		}
		var locationData = Json.Deserialize(result.Text) as Dictionary<string, object>;
		locationData = locationData["location"] as Dictionary<string, object>;
		if (locationData.ContainsKey("city"))
			profile["city"] = locationData["city"].ToString().Trim();
		if (locationData.ContainsKey("country")) {
			profile["country"] = locationData["country"].ToString().Trim();
            // The country is also handed to PlayersManager.
            PlayersManager.LocationCountry = profile["country"].ToString();
        }
		Debugging.DebugLog("FacebookManager", "MyLocationDataLoaded( result )", 
            "Location loaded", 
            (profile.ContainsKey("city")) ? profile["city"] : null, 
            (profile.ContainsKey("country")) ? profile["country"] : null);
        if (OnMyLocationLoadSuccessful != null)
            OnMyLocationLoadSuccessful(profile);
    }

	/// <summary>
	/// First stage of the own-picture load. The Graph response's data.url is downloaded by
	/// LoadPictureURL into MyPictureLoaded, and on error the own id leaves the in-flight pool.
	/// </summary>
	private static void MyPictureDataLoaded(FBResult result) {
		if (!result.Error.IsNullOrEmpty()) {
			Debugging.DebugLogError("FacebookManager", "MyPictureDataLoaded( result )", "Error:", result.Error);
			if (OnMyPictureLoadFailed != null)
				OnMyPictureLoadFailed(result.Error);
			loadPictureGETRequestPool.Remove(FB.UserId);
			return;
		}
		var pictureData = Json.Deserialize(result.Text) as Dictionary<string, object>;
		pictureData = pictureData["data"] as Dictionary<string, object>;
		if (pictureData.ContainsKey("url")) {
			Debugging.DebugLog("FacebookManager", "MyPictureDataLoaded( result )", "Start load my pictire from", pictureData["url"]);
			LoadPictureURL((string)pictureData["url"], MyPictureLoaded);
		}
	}

	/// <summary>
	/// The coroutine runs on the singleton Instance, so it stops if that object is destroyed.
	/// </summary>
	private static void LoadPictureURL(string url, System.Action<Texture> callback) {
		Instance.StartCoroutine(LoadPictureEnumerator(url, callback));
	}

	/// <summary>
	/// The callback gets null when WWW reports an error, otherwise the decoded texture.
	/// </summary>
	private static IEnumerator LoadPictureEnumerator(string url, System.Action<Texture> callback) {
		var www = new WWW(url);
		yield return www;
		callback((www.error.IsNullOrEmpty()) ? www.texture : null);
	}

	/// <summary>
	/// A null texture restarts from the Graph request, not just the download, so a fresh URL is
	/// fetched while the own id stays in the pool. A loaded picture is stored both in myPicture and
	/// in userPictures under the own id.
	/// </summary>
	private static void MyPictureLoaded(Texture picture) {
		if (picture == null) {
	        Debugging.DebugLog("FacebookManager", "MyPictureLoaded( texture )", "My picture does't load, try again");
			CustomGETRequestAPI(UserPictureURL("me"), MyPictureDataLoaded);
			return;
        }
        myPicture = picture;
		if (!userPictures.ContainsKey(FB.UserId)) {
			userPictures.Add(FB.UserId, picture);
		} else {
			userPictures[FB.UserId] = picture;
		}
		Debugging.DebugLog("FacebookManager", "MyPictureLoaded( texture )", "My picture loaded");
        if (OnMyPictureLoadSuccessful != null)
            OnMyPictureLoadSuccessful(picture);
		loadPictureGETRequestPool.Remove(FB.UserId);
	}

	/// <summary>
	/// POSTs the score as a string form field; the callback may be null.
	/// </summary>
	public static void SendMyScore(int score, FacebookDelegate callback = null) {
		if (FB.IsLoggedIn) {
	        Debugging.DebugLog("FacebookManager", "SendMyScore( scorem, callback )", "Send my score", score);
			CustomPOSTRequestAPI("/me/scores", callback, new Dictionary<string, string>() { {"score", score.ToString()} });
		}
	}

	/// <summary>
	/// Finds a friend's picture URL in the cached profile, invitable_friends first and then
	/// friends, and downloads it. No Graph call is made, so this works only after a profile load
	/// that included picture data. An id already in flight returns at once.
	/// </summary>
	public static void LoadFriendPicture(string friendId) {
		if (loadPictureGETRequestPool.Contains(friendId))
			return;
		loadPictureGETRequestPool.Add(friendId);
		if (profile != null) {
			string pictureURL = string.Empty;
			if (profile.ContainsKey("invitable_friends")) {
				var friendsData = (List<object>)profile["invitable_friends"];
				if (friendsData.Count > 0) {
					foreach (var friendData in friendsData) {
						var friendDataDictionary = (Dictionary<string, object>)friendData;
						if (friendId.Equals(friendDataDictionary["id"].ToString())) {
							// Each friend entry holds the URL at picture.data.url, the shape
							// requested by the picture field in UserProfileURL.
							pictureURL = ((Dictionary<string, object>)(((Dictionary<string, object>)(friendDataDictionary["picture"]))["data"]))["url"].ToString();
							break;
						}
					}
				}
			}
			// Friends are searched only when invitable_friends gave no URL.
			if (pictureURL.IsNullOrEmpty() && profile.ContainsKey("friends")) {
				var friendsData = (List<object>)profile["friends"];
				if (friendsData.Count > 0) {
					foreach (var friendData in friendsData) {
						var friendDataDictionary = (Dictionary<string, object>)friendData;
						if (friendId.Equals(friendDataDictionary["id"].ToString())) {
							pictureURL = ((Dictionary<string, object>)(((Dictionary<string, object>)(friendDataDictionary["picture"]))["data"]))["url"].ToString();
							break;
						}
					}
				}
			}
			if (!pictureURL.IsNullOrEmpty()) {
				Debugging.DebugLog("FacebookManager", "LoadFriendPicture( friendId )", "Start load user", friendId, "pictire from", pictureURL);
				// A failed download is only logged; OnFriendPictureLoadFailed fires only when no
				// URL was found.
				LoadPictureURL(pictureURL, delegate(Texture picture) {
	                if (picture == null) {
				        Debugging.DebugLog("FacebookManager", "userPictureLoaded lambda", "User", friendId, "picture does't load");
						loadPictureGETRequestPool.Remove(friendId);
						return;
					}
					if (!userPictures.ContainsKey(friendId)) {
						userPictures.Add(friendId, picture);
					} else {
						userPictures[friendId] = picture;
					}
					Debugging.DebugLog("FacebookManager", "userPictureLoaded lambda", "User", friendId, "picture loaded");
					if (OnFriendPictureLoadSuccessful != null)
						OnFriendPictureLoadSuccessful(friendId, picture);
					loadPictureGETRequestPool.Remove(friendId);
				});
			} else {
				Debugging.DebugLog("FacebookManager", "LoadFriendPicture( friendId )", "User", friendId, "picture loaded failed");
				if (OnFriendPictureLoadFailed != null)
					OnFriendPictureLoadFailed(friendId);
	            loadPictureGETRequestPool.Remove(friendId);
			}
		}
	}

	/// <summary>
	/// Two-stage load for any user id: a Graph picture request for the URL, then the download.
	/// Unlike LoadFriendPicture, it needs no profile. A Graph error raises OnUserPictureLoadFailed,
	/// while a failed download is only logged.
	/// </summary>
	public static void LoadUserPicture(string userId) {
		if (loadPictureGETRequestPool.Contains(userId))
			return;
		loadPictureGETRequestPool.Add(userId);
		CustomGETRequestAPI(UserPictureURL(userId), delegate(FBResult r) {
			if (!r.Error.IsNullOrEmpty()) {
				Debugging.DebugLog("FacebookManager", "userPictureDataLoaded lambda", "User", userId, "picture does't load", "Error:", r.Error);
				if (OnUserPictureLoadFailed != null)
					OnUserPictureLoadFailed(userId, r.Error);
				loadPictureGETRequestPool.Remove(userId);
                return;
			}
			var pictureData = Json.Deserialize(r.Text) as Dictionary<string, object>;
			pictureData = pictureData["data"] as Dictionary<string, object>;
            if (pictureData.ContainsKey("url")) {
                LoadPictureURL((string)pictureData["url"], delegate(Texture picture) {
                    if (picture == null) {
				        Debugging.DebugLog("FacebookManager", "userPictureLoaded lambda", "User", userId, "picture does't load");
						loadPictureGETRequestPool.Remove(userId);
						return;
					}
					if (!userPictures.ContainsKey(userId)) {
						userPictures.Add(userId, picture);
					} else {
						userPictures[userId] = picture;
					}
					Debugging.DebugLog("FacebookManager", "userPictureLoaded lambda", "User", userId, "picture loaded");
					if (OnUserPictureLoadSuccessful != null)
						OnUserPictureLoadSuccessful(userId, picture);
					loadPictureGETRequestPool.Remove(userId);
				});
			}
		});
		Debugging.DebugLog("FacebookManager", "LoadUserPicture()", "Get user picture request for", FB.UserId);
	}

	/// <summary>
	/// Replaces scores with the response's data array, or with an empty list when that key is
	/// missing. Each entry triggers a picture request if its user has none cached, and the list is
	/// sorted by score descending, so scores 5, 12 and 7 end up as 12, 7, 5.
	/// </summary>
	private static void ScoresDataLoaded(FBResult result) {
		if (!result.Error.IsNullOrEmpty()) {
			Debugging.DebugLog("FacebookManager", "ScoresLoaded( result )", "Error:", result.Error);
			if (OnScoresLoadFailed != null)
				OnScoresLoadFailed(result.Error);
            return;
		}
		scores = new List<object>();
		var scoresData = Json.Deserialize(result.Text) as Dictionary<string, object>;
		if (scoresData.ContainsKey("data"))
			scores = (List<object>)scoresData["data"];
		foreach (var score in scores) {
			var scoreDataDictionary = (Dictionary<string, object>)score;
			var userDataDictionary = (Dictionary<string, object>)scoreDataDictionary["user"];
			var userId = userDataDictionary["id"].ToString();
			// The own entry's score is rewritten as the text of its integer. The sort converts
			// every score with Convert.ToInt32, so text and numeric values compare alike.
			if (userId.Equals(FB.UserId)) {
				int top = Convert.ToInt32(scoreDataDictionary["score"]);
				scoreDataDictionary["score"] = top.ToString();
			}
			if (!userPictures.ContainsKey(userId)) {
				// LoadUserPicture skips ids already in flight, so reloading scores does not
				// duplicate requests that are still running.
				LoadUserPicture(userId);
				Debugging.DebugLog("FacebookManager", "ScoresLoaded( result )", "Get user picture request for", userId);
			}
		}
		// Negating CompareTo gives descending order. List.Sort is not stable, so equal scores may
		// change places.
		scores.Sort(delegate(object first, object second) {
			return -(Convert.ToInt32(((Dictionary<string, object>)first)["score"])).CompareTo(Convert.ToInt32(((Dictionary<string, object>)second)["score"]));
		});
		Debugging.DebugLog("FacebookManager", "ScoresLoaded( result )", scores.Count, "scores loaded");
        if (OnScoresLoadSuccessful != null)
            OnScoresLoadSuccessful(scores);
    }

	/// <summary>
	/// Ignored when logged out or while an upload is pending.
	/// </summary>
	public static void TakeScreenshotAndPublish() {
		if (FB.IsLoggedIn && !screenshotProcessing) {
			screenshotProcessing = true;
			Instance.StartCoroutine(TakeScreenshot());
		}
	}

	/// <summary>
	/// Captures the whole screen after rendering and uploads it as a PNG form field named image to
	/// me/photos; ScreenshotLoaded later clears the busy flag.
	/// </summary>
	private static IEnumerator TakeScreenshot() {
		// Wait until frame rendered
		yield return new WaitForEndOfFrame();
		// Read screenshot image pixels
		int width = Screen.width;
		int height = Screen.height;
		// RGB24 drops alpha, and no mipmaps are built.
		var texture = new Texture2D(width, height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		texture.Apply();
		// Create wwwform, add image to binary data and upload to facebook
		var wwwForm = new WWWForm();
		// The file name uses local time with hh, a 12-hour field that has no AM/PM marker.
		wwwForm.AddBinaryData("image", texture.EncodeToPNG(), "Screenshot_"+DateTime.Now.ToString("M-d-yyyy hh_mm_ss")+".png");
		FB.API("me/photos", HttpMethod.POST, ScreenshotLoaded, wwwForm);
	}
	
	/// <summary>
	/// The busy flag is cleared before the error check, so a new screenshot can start even after a
	/// failure.
	/// </summary>
	private static void ScreenshotLoaded(FBResult result) {
		screenshotProcessing = false;
		if (!result.Error.IsNullOrEmpty()) {
			Debugging.DebugLog("FacebookManager", "ScreenshotLoaded( result )", "Error:", result.Error);
			if (OnScreenshotLoadFailed != null)
				OnScreenshotLoadFailed(result.Error);
            return;
		}
		if (OnScreenshotLoadSuccessful != null)
			OnScreenshotLoadSuccessful();
    }

	// Custom methods

	public static void CustomFeed(Dictionary<string, string> data, Dictionary<string, string[]> properties = null, FacebookDelegate callback = null) {
		// Maps optional keys of data to FB.Feed's positional arguments, passing an empty string
		// for each missing key; data itself must not be null.
		FB.Feed(
                (data.ContainsKey("toId")) ? data["toId"] : string.Empty, 
				(data.ContainsKey("link")) ? data["link"] : string.Empty, 
				(data.ContainsKey("linkName")) ? data["linkName"] : string.Empty, 
				(data.ContainsKey("linkCaption")) ? data["linkCaption"] : string.Empty, 
				(data.ContainsKey("linkDescription")) ? data["linkDescription"] : string.Empty, 
				(data.ContainsKey("pictureLink")) ? data["pictureLink"] : string.Empty,
				(data.ContainsKey("mediaSource")) ? data["mediaSource"] : string.Empty,
				(data.ContainsKey("actionName")) ? data["actionName"] : string.Empty, 
				(data.ContainsKey("actionLink")) ? data["actionLink"] : string.Empty, 
				(data.ContainsKey("reference")) ? data["reference"] : string.Empty, 
				properties,
				callback);
	}

	/// <summary>
	/// Picks one of three FB.AppRequest overloads by key. actionType together with objectId selects
	/// the action overloads, and "to" then picks the one with explicit recipients; otherwise the
	/// plain overload is used. message is required in every case. Values are cast directly, so each
	/// key must hold the expected type (string[] for to and excludeIds, List&lt;object&gt; for
	/// filters, int for maxRecipients) or the cast throws.
	/// </summary>
	public static void CustomAppRequest(Dictionary<string, object> data, FacebookDelegate callback = null) {
		// Default handler, used only when no callback is given. It reports through events keyed by
		// data["requestId"], which must then be present.
		FacebookDelegate appRequestResult = delegate(FBResult result) {
			if (result != null) {
				var resultJSON = Json.Deserialize(result.Text) as Dictionary<string, object>;
				// A response with "cancelled" means the dialog was dismissed and one with
				// "request" means a request was sent; any other shape raises no event.
				if (resultJSON.ContainsKey("cancelled")) {
	                Debugging.DebugLog("FacebookManager", "appRequestResult lambda", "Request canceled");
					if (OnAppRequestCanceled != null)
						OnAppRequestCanceled(data["requestId"].ToString());
				} else if (resultJSON.ContainsKey("request")) {
	                Debugging.DebugLog("FacebookManager", "appRequestResult lambda", "Request sended");
					if (OnAppRequestSended != null)
						OnAppRequestSended(data["requestId"].ToString());
				}
			}
		};
		if (data.ContainsKey("actionType") && data.ContainsKey("objectId")) {
			if (data.ContainsKey("to")) {
				FB.AppRequest(
					data["message"].ToString(),
					(OGActionType)data["actionType"],
					(string)data["objectId"],
					(string[])data["to"],
					(data.ContainsKey("data")) ? (string)data["data"] : string.Empty,
					(data.ContainsKey("title")) ? (string)data["title"] : string.Empty,
					callback ?? appRequestResult);
			} else {
				FB.AppRequest(
					data["message"].ToString(),
					(OGActionType)data["actionType"],
					(string)data["objectId"],
					(data.ContainsKey("filters")) ? (List<object>)data["filters"] : null,
					(data.ContainsKey("excludeIds")) ? (string[])data["excludeIds"] : null,
					(data.ContainsKey("maxRecipients")) ? (int?)data["maxRecipients"] : null,
					(data.ContainsKey("data")) ? (string)data["data"] : string.Empty,
					(data.ContainsKey("title")) ? (string)data["title"] : string.Empty,
					callback ?? appRequestResult);
			}
		} else {
			FB.AppRequest(
				data["message"].ToString(),
				(data.ContainsKey("to")) ? (string[])data["to"] : null,
				(data.ContainsKey("filters")) ? (List<object>)data["filters"] : null,
				(data.ContainsKey("excludeIds")) ? (string[])data["excludeIds"] : null,
				(data.ContainsKey("maxRecipients")) ? (int?)data["maxRecipients"] : null,
				(data.ContainsKey("data")) ? (string)data["data"] : string.Empty,
				(data.ContainsKey("title")) ? (string)data["title"] : string.Empty,
				callback ?? appRequestResult);
		}
	}

	/// <summary>
	/// Skipped silently until the SDK is initialized.
	/// </summary>
	public static void LogEvent(string log, float? valueToSum = null, Dictionary<string, object> parameters = null) {
		if (FB.IsInitialized) {
			FB.AppEvents.LogEvent(log, valueToSum, parameters);
		}
	}

	/// <summary>
	/// The currency defaults to USD; the purchase is skipped until the SDK is initialized.
	/// </summary>
	public static void LogPurchase(float logPurchase, string currency = "USD", Dictionary<string, object> parameters = null) {
		if (FB.IsInitialized) {
			FB.AppEvents.LogPurchase(logPurchase, currency, parameters);
		}
	}
}
