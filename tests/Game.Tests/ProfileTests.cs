using System;
using System.Reflection;
using Facebook;
using UnityEngine;
using Xunit;

public class ProfileTests
{
	/// <summary>
	/// Boots the game as a new start of the program in that data folder: the profile the last run
	/// left open in memory (a static) goes with the old process.
	/// </summary>
	static string Boot(string dataFolder = null)
	{
		typeof(PlayersManager).GetField("currentPlayer", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		dataFolder = GameRun.Start(null, dataFolder);
		Assert.True(GameRun.Until(() => StandInPlayer.SceneName == "MenuScene" && MenuManager.DoesInstanceExist()));
		GameRun.Frames(2);
		return dataFolder;
	}

	/// <summary>
	/// A reward's reason record as the game's own reasons write it: "type,balance,change,id".
	/// </summary>
	class Reward : ReasonChange
	{
		public Reward(int currentValue, int changeAmount) : base(currentValue, changeAmount) { }

		public override string Serialize
		{
			get { return GetType() + "," + base.Serialize + ",test"; }
		}
	}

	static void CreditGold(int amount)
	{
		PlayersManager.Instance.CreditGold(amount, new Reward(PlayersManager.Instance.Gold, amount));
	}

	[Fact]
	public void ProfileSavedOnQuitAndOnPauseIsReadBackAfterARestart()
	{
		string data = Boot();
		PlayersManager player = PlayersManager.Instance;
		int gold = player.Gold;
		int rune = player.Rune;
		CreditGold(10000);
		player.SetHeroLevel(HeroType.Fox, 2);
		player.SetHeroThings(HeroType.Fox, "sword_1,,,,,,");
		player.BagThings = "ring_2,amulet_1";
		player.AddBoost("boost_speed", 3);
		player.AddChest("chest_gold", 2);
		player.SetStarsForStage("stage_01", new[] { true, false, true });
		AudioManager.SetGlobalVolume(SoundCategories.Global, 0.25f);
		StandInPlayer.Quit();

		Boot(data);
		player = PlayersManager.Instance;
		Assert.Equal(gold + 10000, player.Gold);
		Assert.Equal(rune, player.Rune);
		Assert.Equal(2, player.GetHeroLevel(HeroType.Fox));
		Assert.Equal("sword_1,,,,,,", player.GetHeroThings(HeroType.Fox));
		Assert.Equal("ring_2,amulet_1", player.BagThings);
		Assert.Equal(3, player.HowManyBoostsIHave("boost_speed"));
		Assert.Equal(2, player.HowManyChestsIHave("chest_gold"));
		Assert.Equal(new[] { true, false, true }, player.GetAdventureStars("stage_01"));
		Assert.Equal(0.25f, AudioManager.GetVolume(SoundCategories.Global));

		// Sent to the background and then killed: the pause alone has saved.
		player.CreditRune(10000, new Reward(rune, 10000));
		StandInPlayer.Pause(true);
		Boot(data);
		Assert.Equal(rune + 10000, PlayersManager.Instance.Rune);
		Assert.Equal(gold + 10000, PlayersManager.Instance.Gold);
	}

	[Fact]
	public void SigningInClonesTheGuestProfileAndSigningOutReturnsToTheGuest()
	{
		string data = Boot();
		string guest = SystemInfo.deviceUniqueIdentifier;
		try
		{
			CreditGold(10000);
			int guestGold = PlayersManager.Instance.Gold;

			Assert.True(GameRun.Until(() => FacebookManager.IsInitialized));
			Assert.True(FacebookManager.TryLogin("test"));
			Assert.True(GameRun.Until(() => PlayersManager.FbId.Length > 0));
			string user = FB.UserId;
			Assert.Equal(user, PlayersManager.FbId);
			Assert.Equal(user, PlayerPrefs.GetString("lastFileName"));
			Assert.Equal(guestGold, PlayersManager.Instance.Gold);
			Assert.Equal(guestGold, new TXTStorageData(user).GetInt("goldCount"));

			// The signed-in profile now goes its own way; the guest file keeps what it had.
			CreditGold(10000);
			StandInPlayer.Quit();
			Assert.Equal(guestGold, new TXTStorageData(guest).GetInt("goldCount"));
			Assert.Equal(string.Empty, new TXTStorageData(guest).GetString("fbId", string.Empty));

			Boot(data);
			Assert.Equal(user, PlayersManager.FbId);
			Assert.Equal(guestGold + 10000, PlayersManager.Instance.Gold);

			Assert.True(GameRun.Until(() => FacebookManager.IsInitialized));
			Assert.True(FacebookManager.TryLogout("test"));
			Assert.True(PlayersManager.IsInitializedAsDefault);
			Assert.Equal(guest, PlayerPrefs.GetString("lastFileName"));
			Assert.Equal(guestGold, PlayersManager.Instance.Gold);
			Assert.Equal(string.Empty, PlayersManager.FbId);
		}
		finally
		{
			FB.Logout();
		}
	}

	static IStorageData Open(Type kind, string name)
	{
		return (IStorageData)Activator.CreateInstance(kind, name);
	}

	[Theory]
	[InlineData(typeof(TXTStorageData))]
	[InlineData(typeof(ProtoStorageData))]
	public void StorageKeepsEachValueTypeInItsFileAndGivesDefaultsForMissingKeys(Type kind)
	{
		StandInPlayer.Reset();
		StandInPlayer.PersistentDataPath = GameRun.NewDataFolder();

		IStorageData store = Open(kind, "profile");
		store.SetString("name", "a : b ; c:d;e");
		store.SetString("empty", string.Empty);
		store.SetInt("gold", -1234567);
		store.SetLong("ticks", 1234567890123L);
		store.SetFloat("volume", 0.1f);
		store.SetBool("done", true);
		store.SetBool("notDone", false);
		store.SetInt("gone", 5);
		store.DeleteKey("gone");
		Assert.Equal(7, store.GetInt("withDefault", 7));
		store.Flush();

		store = Open(kind, "profile");
		Assert.Equal("a : b ; c:d;e", store.GetString("name"));
		Assert.Equal(string.Empty, store.GetString("empty", "x"));
		Assert.Equal(-1234567, store.GetInt("gold"));
		Assert.Equal(1234567890123L, store.GetLong("ticks"));
		Assert.Equal(1234567890123L, store.GetLong("ticks", 0L));
		Assert.Equal(0.1f, store.GetFloat("volume"), 4);
		Assert.True(store.GetBool("done"));
		Assert.False(store.GetBool("notDone", true));
		Assert.Equal(7, store.GetInt("withDefault"));

		Assert.False(store.HasKey("gone"));
		Assert.Equal(0, store.GetInt("gone"));
		Assert.Equal(0L, store.GetLong("missing"));
		Assert.Equal(0f, store.GetFloat("missing"));
		Assert.False(store.GetBool("missing"));
		Assert.Equal("guest", store.GetString("missingName", "guest"));
		Assert.True(store.HasKey("missingName"));

		// A clone carries the values to the new file; the source file keeps its own.
		store.FlushAndCloneTo("clone");
		Assert.True(store.IsCurrentFileNameEqual("clone"));
		store.SetInt("gold", 1);
		store.Flush();
		Assert.Equal(-1234567, Open(kind, "profile").GetInt("gold"));
		Assert.Equal(1, Open(kind, "clone").GetInt("gold"));
		Assert.Equal("guest", Open(kind, "clone").GetString("missingName"));
	}

	[Fact]
	public void ProtoStorageKeepsTheEngineValueTypesAndBytes()
	{
		StandInPlayer.Reset();
		StandInPlayer.PersistentDataPath = GameRun.NewDataFolder();

		IStorageData store = new ProtoStorageData("values");
		store.SetDouble("double", 12345.678901);
		store.SetVector2("v2", new Vector2(1.5f, -2f));
		store.SetVector3("v3", new Vector3(1f, 2f, 3f));
		store.SetVector4("v4", new Vector4(1f, 2f, 3f, 4f));
		store.SetQuaternion("q", new Quaternion(0f, 0.6f, 0f, 0.8f));
		store.SetColor("c", new Color(0.2f, 0.4f, 0.6f, 0.8f));
		store.SetBytes("bytes", new byte[] { 1, 2, 3 });
		store.Flush();

		store = new ProtoStorageData("values");
		Assert.Equal(12345.678901, store.GetDouble("double"), 3);
		Assert.Equal(new Vector2(1.5f, -2f), store.GetVector2("v2"));
		Assert.Equal(new Vector3(1f, 2f, 3f), store.GetVector3("v3", Vector3.zero));
		Assert.Equal(new Vector4(1f, 2f, 3f, 4f), store.GetVector4("v4"));
		Assert.Equal(new Quaternion(0f, 0.6f, 0f, 0.8f), store.GetQuaternion("q"));
		Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0.8f), store.GetColor("c"));
		Assert.Equal(new byte[] { 1, 2, 3 }, store.GetBytes("bytes"));

		Assert.Equal(0d, store.GetDouble("missing"));
		Assert.Equal(Vector3.zero, store.GetVector3("missing"));
		Assert.Equal(Quaternion.identity, store.GetQuaternion("missing"));
		Assert.Equal(Color.white, store.GetColor("missing"));
		Assert.Null(store.GetBytes("missing"));
	}
}
