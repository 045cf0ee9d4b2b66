using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using ProtoSerializableClasses;
using UnityEngine;
using Xunit;

/// <summary>
/// The game against the game server stand-in on 127.0.0.1: each test starts a server on a free port, points the
/// settings download at it (the host list it serves names the server itself) and boots the game as a new start of
/// the program, signed in to Facebook as a user of its own.
/// </summary>
public class ServerTests : ServerRun
{
	readonly string oldFriends = Environment.GetEnvironmentVariable(FB.FriendsSetting);

	readonly List<InProtoLoginResult.LoginResult> loginResults = new List<InProtoLoginResult.LoginResult>();

	public ServerTests() : base("fb-")
	{
	}

	public override void Dispose()
	{
		Environment.SetEnvironmentVariable(FB.FriendsSetting, oldFriends);
		base.Dispose();
	}

	/// <summary>
	/// Boots the game (a new start of the program: the statics the last run left, host list and socket client among
	/// them, are put back), waits for the connection to the server and for Facebook's start.
	/// </summary>
	void Boot()
	{
		GameRun.StartInMenu();
		Assert.True(GameRun.Until(() => RequestManager.CanDoRequest && FacebookManager.IsInitialized));
		RequestManager.OnLoginResult += loginResults.Add;
	}

	bool Handled(string eventName, int count = 1)
	{
		return server.Sockets.Handled().Count(e => e == eventName + " " + user) >= count;
	}

	/// <summary>
	/// Signs in to Facebook (the menu's own sign-in calls) and waits for the server's answer and its copy of the profile.
	/// </summary>
	void SignIn()
	{
		Assert.True(FacebookManager.TryLogin("test"));
		Assert.True(GameRun.Until(() => loginResults.Count > 0 && server.Sockets.Profile(user) != null));
	}

	[Fact]
	public void SigningInFromTheFirstStartPanelIsAnsweredSuccessWithTheEchoedKeyAndTheServerGetsTheNewPlayersProfile()
	{
		Boot();
		Assert.True(GameRun.Click("loginToFbBtn"));
		Assert.True(GameRun.Until(() => loginResults.Count > 0));
		Assert.Equal(new[] { InProtoLoginResult.LoginResult.Success }, loginResults);
		Assert.True(RequestManager.IsLoggedIn);
		Assert.Equal(user, PlayersManager.FbId);

		// The server had no profile for the user: the client wrote its own there.
		Assert.True(GameRun.Until(() => server.Sockets.Profile(user) != null));
		Assert.True(Handled("rewriteProfile"));
	}

	[Fact]
	public void TheKeptTokenResumesTheSessionAfterTheConnectionIsLost()
	{
		Boot();
		var activations = new List<InProtoActivateUserResult.ActivateUserResult>();
		RequestManager.OnActivateUserResult += activations.Add;
		SignIn();

		server.Sockets.DropConnections();
		Assert.True(GameRun.Until(() => activations.Count > 0));
		Assert.Equal(new[] { InProtoActivateUserResult.ActivateUserResult.Success }, activations);
		Assert.True(RequestManager.IsLoggedIn);
		Assert.True(Handled("activateUser"));
	}

	[Fact]
	public void ALoginResultCarryingAnotherRequestsKeyIsRefusedAndDropsTheToken()
	{
		Boot();
		SignIn();
		Assert.True(RequestManager.IsLoggedIn);

		server.Sockets.SendToAll("loginResult", new InProtoLoginResult { result = InProtoLoginResult.LoginResult.Success, loginRequestKey = "old!", token = "other" });
		Assert.True(GameRun.Until(() => !RequestManager.IsLoggedIn));
		Assert.Single(loginResults);
	}

