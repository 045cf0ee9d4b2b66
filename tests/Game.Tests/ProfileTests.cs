using System;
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
		dataFolder = GameRun.StartInMenu(dataFolder);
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

	/// <summary>
	/// The profile file the game keeps (TXTStorageData): values with its separators in them read back, a missing key
	/// gives the type's default or the default asked for (kept from then on), and the clone made on sign-in carries
	/// the values to the new file while the source keeps its own.
	/// </summary>
	[Fact]
	public void ProfileFileGivesDefaultsForMissingKeysAndClonesToANewFile()
	{
		StandInPlayer.Reset();
		StandInPlayer.PersistentDataPath = GameRun.NewDataFolder();

		TXTStorageData store = new TXTStorageData("profile");
		store.SetString("name", "a : b ; c:d;e");
		store.SetInt("gold", -1234567);
		// A string the server left out (null) does not stop the rest from being saved.
		store.SetString("nickname", null);
		store.SetInt("gone", 5);
		store.DeleteKey("gone");
		// Doubles, bytes, vectors, rotations and colours read back whole.
		store.SetDouble("double", 0.1d);
		store.SetBytes("bytes", new byte[] { 0, 58, 59, 255 });
		store.SetVector3("vector", new Vector3(1.25f, -2f, 0.1f));
		store.SetQuaternion("rotation", new Quaternion(0.1f, 0.2f, 0.3f, 0.9f));
		store.SetColor("colour", new Color(0.5f, 0.25f, 1f, 0.75f));
		store.Flush();

		store = new TXTStorageData("profile");
		Assert.Equal("a : b ; c:d;e", store.GetString("name"));
		Assert.Equal(0.1d, store.GetDouble("double"));
		Assert.Equal(new byte[] { 0, 58, 59, 255 }, store.GetBytes("bytes"));
		Assert.Equal(new Vector3(1.25f, -2f, 0.1f), store.GetVector3("vector"));
		Assert.Equal(new Quaternion(0.1f, 0.2f, 0.3f, 0.9f), store.GetQuaternion("rotation"));
		Assert.Equal(new Color(0.5f, 0.25f, 1f, 0.75f), store.GetColor("colour"));
		Assert.False(store.HasKey("gone"));
		Assert.Equal(0, store.GetInt("gone"));
		Assert.False(store.GetBool("missing", false));
		Assert.Equal("guest", store.GetString("missingName", "guest"));
		Assert.True(store.HasKey("missingName"));

		store.FlushAndCloneTo("clone");
		Assert.True(store.IsCurrentFileNameEqual("clone"));
		store.SetInt("gold", 1);
		store.Flush();
		Assert.Equal(-1234567, new TXTStorageData("profile").GetInt("gold"));
		Assert.Equal(1, new TXTStorageData("clone").GetInt("gold"));
		Assert.Equal("guest", new TXTStorageData("clone").GetString("missingName"));
	}
}
