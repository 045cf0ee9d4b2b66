/*
 * Builds the shop-related objects for the scene filler before the scene wakes. Fill routes each
 * component to a builder by its type. Each builder returns at once if its key field or components
 * are already present, so filling the same object twice adds nothing. The builders share ids,
 * which must stay in step: the price ids "silver_chest" and "gold_chest" are set in both
 * FillPrices and ChestsTab, the chest ids "silver" and "gold" in both FillPrices and FillChests,
 * and RunePackProduct is used by both the purchases manager and the rune pack's real price. The
 * shop also passes one exchange dialog and one thing description to every slot, tab and item it
 * builds.
 */
using System;
using System.Reflection;
using UnityEngine;
using static Host.SceneParts;

namespace Host
{
	/// <summary>
	/// What the scene files hold for the shop, the currency store and the chests: StorePricesManager's prices (one
	/// StorePrice a row of PricePreferences, with the exchange rates), InAppPurchasesManager's product ids,
	/// DropChestsManager's chests (silver and gold, each reading its chance table), the shop panel with its own thing
	/// description, exchange dialog, equipment and bag slots and its tabs (recommend, special, boosters, chests), and the
	/// store panel with its gold and rune tabs.
	/// </summary>
	public static class ShopScene
	{
		/// <summary>
		/// Gold given for one rune, and runes given for one gold, when a shortfall is exchanged.
		/// </summary>
		public const float GoldToRune = 100f;
		/// <summary>
		/// The reciprocal of GoldToRune (1 / 100).
		/// </summary>
		public const float RuneToGold = 0.01f;

		/// <summary>
		/// The billing product of the rune pack.
		/// </summary>
		public const string RunePackProduct = "rune_pack_1";

		/// <summary>
		/// Things for sale: id, "Group/Subgroup", category title.
		/// </summary>
		static readonly string[][] Things =
		{
			new[] { "weapon_1", "Items/Weapons", "shop_category_weapons" },
			new[] { "weapon_2", "Items/Weapons", "shop_category_weapons" },
			new[] { "clothes_1", "Items/Clothes", "shop_category_clothes" },
			new[] { "clothes_2", "Items/Clothes", "shop_category_clothes" },
			new[] { "armor_1", "Items/Armors", "shop_category_armors" },
			new[] { "armor_2", "Items/Armors", "shop_category_armors" },
			new[] { "jewel_1", "Items/Jewels", "shop_category_jewels" },
			new[] { "jewel_2", "Items/Jewels", "shop_category_jewels" },
			new[] { "shoes_1", "Items/Shoes", "shop_category_shoes" },
			new[] { "shoes_2", "Items/Shoes", "shop_category_shoes" },
			new[] { "bottle_life_1", "Consumables/Bottles", "shop_category_bottles" },
			new[] { "bottle_mana_1", "Consumables/Bottles", "shop_category_bottles" },
			new[] { "scroll_slowdown_1", "Consumables/Scrolls", "shop_category_scrolls" },
			new[] { "scroll_poisoning_1", "Consumables/Scrolls", "shop_category_scrolls" },
			new[] { "bottle_acceleration_1", "Consumables/Bottles", "shop_category_bottles" },
			new[] { "bottle_immortality_1", "Consumables/Bottles", "shop_category_bottles" },
			new[] { "bottle_increase_attack_1", "Consumables/Bottles", "shop_category_bottles" },
			new[] { "bottle_increase_resist_1", "Consumables/Bottles", "shop_category_bottles" },
			new[] { "bottle_regeneration_1", "Consumables/Bottles", "shop_category_bottles" },
			new[] { "scroll_damage_reduction_1", "Consumables/Scrolls", "shop_category_scrolls" }
		};

		/// <summary>
		/// These are the group halves of the Things rows' "Group/Subgroup" strings, given to both
		/// items tabs as their store groups.
		/// </summary>
		static readonly string[] ThingGroups = { "Items", "Consumables" };

		/// <summary>
		/// Boosts for sale, one price a boost template of BoostsManager (price id = boost id), bought for runes.
		/// </summary>
		static readonly string[] Boosts = { "boost_luck", "boost_rage", "boost_second_chance" };

