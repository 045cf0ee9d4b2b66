using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HeroTests
{
	/// <summary>
	/// Boots to the menu as a new start of the program in that data folder (the profile left open in memory goes with
	/// the old process).
	/// </summary>
	static string Boot(string dataFolder = null)
	{
		dataFolder = GameRun.StartInMenu(dataFolder);
		// The map is up, and the menu takes taps, once its panel has faded in.
		Assert.True(GameRun.Until(() => GameRun.Active("chooseHeroBtn") != null && UnityEngine.Object.FindObjectOfType<GlobalMapPanelControl>().IsShow));
		return dataFolder;
	}

	/// <summary>
	/// Puts count of a thing in the first empty bag slot, as a chest or the shop does.
	/// </summary>
	static void PutInBag(string id, int count = 1)
	{
		BagContainer bag = ThingsManager.Instance.Bag;
		var ids = new List<string>();
		for (int i = 0; i < count; i++)
			ids.Add(id);
		bag.TryAddTo(ids, Array.Find(bag.Slots, s => s.IsEmpty));
	}

	/// <summary>
	/// From the global map to the hero choice, on its inventory tab.
	/// </summary>
	static void OpenInventory()
	{
		Assert.True(GameRun.Click("chooseHeroBtn"));
		GameRun.Frames(10);
		Assert.True(GameRun.Click("showInventoryListener"));
		GameRun.Frames(10);
	}

	static string Equipped(string slot)
	{
		return GameRun.Active(slot).GetComponent<ChooseHeroInventorySlot>().ThingId;
	}

	static ChooseHeroBagSlot Bag(int slot)
	{
		return GameRun.Active("bagSlot" + slot).GetComponent<ChooseHeroBagSlot>();
	}

	[Fact]
	public void AThingEquippedInASlotOfItsTypeChangesTheHeroAndIsSaved()
	{
		string data = Boot();
		PutInBag("weapon_1");
		OpenInventory();
		Inventory hero = ThingsManager.Instance.Inventory;
		float strength = hero.Strength;
		float damage = hero.Damage + hero.AdditionalDamage;

		Assert.True(Host.Program.Drag("bagThing1", "weaponSlot"));

		Assert.Equal("weapon_1", Equipped("weaponSlot"));
		Assert.True(Bag(1).IsEmpty);
		Assert.Equal(strength + 2, hero.Strength);
		Assert.Equal(damage + 5, hero.Damage + hero.AdditionalDamage);
		Assert.Equal("weapon_1;1", PlayersManager.Instance.GetHeroThings(HeroType.Lion));
		StandInPlayer.Quit();

		Boot(data);
		Assert.Equal(strength + 2, ThingsManager.Instance.Inventory.Strength);
		OpenInventory();
		Assert.Equal("weapon_1", Equipped("weaponSlot"));
		Assert.True(Bag(1).IsEmpty);
		Transform panel = UnityEngine.Object.FindObjectOfType<ChooseHeroPanelControl>().transform;
		Assert.Equal(((int)(strength + 2)).ToString(), panel.Find("strengthLbl").GetComponent<UILabel>().text);

		// Pressing the equipped thing shows its description.
		Assert.True(GameRun.Click("weaponSlot"));
		Assert.NotNull(GameRun.Active("thingDescription"));
		Assert.Equal(ThingsManager.Instance.GetThingName("weapon_1"), panel.Find("thingDescription/nameTitle").GetComponent<UILabel>().text);
	}

	[Fact]
	public void AThingIsRefusedByASlotOfAnotherTypeAFullBagSlotOrAHeroClassThatCannotUseIt()
	{
		Boot();
		PutInBag("weapon_1");
		PutInBag("scroll_poisoning_1");
		PutInBag("weapon_1", 5);
		OpenInventory();

		// A weapon is no clothing.
		Host.Program.Drag("bagThing1", "clothesSlot");
		Assert.Null(Equipped("clothesSlot"));
		Assert.Equal("weapon_1", Bag(1).ThingId);

		// A bag slot with five weapons takes no sixth.
		Host.Program.Drag("bagThing1", "weaponSlot");
		Assert.Equal("weapon_1", Equipped("weaponSlot"));
		Host.Program.Drag("weaponSlot", "bagSlot3");
		Assert.Equal("weapon_1", Equipped("weaponSlot"));
		Assert.Equal(5, Bag(3).Count);

		// The poisoning scroll is for rogues and mages, not the warrior lion; the fox takes it.
		Host.Program.Drag("bagThing2", "consumableSlot1");
		Assert.Null(Equipped("consumableSlot1"));
		Assert.Equal("scroll_poisoning_1", Bag(2).ThingId);
		Assert.True(GameRun.Click("avatarFox"));
		Host.Program.Drag("bagThing2", "consumableSlot1");
		Assert.Equal("scroll_poisoning_1", Equipped("consumableSlot1"));
		Assert.Equal("scroll_poisoning_1;1", PlayersManager.Instance.GetHeroThings(HeroType.Fox));
	}

	[Fact]
	public void TheChosenHeroIsTheOneSpawnedInTheNextStage()
	{
		string data = Boot();
		Assert.True(GameRun.Click("chooseHeroBtn"));
		GameRun.Frames(10);
		Assert.True(GameRun.Click("avatarFox"));
		Assert.True(GameRun.Click("backBtn"));
		StandInPlayer.Quit();

		Boot(data);
		Assert.Equal(HeroType.Fox, SelectHeroManager.SelectedHeroType);
		MenuManager.Instance.StartAdventureGame();
		Assert.True(GameRun.Until(() => StandInPlayer.SceneName.StartsWith("Level_") && HeroManager.CurrentHero != null, 1800));
		Assert.IsType<FoxHero>(HeroManager.CurrentHero);
	}
}
