/*
 * Keeps leaderboard data and requests it from RequestManager once the player is logged in. Awake
 * subscribes to login, leaderboard and Facebook profile events, and runs the login handler at once
 * when already logged in so no request is missed. A successful login requests the league info and
 * board, and under their conditions the country and friends boards. Incoming boards are stored by
 * Facebook id in static dictionaries and passed on through OnLeaderboardChanged. The class also
 * serves generated sample rows and configured top colors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoSerializableClasses;
using static ProtoSerializableClasses.InProtoLoginResult;
using UnityEngine;

public class LeaderboardManager : SingletonMonoBehaviour<LeaderboardManager>
{
	/// <summary>
	/// Boards are keyed by fbId, so a user appearing twice in one response keeps only the later
	/// entry.
	/// </summary>
	private static Dictionary<String, ProtoLeaderboardUserInfo> leagueLeaderboard = new Dictionary<String, ProtoLeaderboardUserInfo>();
	private static Dictionary<String, ProtoLeaderboardUserInfo> friendsLeaderboard = new Dictionary<String, ProtoLeaderboardUserInfo>();
	private static Dictionary<String, ProtoLeaderboardUserInfo> localLeaderboard = new Dictionary<String, ProtoLeaderboardUserInfo>();

	/// <summary>
	/// Raised after each stored response with the board type and its entries.
	/// </summary>
	public static event Action<LeaderboardType, ProtoLeaderboardUserInfo[]> OnLeaderboardChanged;

	[SerializeField]
	private Color[] topColors;
	private static LeagueType myLeague = LeagueType.None;

	protected override void Awake()
	{
		base.Awake();

		RequestManager.OnLoginResult += LoginResult;
		RequestManager.OnLeaderboardLeagueInfoLoaded += LeaderboardLeagueInfoLoaded;
		RequestManager.OnLeaderboardLoaded += LeaderboardLoaded;

		if(RequestManager.IsLoggedIn)
			this.LoginResult(ProtoSerializableClasses.InProtoLoginResult.LoginResult.Success);

		FacebookManager.OnProfileLoadSuccessful += this.ProfileLoaded;
	}

	/// <summary>
	/// Requests the friends board only when the Facebook friend list is non-empty; the profile
	/// argument is not read.
	/// </summary>
	private void ProfileLoaded(Dictionary<String, object> profile)
	{
		String[] friends = FacebookManager.MyFriends;

		if(friends.Length > 0)
			SingletonMonoBehaviour<RequestManager>.Instance.GetFriendsLeaderboard(friends);
	}

	private void LeaderboardLeagueInfoLoaded(String data)
	{
	}

	private void LeaderboardLoaded(ProtoLeaderboardUserInfo[] data)
	{
		// The type is set to League here, so each response goes through the League branch and
		// replaces the league board.
		LeaderboardType type = LeaderboardType.League;
		ProtoLeaderboardUserInfo[] leaderboard = new ProtoLeaderboardUserInfo[0];

		switch(type)
		{
			case LeaderboardType.League:
				// Clearing first makes each response a full replacement rather than a merge.
				// Example: data [A with fbId 1, B with fbId 1] leaves one entry, B.
				leagueLeaderboard.Clear();

				foreach(ProtoLeaderboardUserInfo user in data)
				{
					if(leagueLeaderboard.ContainsKey(user.fbId))
						leagueLeaderboard[user.fbId] = user;
					else
						leagueLeaderboard.Add(user.fbId, user);
				}

				leaderboard = new List<ProtoLeaderboardUserInfo>(leagueLeaderboard.Values).ToArray();
				break;
			case LeaderboardType.Friends:
				friendsLeaderboard.Clear();

				foreach(ProtoLeaderboardUserInfo user in data)
				{
					if(friendsLeaderboard.ContainsKey(user.fbId))
						friendsLeaderboard[user.fbId] = user;
					else
						friendsLeaderboard.Add(user.fbId, user);
				}

				leaderboard = new List<ProtoLeaderboardUserInfo>(friendsLeaderboard.Values).ToArray();
				break;
			case LeaderboardType.Local:
				localLeaderboard.Clear();

				foreach(ProtoLeaderboardUserInfo user in data)
				{
					if(localLeaderboard.ContainsKey(user.fbId))
						localLeaderboard[user.fbId] = user;
					else
						localLeaderboard.Add(user.fbId, user);
				}

				leaderboard = new List<ProtoLeaderboardUserInfo>(localLeaderboard.Values).ToArray();
				break;
		}

		if(OnLeaderboardChanged != null)
			OnLeaderboardChanged(type, leaderboard);
	}

	/// <summary>
	/// Only Success sends requests. The country board is requested only when a country is known.
	/// </summary>
	private void LoginResult(LoginResult result)
	{
		if(result == ProtoSerializableClasses.InProtoLoginResult.LoginResult.Success)
		{
			SingletonMonoBehaviour<RequestManager>.Instance.GetLeagueLeaderboardInfo();
			SingletonMonoBehaviour<RequestManager>.Instance.GetLeagueLeaderboard();

			if(!PlayersManager.LocationCountry.IsNullOrEmpty())
				SingletonMonoBehaviour<RequestManager>.Instance.GetLocalLeaderboard(PlayersManager.LocationCountry);

			// A profile loaded before login still yields a friends request here, once the session
			// exists.
			if(FacebookManager.IsProfileLoaded)
				ProfileLoaded(FacebookManager.Profile);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Handlers on static events must be removed, otherwise the events keep calling this
		// destroyed instance.
		RequestManager.OnLoginResult -= LoginResult;
		RequestManager.OnLeaderboardLeagueInfoLoaded -= LeaderboardLeagueInfoLoaded;
		RequestManager.OnLeaderboardLoaded -= LeaderboardLoaded;

		FacebookManager.OnProfileLoadSuccessful -= this.ProfileLoaded;
	}

	public static LeagueType MyLeague
	{
		get
		{
			return myLeague;
		}
	}

	/// <summary>
	/// Builds 30 rows with places 1 to 30, names from new GUIDs, and random points, countries and
	/// stats; the type argument is not read. Random.Range with ints excludes the upper bound, so
	/// points fall in 100..5633.
	/// </summary>
	public static List<ProtoLeaderboardUserInfo> GetUsersBy(LeaderboardType type)
	{
		String[] countries = new String[]{"Russia", "USA", "Germany", "Italy", "France", "Ukraine", "Canada", "Kazakhstan"};
		List<ProtoLeaderboardUserInfo> model = new List<ProtoLeaderboardUserInfo>();

		for(Int32 i = 0; i < 30; i++)
		{
			ProtoLeaderboardUserInfo userInfo = new ProtoLeaderboardUserInfo();
			userInfo.placeNumber = i + 1;
			userInfo.userName = Guid.NewGuid().ToString();
			userInfo.fbId = "000000000000000";
			userInfo.points = UnityEngine.Random.Range(100, 5634);
			userInfo.country = countries[UnityEngine.Random.Range(0, countries.Length)];
			userInfo.battles = UnityEngine.Random.Range(2, 345);
			userInfo.wins = UnityEngine.Random.Range(2, 345);
			userInfo.losses = userInfo.battles - userInfo.wins;
			userInfo.dynamic = UnityEngine.Random.Range(-62, 94);

			model.Add(userInfo);
		}

		return model;
	}

	/// <summary>
	/// Returns the configured color for a rank index, or Color.clear when no manager instance
	/// exists or the index is past the end of the array.
	/// </summary>
	public static Color GetTopColor(Int32 index)
	{
		if(SingletonMonoBehaviour<LeaderboardManager>.DoesInstanceExist())
			return SingletonMonoBehaviour<LeaderboardManager>.Instance.topColors.Length > index ? SingletonMonoBehaviour<LeaderboardManager>.Instance.topColors[index] : Color.clear;
	
		return Color.clear;
	}
}