		/// <summary>
		/// The shop's equipment slots, in the order of ThingsManager's inventory, and their masks.
		/// </summary>
		static readonly string[] InventorySlots = { "shopWeaponSlot", "shopClothesSlot", "shopArmorSlot", "shopJewelSlot", "shopShoesSlot", "shopConsumableSlot1", "shopConsumableSlot2" };

		/// <summary>
		/// Parallel to InventorySlots, so index i of each describes the same slot. For example,
		/// index 5 is shopConsumableSlot1, which accepts scrolls and bottles.
		/// </summary>
		static readonly InventoryType[] InventoryMasks =
		{
			InventoryType.Weapons, InventoryType.Clothes, InventoryType.Armors, InventoryType.Jewels, InventoryType.Shoes,
			InventoryType.Scrolls | InventoryType.Bottles, InventoryType.Scrolls | InventoryType.Bottles
		};

		/// <summary>
		/// Shop bag slot i (from 1) is "shopBagSlot{i}"; its icon, which is pressed to sell, is "shopBagThing{i}".
		/// </summary>
		public const int BagSlots = 8;

		/// <summary>
		/// The number of "rewardPlaceN" transforms the chests tab gets as content positions.
		/// </summary>
		const int RewardPlaces = 6;

		/// <summary>
		/// Called for each component the scene filler fills, before the scene wakes.
		/// </summary>
		public static void Fill(SceneFiller filler, Component component, int depth)
		{
			// Each component matches at most one branch. Components of any other type pass through
			// unchanged.
			if (component is StorePricesManager)
				FillPrices((StorePricesManager)component);
			else if (component is InAppPurchasesManager)
				SceneParts.Set(component, "androidProductIds", new[] { RunePackProduct });
			else if (component is DropChestsManager)
				FillChests((DropChestsManager)component);
			else if (component is ShopPanelControl)
				FillShop(filler, (ShopPanelControl)component);
			else if (component is GameStorePanelControl)
				FillStore(filler, (GameStorePanelControl)component);
		}

		/// <summary>
		/// Puts every StorePrice on the manager's own GameObject: 20 thing prices, 2 chests, 1
		/// respawn, 3 boosts, 1 gold pack and 1 rune pack, which is 28 components.
		/// </summary>
		static void FillPrices(StorePricesManager manager)
		{
			// Any existing StorePrice means the prices were already made, so a second fill does
			// not add 28 more.
			if (manager.GetComponents<StorePrice>().Length > 0)
				return;
			SceneParts.Set(manager, "goldToRuneExchangeValue", GoldToRune);
			SceneParts.Set(manager, "runeToGoldExchangeValue", RuneToGold);
			GameObject go = manager.gameObject;
			// Each row is id, group and category title. For example, "weapon_1" gets group
			// "Items/Weapons" and category "shop_category_weapons".
			foreach (string[] thing in Things)
			{
				StoreThingPrice price = Price<StoreThingPrice>(go, thing[0], thing[1]);
				SceneParts.Set(price, "thingId", thing[0]);
				SceneParts.Set(price, "itemCategory", thing[2]);
			}
			// The chestId values "silver" and "gold" are the ids FillChests gives the two
			// DropChests.
			SceneParts.Set(Price<StoreChestPrice>(go, "silver_chest", "Chests/Silver"), "chestId", "silver");
			SceneParts.Set(Price<StoreChestPrice>(go, "gold_chest", "Chests/Gold"), "chestId", "gold");
			// The respawn price only gets the common id, group, name and description fields.
			Price<StoreHeroRespawnPrice>(go, "hero_respawn", "Heroes/Respawn");
			foreach (string boost in Boosts)
				SceneParts.Set(Price<StoreBoostPrice>(go, boost, "Boosts/Boosts"), "boostId", boost);
			SceneParts.Set(Price<StoreGoldPackPrice>(go, "gold_pack_1", "Gold/Packs"), "itemIconName", "gold_pack_1_icon");
			// This price id is the same string as RunePackProduct, and it is also the store rune
			// item's priceId.
			StoreRunePackPrice runePack = Price<StoreRunePackPrice>(go, "rune_pack_1", "Rune/Packs");
			SceneParts.Set(runePack, "itemIconName", "rune_pack_1_icon");
			// The rune pack is bought through billing. Its single buy price is of type Real and
			// carries the same product id listed on InAppPurchasesManager.
			Price real = new Price(PriceTypeEnum.Real);
			SceneParts.Set(real, "androidProductId", RunePackProduct);
			SceneParts.Set(runePack, "buyPrices", new[] { real });
		}

