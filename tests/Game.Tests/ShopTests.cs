using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Prime31;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// A balance change the test makes itself, logged as the game's own reasons are.
	/// </summary>
	class TestReason : ReasonChange
	{
		public TestReason(int currentValue, int changeAmount) : base(currentValue, changeAmount) { }

		public override string Serialize
		{
			get { return GetType() + "," + base.Serialize + ",test"; }
		}
	}

	static PlayersManager Player
	{
		get { return PlayersManager.Instance; }
	}

	/// <summary>
	/// Boots as a new start of the program in that data folder and waits in the menu.
	/// </summary>
	static string Boot(string dataFolder = null)
	{
		dataFolder = GameRun.StartInMenu(dataFolder);
		GameRun.Frames(5);
		return dataFolder;
	}

	static void SetGold(int amount)
	{
		if (Player.Gold > amount)
			Assert.True(Player.TryDebitGold(Player.Gold - amount, new TestReason(Player.Gold, amount - Player.Gold)));
		else if (Player.Gold < amount)
			Player.CreditGold(amount - Player.Gold, new TestReason(Player.Gold, amount - Player.Gold));
	}

	static void SetRune(int amount)
	{
		if (Player.Rune > amount)
			Assert.True(Player.TryDebitRune(Player.Rune - amount, new TestReason(Player.Rune, amount - Player.Rune)));
		else if (Player.Rune < amount)
			Player.CreditRune(amount - Player.Rune, new TestReason(Player.Rune, amount - Player.Rune));
	}

	/// <summary>
	/// The profile's reason log for "gold" or "rune", one record a change.
	/// </summary>
	static string[] Reasons(string currency)
	{
		var storage = (IStorageData)typeof(PlayersManager).GetProperty("CurrentPlayer", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		return storage.GetString(currency + "Reasons", string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
	}

	/// <summary>
	/// The things in the bag, as the profile keeps it ("id-count" a slot).
	/// </summary>
	static string[] Bag
	{
		get { return Player.BagThings.Split(',').Where(s => !s.EndsWith("-0")).Select(s => s.Split('-')[0]).ToArray(); }
	}

	internal static void OpenShop()
	{
		Assert.True(GameRun.Click("storeBtn"));
		Assert.True(GameRun.Until(() => UnityEngine.Object.FindObjectOfType<ShopPanelControl>().IsShow));
	}

	/// <summary>
	/// Taps the shop's offer of a thing in the special tab, which opens its description, then the description's buy button.
	/// </summary>
	internal static void TapBuy(string thingId)
	{
		ShopScrollThingPriceSubItem item = UnityEngine.Object.FindObjectsOfType<ShopScrollThingPriceSubItem>()
			.First(i => i.GetComponentInParent<ShopItemsTab>() != null && ((StoreThingPrice)Field(i, "price")).ThingId == thingId);
		Host.Program.Click(item.gameObject);
		GameRun.Frames(10);
		Assert.True(GameRun.Click("buyBtn"));
		GameRun.Frames(10);
	}

	static object Field(object target, string name)
	{
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}

	static FastExchangeControl Exchange
	{
		get { return UnityEngine.Object.FindObjectOfType<ShopPanelControl>().GetComponentInChildren<FastExchangeControl>(true); }
	}

	[Fact]
	public void BuyingAThingDebitsItsPriceIntoTheBagAndTooLittleGoldIsRefused()
	{
		Boot();
		SetGold(150);
		OpenShop();

		TapBuy("weapon_1");
		Assert.Equal(50, Player.Gold);
		Assert.Equal(new[] { "weapon_1" }, Bag);
		Assert.StartsWith("StoreThingPrice+BuyThingReasonChange,150,-100,weapon_1", Reasons("gold").Last());

		// A bottle (20 gold) is on sale too and lands in the bag.
		TapBuy("bottle_life_1");
		Assert.Equal(new[] { "weapon_1", "bottle_life_1" }, Bag);

		// weapon_2 costs 300 gold: nothing is debited or bagged; the exchange for the shortfall is offered instead.
		int reasons = Reasons("gold").Length;
		TapBuy("weapon_2");
		Assert.Equal(30, Player.Gold);
		Assert.DoesNotContain("weapon_2", Bag);
		Assert.Equal(reasons, Reasons("gold").Length);
		Assert.True(Exchange.gameObject.activeInHierarchy);
	}

	[Fact]
	public void BuyingABoostDebitsItsRunesForOneMoreAndTooFewRunesAreRefused()
	{
		Boot();
		SetRune(7);
		OpenShop();
		Assert.True(GameRun.Click("boostersTab"));
		GameRun.Frames(5);
		int owned = Player.HowManyBoostsIHave("boost_luck");

		// boost_luck costs 5 runes (PricePreferences); the item's count shows the boosts owned.
		Assert.True(GameRun.Click("boost_luckBuyBtn"));
		Assert.Equal(2, Player.Rune);
		Assert.Equal(owned + 1, Player.HowManyBoostsIHave("boost_luck"));
		Assert.StartsWith("StoreBoostPrice+BuyBoosReasonChange,7,-5,boost_luck", Reasons("rune").Last());
		ShopBoostItem item = UnityEngine.Object.FindObjectsOfType<ShopBoostItem>().Single(i => i.name == "boost_luck");
		Assert.Equal((owned + 1).ToString(), ((UILabel)Field(item, "count")).text);

		// Two runes are short of another: nothing is debited or added, and the rune store opens instead.
		int reasons = Reasons("rune").Length;
		Assert.True(GameRun.Click("boost_luckBuyBtn"));
		Assert.True(GameRun.Until(() => UnityEngine.Object.FindObjectOfType<GameStorePanelControl>().IsShow));
		Assert.Equal(2, Player.Rune);
		Assert.Equal(owned + 1, Player.HowManyBoostsIHave("boost_luck"));
		Assert.Equal(reasons, Reasons("rune").Length);
	}

	[Fact]
	public void SellingAThingFromTheBagCreditsItsSellPrice()
	{
		string data = Boot();
		// The bag keeps its eight slots as "id-count".
		Player.BagThings = "weapon_2-1" + string.Concat(Enumerable.Repeat(",-0", 7));
		StandInPlayer.Quit();
		Boot(data);
		SetGold(10);
		OpenShop();

		// Pressing the thing in the bag opens its description for selling.
		Assert.True(GameRun.Click("shopBagThing1"));
		GameRun.Frames(10);
		Assert.True(GameRun.Click("sellBtn"));
		GameRun.Frames(5);

		Assert.Equal(160, Player.Gold);
		Assert.DoesNotContain("weapon_2", Bag);
		Assert.StartsWith("StoreThingPrice+SellThingReasonChange,10,150,weapon_2", Reasons("gold").Last());
	}

	[Fact]
	public void ExchangesMoveCurrencyAtTheConfiguredRates()
	{
		Boot();
		SetGold(30);
		SetRune(20);
		OpenShop();

		// 70 gold short of weapon_1: one rune buys the shortfall at 100 gold a rune, and the thing is then bought.
		TapBuy("weapon_1");
		Assert.True(GameRun.Click("okButton"));
		GameRun.Frames(5);
		Assert.Equal(19, Player.Rune);
		Assert.Equal(0, Player.Gold);
		Assert.Contains("weapon_1", Bag);
		Assert.StartsWith("FastExchangeControl+FastExchangeRuneReasonChange,20,-1,100", Reasons("rune").Last());
		string[] gold = Reasons("gold");
		Assert.StartsWith("FastExchangeControl+FastExchangeGoldReasonChange,30,70,100", gold[gold.Length - 2]);

		// The store's gold pack: 1000 gold for 10 runes (PricePreferences gold_pack_1).
		Assert.True(GameRun.Click("goldBtn"));
		Assert.True(GameRun.Until(() => UnityEngine.Object.FindObjectOfType<GameStorePanelControl>().IsShow));
		Assert.True(GameRun.Click("goldPackBuyBtn"));
		Assert.Equal(9, Player.Rune);
		Assert.Equal(1000, Player.Gold);
		Assert.StartsWith("StoreGoldPackPrice+TryBuyGoldPackReasonChange,19,-10,gold_pack_1", Reasons("rune").Last());
		Assert.StartsWith("StoreGoldPackPrice+BuySuccessfulGoldPackReasonChange,0,1000,gold_pack_1", Reasons("gold").Last());
	}

	[Fact]
	public void AnOpenedChestGivesRewardsFromItsChanceTableCreditedOnce()
	{
		Boot();
		Player.AddChest("silver", 1);
		int gold = Player.Gold;
		OpenShop();
		Assert.True(GameRun.Click("openSilverChestBtn"));
		GameRun.Frames(10);

		Assert.Equal(0, Player.HowManyChestsIHave("silver"));
		Assert.StartsWith("silver-", Player.LastOpenChest);
		ChestReward[] rewards = DropChest.DeserializeRewards(Player.LastOpenChest.Split('-')[1]);
		string[] table = { "weapon_1", "clothes_1", "armor_1", "jewel_1", "shoes_1", "bottle_life_1", "bottle_mana_1", "scroll_slowdown_1" };
		Assert.Contains(rewards, r => r.type == ChestRewardType.Thing);
		Assert.All(rewards.Where(r => r.type == ChestRewardType.Thing), r => Assert.Contains(r.thingId, table));

		// Each reward is claimed by tapping its view, and tapped again while the view still stands.
		int goldRewards = rewards.Where(r => r.type == ChestRewardType.Gold).Sum(r => r.amount);
		int runeRewards = rewards.Where(r => r.type == ChestRewardType.Rune).Sum(r => r.amount);
		int rune = Player.Rune;
		List<ShopChestRewardView> views = UnityEngine.Object.FindObjectsOfType<ShopChestRewardView>().Where(v => v.name.EndsWith("(Clone)")).ToList();
		Assert.Equal(rewards.Length, views.Count);
		foreach (ShopChestRewardView view in views)
		{
			GameObject target = view.gameObject;
			Host.Program.Click(target);
			GameRun.Frames(2);
			if (target != null)
				Host.Program.Click(target);
			GameRun.Frames(30);
		}
		Assert.Equal(gold + goldRewards, Player.Gold);
		Assert.Equal(rune + runeRewards, Player.Rune);
		foreach (ChestReward thing in rewards.Where(r => r.type == ChestRewardType.Thing))
			Assert.Contains(thing.thingId, Bag.Concat(Player.GetHeroThings(SelectHeroManager.SelectedHeroType).Split(',', ';')));
		Assert.Equal(string.Empty, Player.LastOpenChest);
		Assert.Equal(goldRewards > 0 ? 1 : 0, Reasons("gold").Count(r => r.StartsWith("ChestReward+GetChestRewardReasonChange")));
	}

	[Fact]
	public void ARunePackIsRefusedWhileBillingAnswersUnpaidAndCreditedOnceWhenPaid()
	{
		Boot();
		int rune = Player.Rune;
		Assert.True(GameRun.Click("runeBtn"));
		Assert.True(GameRun.Until(() => UnityEngine.Object.FindObjectOfType<GameStorePanelControl>().IsShow));
		GameRun.Frames(40);

		Assert.True(GameRun.Click("runePackBuyBtn"));
		GameRun.Frames(5);
		Assert.Equal(rune, Player.Rune);

		// The test reports billing supported, the pack on sale, and then the purchase paid.
		GoogleIABManager.RaiseBillingSupported();
		GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo> { new GoogleSkuInfo { productId = "rune_pack_1", price = "$0.99", priceCurrencyCode = "USD" } });
		GameRun.Frames(2);
		Assert.True(GameRun.Click("runePackBuyBtn"));
		Assert.Equal(rune, Player.Rune);
		GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase { productId = "rune_pack_1" });
		GameRun.Frames(5);

		Assert.Equal(rune + 100, Player.Rune);
		Assert.Single(Reasons("rune"), r => r.StartsWith("StoreRunePackPrice+BuyRunePackReasonChange"));
	}
}