	[Fact]
	public void TheProfileGoesToTheServerAndItsCopyComesBackAtTheNextSignInWhenChosen()
	{
		Boot();
		SignIn();
		ProtoPlayerProfile stored = server.Sockets.Profile(user);
		int gold = PlayersManager.Instance.Gold;
		Assert.Equal(user, stored.fbId);
		Assert.Equal(gold, stored.goldCount);
		Assert.True(Handled("rewriteProfile"));

		PlayersManager.Instance.CreditGold(500, new OrderDeliveryReasonChange(gold, 500, "test"));
		Assert.Equal(gold + 500, PlayersManager.Instance.Gold);
		Assert.True(FacebookManager.TryLogin("test"));
		Assert.True(GameRun.Until(() => loginResults.Count == 2 && GameRun.Active("useServerProfileBtn") != null));
		Assert.True(GameRun.Click("useServerProfileBtn"));
		Assert.Equal(gold, PlayersManager.Instance.Gold);
		Assert.True(GameRun.Until(() => Handled("rewriteProfile", 2)));
	}

	[Fact]
	public void AnOrderIsCreditedOnceConfirmedAndNotDeliveredAgainAfterAReconnect()
	{
		Boot();
		SignIn();
		int runes = PlayersManager.Instance.Rune;

		server.Sockets.QueueOrder(user, "runes_100", 100);
		Assert.True(GameRun.Until(() => server.Sockets.PendingOrders(user) == 0 && server.Sockets.Profile(user).runeCount == runes + 100));
		Assert.Equal(runes + 100, PlayersManager.Instance.Rune);

		server.Sockets.DropConnections();
		Assert.True(GameRun.Until(() => Handled("activateUser")));
		GameRun.Frames(30);
		Assert.Equal(runes + 100, PlayersManager.Instance.Rune);
	}

	[Fact]
	public void ARequestAfterTheServerEndedTheSessionIsAnsweredWithAnAuthenticationErrorThatSignsTheClientOut()
	{
		Boot();
		SignIn();
		var errors = new List<string>();
		RequestManager.OnAuthenticatonError += errors.Add;
		int storedGold = server.Sockets.Profile(user).goldCount;

		server.Sockets.EndSessions(user);
		PlayersManager.Instance.CreditGold(500, new OrderDeliveryReasonChange(storedGold, 500, "test"));
		PlayersManager.Instance.SendProfile();
		Assert.True(GameRun.Until(() => errors.Count > 0));
		Assert.False(RequestManager.IsLoggedIn);
		Assert.Equal(storedGold, server.Sockets.Profile(user).goldCount);
	}

	[Fact]
	public void ASignedInPlayersMapShowsAFriendAtTheStageTheServerKeepsInTheFriendsProfile()
	{
		// The friend won the first stage and signed in: the server holds its profile.
		const string friend = "fb-friend";
		Environment.SetEnvironmentVariable(FB.UserIdSetting, friend);
		Boot();
		PlayersManager.Instance.SetStarsForStage("1_1", new[] { true, true, false });
		Assert.True(FacebookManager.TryLogin("test"));
		Assert.True(GameRun.Until(() => server.Sockets.Profile(friend) != null));
		StandInPlayer.Quit();

		// The player lists the friend on Facebook; the map asks for its friends' progress once the profile is loaded.
		Environment.SetEnvironmentVariable(FB.UserIdSetting, user);
		Environment.SetEnvironmentVariable(FB.FriendsSetting, friend);
		Boot();
		var progress = new List<InProtoFriendsProgress.FriendProgress>();
		RequestManager.OnFriendsAdventureProgressLoaded += progress.AddRange;
		SignIn();
		Assert.True(GameRun.Until(() => progress.Count > 0));
		Assert.Equal(friend, progress[0].userId);
		Assert.Equal("1_1", progress[0].currentLevel);

		// The map shows the friend's picture on the point of that stage.
		Vector3 point = GameRun.Active("stagePoint_1_1").transform.position;
		Assert.True(GameRun.Until(() => UnityEngine.Object.FindObjectOfType<FriendMapControl>().GetComponentsInChildren<UITexture>().Any(t => t.name.EndsWith("(Clone)") && t.transform.position == point)));
	}
}