		/// <summary>
		/// Sets the fields every StorePrice shares. Name and description keys are derived from the
		/// id, so "gold_pack_1" gets "store_name_gold_pack_1" and "store_description_gold_pack_1".
		/// </summary>
		static T Price<T>(GameObject go, string id, string group) where T : StorePrice
		{
			T price = go.AddComponent<T>();
			SceneParts.Set(price, "id", id);
			SceneParts.Set(price, "groupAndSubgrounp", group);
			SceneParts.Set(price, "itemName", "store_name_" + id);
			SceneParts.Set(price, "itemDescription", "store_description_" + id);
			return price;
		}

		/// <summary>
		/// The chests: silver gives one or two things of its table and some gold, gold gives things, gold and runes.
		/// </summary>
		static void FillChests(DropChestsManager manager)
		{
			// The same guard as for prices: existing DropChest components mean the chests are
			// done.
			if (manager.GetComponents<DropChest>().Length > 0)
				return;
			// Chest first sets a shared chance table. The Set call on the next line then
			// overwrites some of those values, so this order matters: silver ends up with gold
			// 50–100 instead of the shared 20–60.
			DropChest silver = Chest(manager.gameObject, "silver", DropChestType.Silver, 3);
			Set(silver, "forceDropThing", true, "thingFrom", 1, "thingTo", 2, "forceDropGold", true, "goldFrom", 50, "goldTo", 100);
			DropChest gold = Chest(manager.gameObject, "gold", DropChestType.Gold, 4);
			// Gold overwrites the shared ranges too: gold 150–300, and runes 1–3 instead of 1–2,
			// with runes forced.
			Set(gold, "forceDropThing", true, "thingFrom", 1, "thingTo", 2, "forceDropGold", true, "goldFrom", 150, "goldTo", 300, "forceDropRune", true, "runeFrom", 1, "runeTo", 3);
		}

		/// <summary>
		/// Every field name passed through the pair-list Set must exist on DropChest, or
		/// SceneParts.Set throws MissingFieldException.
		/// </summary>
		static DropChest Chest(GameObject go, string id, DropChestType type, int rewards)
		{
			DropChest chest = go.AddComponent<DropChest>();
			// The id doubles as the preset name, and the chest name key is derived from it, e.g.
			// "chest_name_silver".
			Set(chest, "id", id, "chestName", "chest_name_" + id, "type", type, "presetName", id, "rewardCount", rewards, "dropChestPercent", 0.1f);
			Set(chest, "bottleChance", 1f, "bottleFrom", 1, "bottleTo", 2, "scrollChance", 1f, "scrollFrom", 1, "scrollTo", 2, "thingChance", 2f);
			Set(chest, "goldChance", 1f, "goldFrom", 20, "goldTo", 60, "runeChance", 0.5f, "runeFrom", 1, "runeTo", 2);
			return chest;
		}

