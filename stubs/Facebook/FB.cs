// Stand-in for the Facebook SDK for Unity (Facebook.FB, FBResult, delegates, HttpMethod, OGActionType): a local sign-in service; answers arrive on the next frame.
using System;
using System.Collections.Generic;
using System.Text;
using StandIns;
using UnityEngine;

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);

	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public enum OGActionType
	{
		Send,
		AskFor,
		Turn
	}

	/// <summary>
	/// The answer to a call: Text holds JSON, Error is null on success.
	/// </summary>
	public class FBResult
	{
		public FBResult(string text, string error = null)
		{
			Text = text;
			Error = error;
		}

		public string Text { get; private set; }

		public string Error { get; private set; }
	}

	/// <summary>
	/// Logs in a local user: the user id comes from the environment variable FB_USER_ID (default
	/// "local-user"); the access token is made at login. Graph requests are answered with empty data:
	/// "/x/picture" gives {"data":{}}, a single node ("/v2.0/123?fields=...") gives {"id":...}, "/me" also
	/// the name from FB_USER_NAME and the friends FB_FRIENDS lists (see Me), other GETs give {"data":[]},
	/// POSTs give {}. Dialogs (AppRequest, Feed) answer {}.
	/// Every callback runs on the main thread on the next frame.
	/// </summary>
	public static class FB
	{
		public const string UserIdSetting = "FB_USER_ID";
		public const string DefaultUserId = "local-user";
		public const string UserNameSetting = "FB_USER_NAME";
		public const string FriendsSetting = "FB_FRIENDS";
		public const string NotLoggedInError = "Facebook: no user is logged in";
		public const string NotInitializedError = "Facebook: FB.Init has not completed";

		private static bool isInitialized;
		private static bool isLoggedIn;
		private static string userId = string.Empty;
		private static string accessToken = string.Empty;
		private static DateTime accessTokenExpiresAt = DateTime.MinValue;

		public static bool IsInitialized { get { return isInitialized; } }

		public static bool IsLoggedIn { get { return isLoggedIn; } }

		public static string UserId { get { return userId; } }

		public static string AccessToken { get { return accessToken; } }

		public static DateTime AccessTokenExpiresAt { get { return accessTokenExpiresAt; } }

		public static string AppId { get { return "local-app"; } }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			NextFrameCallbacks.Post(delegate
			{
				isInitialized = true;
				if (onInitComplete != null)
					onInitComplete();
			});
		}

		public static void ActivateApp()
		{
			Console.WriteLine("Facebook: app activated");
		}

		public static void Login(string scope, FacebookDelegate callback = null)
		{
			NextFrameCallbacks.Post(delegate
			{
				if (!isInitialized)
				{
					Answer(callback, new FBResult(null, NotInitializedError));
					return;
				}

				var configuredId = Environment.GetEnvironmentVariable(UserIdSetting);
				userId = string.IsNullOrEmpty(configuredId) ? DefaultUserId : configuredId;
				accessToken = "local-token-" + Guid.NewGuid().ToString("N");
				accessTokenExpiresAt = DateTime.Now.AddDays(60);
				isLoggedIn = true;
				Console.WriteLine("Facebook: logged in local user " + userId);

				var text = new StringBuilder();
				text.Append("{\"is_logged_in\":true,\"user_id\":").Append(Quote(userId));
				text.Append(",\"access_token\":").Append(Quote(accessToken)).Append('}');
				Answer(callback, new FBResult(text.ToString()));
			});
		}

		public static void Logout()
		{
			isLoggedIn = false;
			userId = string.Empty;
			accessToken = string.Empty;
			accessTokenExpiresAt = DateTime.MinValue;
		}

		public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
		{
			Graph(query, method, callback);
		}

		public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData)
		{
			Graph(query, method, callback);
		}

		public static void AppRequest(string message, OGActionType actionType, string objectId, string[] to, string data = "", string title = "", FacebookDelegate callback = null)
		{
			Dialog("AppRequest", callback);
		}

		public static void AppRequest(string message, OGActionType actionType, string objectId, List<object> filters, string[] excludeIds, int? maxRecipients, string data = "", string title = "", FacebookDelegate callback = null)
		{
			Dialog("AppRequest", callback);
		}

		public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data = "", string title = "", FacebookDelegate callback = null)
		{
			Dialog("AppRequest", callback);
		}

		public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
		{
			Dialog("Feed", callback);
		}

		public static class AppEvents
		{
			public static void LogEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
			{
				Console.WriteLine("Facebook app event: " + logEvent + (valueToSum.HasValue ? " value=" + valueToSum.Value : string.Empty) + Describe(parameters));
			}

			public static void LogPurchase(float logPurchase, string currency = "USD", Dictionary<string, object> parameters = null)
			{
				Console.WriteLine("Facebook app purchase: " + logPurchase + " " + currency + Describe(parameters));
			}
		}

		private static void Graph(string query, HttpMethod method, FacebookDelegate callback)
		{
			NextFrameCallbacks.Post(delegate
			{
				if (!isLoggedIn)
				{
					Answer(callback, new FBResult(null, NotLoggedInError));
					return;
				}
				Answer(callback, new FBResult(GraphAnswer(query, method)));
			});
		}

		/// <summary>
		/// Empty Graph data shaped as the request expects.
		/// </summary>
		private static string GraphAnswer(string query, HttpMethod method)
		{
			if (method != HttpMethod.GET)
				return "{}";

			var path = query ?? string.Empty;
			int queryStart = path.IndexOf('?');
			if (queryStart >= 0)
				path = path.Substring(0, queryStart);

			var segments = new List<string>(path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
			if (segments.Count > 0 && segments[0].StartsWith("v") && segments[0].Contains("."))
				segments.RemoveAt(0);

			if (segments.Count == 0)
				return "{}";

			if (segments[segments.Count - 1] == "picture")
				return "{\"data\":{}}";

			if (segments.Count == 1)
				return segments[0] == "me" ? Me() : "{\"id\":" + Quote(segments[0]) + "}";

			return "{\"data\":[]}";
		}

		/// <summary>
		/// The signed-in user: its id; with FB_USER_NAME set, its first word as first_name and the rest as
		/// last_name; with FB_FRIENDS set (comma-separated ids), those friends, each with the blank placeholder picture
		/// (picture.png beside the stand-in; Facebook's pictures are not had here).
		/// </summary>
		private static string Me()
		{
			var me = new Dictionary<string, object> { { "id", userId } };
			var name = (Environment.GetEnvironmentVariable(UserNameSetting) ?? string.Empty).Trim();
			if (name.Length > 0)
			{
				var parts = name.Split(new[] { ' ' }, 2);
				me["first_name"] = parts[0];
				if (parts.Length > 1)
					me["last_name"] = parts[1];
			}
			var friends = new List<object>();
			foreach (var id in (Environment.GetEnvironmentVariable(FriendsSetting) ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				var picture = new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", new Uri(System.IO.Path.Combine(AppContext.BaseDirectory, "picture.png")).AbsoluteUri } } } };
				friends.Add(new Dictionary<string, object> { { "id", id.Trim() }, { "picture", picture } });
			}
			if (friends.Count > 0)
				me["friends"] = new Dictionary<string, object> { { "data", friends } };
			return PlainJson.Write(me);
		}

		private static void Dialog(string name, FacebookDelegate callback)
		{
			NextFrameCallbacks.Post(delegate
			{
				Console.WriteLine("Facebook: " + name + " dialog answered empty (no dialogs here)");
				Answer(callback, new FBResult("{}"));
			});
		}

		private static void Answer(FacebookDelegate callback, FBResult result)
		{
			if (callback != null)
				callback(result);
		}

		private static string Quote(string value)
		{
			return PlainJson.Write(value ?? string.Empty);
		}

		private static string Describe(Dictionary<string, object> parameters)
		{
			if (parameters == null || parameters.Count == 0)
				return string.Empty;

			var text = new StringBuilder();
			foreach (var pair in parameters)
			{
				text.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
			}
			return text.ToString();
		}
	}
}