		/// <summary>
		/// Builds the whole shop under the panel's object. Order matters: the exchange dialog and
		/// thing description come first because slots, tabs and items all receive them.
		/// </summary>
		static void FillShop(SceneFiller filler, ShopPanelControl panel)
		{
			// tabsButtons is assigned last, so a set value means a full earlier build.
			if (Get(panel, "tabsButtons") != null)
				return;
			GameObject go = panel.gameObject;

			// One exchange dialog is shared by the panel, its thing description and every price
			// sub-item.
			FastExchangeControl exchange = Exchange(filler, go);
			SceneParts.Set(panel, "exchangeDialog", exchange);
			ThingDescriptionControl description = ThingDescription(filler, go, "shopThingDescription", exchange);
			SceneParts.Set(panel, "thingDescription", description);

			// The collider gives the shadow filter an area that can be pressed.
			TweensPlayer shadow = Child(go, "shadowFilter").AddComponent<TweensPlayer>();
			shadow.gameObject.AddComponent<BoxCollider>();
			SceneParts.Set(panel, "shadowFilter", shadow);

			// Slots are created in InventorySlots order, and defaultIconName is derived from the
			// object name, e.g. "shopWeaponSlot_background_icon".
			var inventorySlots = new ShopInventorySlot[InventorySlots.Length];
			for (int i = 0; i < inventorySlots.Length; i++)
			{
				inventorySlots[i] = Child(go, InventorySlots[i]).AddComponent<ShopInventorySlot>();
				SceneParts.Set(inventorySlots[i], "typeMask", InventoryMasks[i]);
				SceneParts.Set(inventorySlots[i], "defaultIconName", InventorySlots[i] + "_background_icon");
				Slot(filler, inventorySlots[i], description);
			}
			SceneParts.Set(panel, "inventorySlots", inventorySlots);

			// Slot numbering starts at 1, so i = 0 gives "shopBagSlot1" holding icon
			// "shopBagThing1". The icon's own collider makes it pressable.
			var bagSlots = new ShopBagSlot[BagSlots];
			for (int i = 0; i < BagSlots; i++)
			{
				bagSlots[i] = Child(go, "shopBagSlot" + (i + 1)).AddComponent<ShopBagSlot>();
				UISprite icon = Child(bagSlots[i].gameObject, "shopBagThing" + (i + 1)).AddComponent<UISprite>();
				icon.gameObject.AddComponent<BoxCollider>();
				SceneParts.Set(bagSlots[i], "icon", icon);
				Slot(filler, bagSlots[i], description);
			}
			SceneParts.Set(panel, "bagSlots", bagSlots);

			// The special tab comes first, so its rows are the first of their names.
			ShopTabButton[] buttons =
			{
				TabButton<ShopTabButton>(go, "specialTab", ShopType.Special, ItemsTab<ShopItemsTab>(filler, go, "itemsTab", ShopType.Special, description, exchange)),
				TabButton<ShopTabButton>(go, "recommendTab", ShopType.Recommend, ItemsTab<ShopRecommendTab>(filler, go, "recommendedTab", ShopType.Recommend, description, exchange)),
				TabButton<ShopTabButton>(go, "boostersTab", ShopType.Boosters, BoostersTab(filler, go)),
				TabButton<ShopChestTabButton>(go, "chestsTab", ShopType.Chests, ChestsTab(filler, panel, description))
			};
			// The chests tab's counter: the chests of both kinds owned, shown while another tab is open.
			SceneParts.Set(buttons[3], "allChestsCounter", ChestCounter(buttons[3].gameObject, "allChestsCounter", DropChestType.Silver | DropChestType.Gold));
			// Assigned last, because the guard at the top treats a set tabsButtons as "already
			// built".
			SceneParts.Set(panel, "tabsButtons", buttons);
		}

		/// <summary>
		/// Common tab setup. The tab's widget sits on its own object, and its content is a
		/// TweensPlayer on a "content" child.
		/// </summary>
		static T Tab<T>(SceneFiller filler, GameObject parent, string name, ShopType type) where T : ShopTab
		{
			T tab = Child(parent, name).AddComponent<T>();
			tab.gameObject.AddComponent<UIWidget>();
			SceneParts.Set(tab, "type", type);
			SceneParts.Set(tab, "content", Child(tab.gameObject, "content").AddComponent<TweensPlayer>());
			return tab;
		}

		/// <summary>
		/// A tab listing thing prices: a scroll list whose rows (one a subgroup) hold one item a price.
		/// </summary>
		static T ItemsTab<T>(SceneFiller filler, GameObject parent, string name, ShopType type, ThingDescriptionControl description, FastExchangeControl exchange) where T : ShopTab
		{
			// Used for both the special tab ("itemsTab") and the recommend tab ("recommendedTab").
			// Each call builds its own bar, list and templates.
			T tab = Tab<T>(filler, parent, name, type);
			GameObject go = tab.gameObject;
			SceneParts.Set(tab, "storeGroups", ThingGroups);

			// The collider and bounds widget give the drag-and-drop bar an area, and its alpha
			// tween shows and hides it.
			ShopDragAndDropBar bar = Child(go, "dragAndDropBar").AddComponent<ShopDragAndDropBar>();
			bar.gameObject.AddComponent<BoxCollider>();
			SceneParts.Set(bar, "viewTween", bar.gameObject.AddComponent<TweenAlpha>());
			SceneParts.Set(bar, "bounds", bar.gameObject.AddComponent<UIWidget>());
			SceneParts.Set(tab, "dragAndDropBar", bar);

			GameObject scroll = Child(go, "scrollList");
			UIPanel clip = scroll.AddComponent<UIPanel>();
			clip.baseClipRegion = new Vector4(0f, 0f, 4000f, 4000f);
			ManualBoundsScrollView list = scroll.AddComponent<ManualBoundsScrollView>();
			// Vertical movement limits the list to vertical scrolling.
			list.movement = UIScrollView.Movement.Vertical;
			SceneParts.Set(tab, "scrollList", list);
			// The wrapper is given the list's content child and the list itself, linking wrapper
			// and scroll view.
			WrapScrollItemContent wrapper = Child(go, "contentWrapper").AddComponent<WrapScrollItemContent>();
			SceneParts.Set(wrapper, "scrollContentRoot", Child(scroll, "content").transform);
			SceneParts.Set(wrapper, "scrollView", list);
			SceneParts.Set(tab, "contentWrapper", wrapper);

			// The row and item templates lie inactive under the tab; the tab copies them.
			GameObject row = Child(go, "rowTemplate");
			// The template row is inactive, so it never shows itself; only copies made from it do.
			row.SetActive(false);
			row.AddComponent<UIWidget>().height = 200;
			row.AddComponent<BoxCollider>();
			ShopScrollThingPriceItem item = row.AddComponent<ShopScrollThingPriceItem>();
			UIGrid grid = Child(row, "grid").AddComponent<UIGrid>();
			// At most 4 cells per grid line. If the copied row holds one cell per price, the 7
			// prices of Consumables/Bottles would lay out as lines of 4 and 3.
			grid.maxPerLine = 4;
			SceneParts.Set(item, "grid", grid);

			GameObject cell = Child(row, "itemTemplate");
			cell.SetActive(false);
			cell.AddComponent<UIWidget>();
			cell.AddComponent<BoxCollider>();
			ShopScrollThingPriceSubItem sub = cell.AddComponent<ShopScrollThingPriceSubItem>();
			UISprite icon = Child(cell, "icon").AddComponent<UISprite>();
			icon.gameObject.AddComponent<BoxCollider>();
			SceneParts.Set(sub, "icon", icon);
			SceneParts.Set(sub, "description", description);
			SceneParts.Set(sub, "exchangeDialog", exchange);
			SceneParts.Set(sub, "dragAndDropBar", bar);
			SceneParts.Set(sub, "freeKey", "MS_Shop_free");
			SceneParts.Set(sub, "lockHeroLevelKey", "MS_Thing_Description_lock_message");
			SceneParts.Set(sub, "lockHeroClassKey", "MS_Thing_Description_lock_by_class");
			// The order sub, then item, then tab matters. Each template is assigned to its
			// parent's field before the parent is owned, so Own finds the field set and does not
			// create a second object for it.
			Own(filler, sub, 0);
			SceneParts.Set(item, "subItemTemplate", sub);
			Own(filler, item, 0);
			SceneParts.Set(tab, "itemTemplate", item);
			Own(filler, tab, 0);
			return tab;
		}

		/// <summary>
		/// The boosters tab: one item a boost, each with its own info panel; the item's buy button is "{boostId}BuyBtn".
		/// </summary>
		static ShopBoostersTab BoostersTab(SceneFiller filler, GameObject parent)
		{
			// Boost items are named after their boost ids, and each item's priceId is also its
			// boost id, matching the StoreBoostPrice ids in FillPrices.
			ShopBoostersTab tab = Tab<ShopBoostersTab>(filler, parent, "boostsTab", ShopType.Boosters);
			var items = new ShopBoostItem[Boosts.Length];
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = Child(tab.gameObject, Boosts[i]).AddComponent<ShopBoostItem>();
				// flyEffectIds is an empty array rather than null.
				Set(items[i], "priceId", Boosts[i], "costPrefix", "(rune) ", "countTitleLocalization", "MS_Shop_boost_count", "flyEffectIds", new string[0]);
				GameObject buy = Child(items[i].gameObject, Boosts[i] + "BuyBtn");
				buy.AddComponent<BoxCollider>();
				SceneParts.Set(items[i], "buyButton", buy.AddComponent<UIButton>());
				Own(filler, items[i], 0);
			}
			SceneParts.Set(tab, "items", items);
			// The generic Own returns the tab after owning it, so it can be returned directly.
			return Own(filler, tab);
		}

		static ShopChestsTab ChestsTab(SceneFiller filler, ShopPanelControl panel, ThingDescriptionControl description)
		{
			ShopChestsTab tab = Tab<ShopChestsTab>(filler, panel.gameObject, "chestTab", ShopType.Chests);
			GameObject go = tab.gameObject;
			// These ids must match the chest price ids created in FillPrices.
			SceneParts.Set(tab, "silverChestPriceId", "silver_chest");
			SceneParts.Set(tab, "goldChestPriceId", "gold_chest");
			// Each object name is also the field name it is assigned to. Every button gets a
			// collider, a TweensPlayer and a UIButton.
			foreach (string button in new[] { "openSilverChestBtn", "openGoldChestBtn", "selectSilverChestBtn", "selectGoldChestBtn", "buyChestBtn" })
			{
				GameObject buttonObject = Child(go, button);
				buttonObject.AddComponent<BoxCollider>();
				buttonObject.AddComponent<TweensPlayer>();
				SceneParts.Set(tab, button, buttonObject.AddComponent<UIButton>());
			}
			foreach (string bar in new[] { "buySilverChestBar", "buyGoldChestBar" })
				SceneParts.Set(tab, bar, Child(go, bar).AddComponent<UIWidget>());
			SceneParts.Set(tab, "silverChestCounter", ChestCounter(go, "silverChestCounter", DropChestType.Silver));
			SceneParts.Set(tab, "goldChestCounter", ChestCounter(go, "goldChestCounter", DropChestType.Gold));

			var places = new Transform[RewardPlaces];
			for (int i = 0; i < places.Length; i++)
			{
				places[i] = Child(go, "rewardPlace" + (i + 1)).transform;
				// The places are spread along x at 0, 0.3, 0.6, 0.9, 1.2 and 1.5.
				places[i].localPosition = new Vector3(i * 0.3f, 0f, 0f);
			}
			SceneParts.Set(tab, "contentPositions", places);

			// The reward views are copied from these templates, which stay where they are with alpha 0.
			ShopChestThingRewardView thing = RewardView<ShopChestThingRewardView>(filler, go, "thingReward", ChestRewardType.Thing);
			SceneParts.Set(thing, "description", description);
			SceneParts.Set(thing, "shop", panel);
			SceneParts.Set(thing, "tryGetFailTween", Child(thing.gameObject, "tryGetFailTween").AddComponent<TweensPlayer>());
			// The templates are in the order gold, rune, thing. Only the thing view gets the
			// description, the shop panel and a fail tween.
			SceneParts.Set(tab, "templates", new ShopChestRewardView[]
			{
				RewardView<ShopChestGoldRewardView>(filler, go, "goldReward", ChestRewardType.Gold),
				RewardView<ShopChestRuneRewardView>(filler, go, "runeReward", ChestRewardType.Rune),
				thing
			});
			// Each template is owned on its own before the tab, because the array field is not a
			// Component and so Own on the tab would not reach the views.
			foreach (ShopChestRewardView view in (ShopChestRewardView[])Get(tab, "templates"))
				Own(filler, view, 0);
			Own(filler, tab, 0);
			return tab;
		}

		/// <summary>
		/// The type is a flag value: a counter for Silver, Gold, or both combined, as used for the
		/// tab button's counter.
		/// </summary>
		static ShopChestCounter ChestCounter(GameObject parent, string name, DropChestType type)
		{
			ShopChestCounter counter = Child(parent, name).AddComponent<ShopChestCounter>();
			SceneParts.Set(counter, "type", type);
			SceneParts.Set(counter, "tween", Child(counter.gameObject, "tween").AddComponent<TweensPlayer>());
			SceneParts.Set(counter, "counter", Child(counter.gameObject, "counter").AddComponent<UILabel>());
			return counter;
		}

		static T RewardView<T>(SceneFiller filler, GameObject parent, string name, ChestRewardType type) where T : ShopChestRewardView
		{
			GameObject go = Child(parent, name);
			// With widget alpha at 0 and its collider disabled, the template is invisible and
			// cannot be pressed where it lies.
			go.AddComponent<UIWidget>().alpha = 0f;
			go.AddComponent<BoxCollider>().enabled = false;
			T view = go.AddComponent<T>();
			SceneParts.Set(view, "viewFor", type);
			return view;
		}

		/// <summary>
		/// Icon names come from the button name, e.g. "specialTab_icon" and
		/// "specialTab_selected_icon".
		/// </summary>
		static T TabButton<T>(GameObject parent, string name, ShopType type, ShopTab tab) where T : ShopTabButton
		{
			GameObject go = Child(parent, name);
			go.AddComponent<BoxCollider>();
			T button = go.AddComponent<T>();
			SceneParts.Set(button, "type", type);
			SceneParts.Set(button, "tab", tab);
			SceneParts.Set(button, "button", go.AddComponent<UIButton>());
			SceneParts.Set(button, "icon", Child(go, "icon").AddComponent<UISprite>());
			SceneParts.Set(button, "defaultIconName", name + "_icon");
			SceneParts.Set(button, "selectedIconName", name + "_selected_icon");
			return button;
		}

		/// <summary>
		/// The store panel's tabs: gold (the gold pack, bought for runes) and rune (the rune pack, bought through billing).
		/// </summary>
		static void FillStore(SceneFiller filler, GameStorePanelControl panel)
		{
			// tabs is assigned last, so a set value means the store was already built.
			if (Get(panel, "tabs") != null)
				return;
			GameObject go = panel.gameObject;
			// The item is built as an argument, under the panel, before its tab exists. StoreTab
			// then moves it under the tab.
			StoreTab gold = StoreTab<StoreTab>(go, "goldTab", StoreType.Gold, StoreItem<StoreGoldIiem>(filler, go, "goldPack", "gold_pack_1"));
			// The search includes inactive children, so it finds the gold item even if its tab
			// starts inactive.
			SceneParts.Set(gold.GetComponentInChildren<StoreGoldIiem>(true), "costPrefix", "(rune) ");
			StoreRuneTab rune = StoreTab<StoreRuneTab>(go, "runeTab", StoreType.Rune, StoreItem<StoreRuneItem>(filler, go, "runePack", "rune_pack_1"));
			GameObject lockScreen = Child(rune.gameObject, "lockScreen");
			lockScreen.AddComponent<UIWidget>();
			// The lock screen starts inactive.
			lockScreen.SetActive(false);
			SceneParts.Set(rune, "lockScreen", lockScreen);
			GameObject cantDone = Child(rune.gameObject, "cantDoneOperation");
			// The cannot-do panel starts with alpha 0, so it is hidden until its control changes
			// it.
			cantDone.AddComponent<UIPanel>().alpha = 0f;
			StoreCantDoneOperationControl control = cantDone.AddComponent<StoreCantDoneOperationControl>();
			filler.Fill(control, 1);
			SceneParts.Set(rune, "cantDoneOperationControl", control);
			SceneParts.Set(panel, "tabs", new StoreTab[] { gold, rune });
		}

		/// <summary>
		/// The show button is named after the tab, e.g. "goldTabBtn". Its collider lets its
		/// UIEventListener receive presses.
		/// </summary>
		static T StoreTab<T>(GameObject parent, string name, StoreType type, StoreItem item) where T : StoreTab
		{
			GameObject go = Child(parent, name);
			go.AddComponent<UIWidget>();
			T tab = go.AddComponent<T>();
			SceneParts.Set(tab, "type", type);
			GameObject show = Child(go, name + "Btn");
			show.AddComponent<BoxCollider>();
			SceneParts.Set(tab, "showListener", show.AddComponent<UIEventListener>());
			SceneParts.Set(tab, "items", new[] { item });
			// Reparents the item, which was created under the panel, so it sits under its tab.
			item.transform.parent = go.transform;
			return tab;
		}

		/// <summary>
		/// A store item; its buy button is "{name}BuyBtn".
		/// </summary>
		static T StoreItem<T>(SceneFiller filler, GameObject parent, string name, string priceId) where T : StoreItem
		{
			// The buy button is named after the item, e.g. "runePackBuyBtn".
			T item = Child(parent, name).AddComponent<T>();
			SceneParts.Set(item, "priceId", priceId);
			GameObject buy = Child(item.gameObject, name + "BuyBtn");
			buy.AddComponent<BoxCollider>();
			SceneParts.Set(item, "buyButton", buy.AddComponent<UIButton>());
			Own(filler, item, 0);
			return item;
		}

		/// <summary>
		/// The exchange dialog offered when a price is short of gold or runes.
		/// </summary>
		static FastExchangeControl Exchange(SceneFiller filler, GameObject parent)
		{
			GameObject go = Child(parent, "exchangeDialog");
			// Created through SceneFiller.Add rather than AddComponent, the same way
			// ThingDescription creates its component.
			FastExchangeControl exchange = (FastExchangeControl)SceneFiller.Add(go, typeof(FastExchangeControl));
			go.AddComponent<TweenAlpha>();
			foreach (string button in new[] { "okButton", "cancelButton" })
			{
				GameObject buttonObject = Child(go, button);
				buttonObject.AddComponent<BoxCollider>();
				SceneParts.Set(exchange, button, buttonObject.AddComponent<UIButton>());
			}
			SceneParts.Set(exchange, "inputFilter", Child(go, "inputFilter").AddComponent<BoxCollider>());
			SceneParts.Set(exchange, "needBuyLocalizeKey", "MS_Fast_exchange_need_buy");
			// All four formats are a bare "{0}", so amounts are shown without extra colour or
			// prefix.
			foreach (string format in new[] { "goldColorFormat", "runeColorFormat", "goldPrefixFormat", "runePrefixFormat" })
				SceneParts.Set(exchange, format, "{0}");
			// Fill runs after the buttons, filter and keys are set. Passing depth 1 follows the
			// depths used with ThingDescription's Own.
			filler.Fill(exchange, 1);
			return exchange;
		}

		/// <summary>
		/// A slot of the shop: its backlight tween tints its own widget.
		/// </summary>
		static void Slot(SceneFiller filler, Component slot, ThingDescriptionControl description)
		{
			// The UIWidget must be added before ColorTween. ColorTween looks for a UIWidget on the
			// slot first and only adds one to the "backlight" child if none is found, so this
			// order makes the backlight tint the slot's own widget.
			GameObject go = slot.gameObject;
			go.AddComponent<UIWidget>();
			go.AddComponent<BoxCollider>();
			SceneParts.Set(slot, "description", description);
			SceneParts.Set(slot, "backlight", ColorTween(go, "backlight"));
			Own(filler, slot, 0);
		}

		/// <summary>
		/// A convenience overload so a builder can own a component and return it in one expression.
		/// </summary>
		static T Own<T>(SceneFiller filler, T component) where T : Component
		{
			Own(filler, component, 0);
			return component;
		}

		static void Own(SceneFiller filler, Component component, int depth)
		{
			// The name is qualified to reach SceneParts' four-argument Own. Components filled
			// through these helpers always use a fill depth of 1.
			SceneParts.Own(filler, component, depth, 1);
		}

		/// <summary>
		/// Takes alternating name and value arguments. An odd count throws IndexOutOfRangeException
		/// at the last name, and a name that is not a string fails its cast. The calls written
		/// SceneParts.Set in this file use the single-field version instead.
		/// </summary>
		static void Set(object target, params object[] fieldsAndValues)
		{
			for (int i = 0; i < fieldsAndValues.Length; i += 2)
				SceneParts.Set(target, (string)fieldsAndValues[i], fieldsAndValues[i + 1]);
		}

	}
}
