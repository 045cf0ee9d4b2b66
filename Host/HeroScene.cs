using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static Host.SceneParts;

namespace Host
{
	/// <summary>
	/// What the scene files hold for choosing and equipping the hero: SelectHeroManager's hero list (each with its class
	/// parameters prefab), ThingsManager's thing templates (children with their id and type; the things table fills the
	/// rest) and the hero choice panel with its equipment slots, bag slots, hero avatars and thing description, each slot
	/// a drop place on the UI layer seen by the UI camera.
	/// </summary>
	public static class HeroScene
	{
		const int UILayer = 5;
		const float SlotStep = 0.3f;
		const float SlotSize = 0.2f;

		/// <summary>
		/// The heroes: type, class parameters (strength, agility, intelligence, health, mana, damage, move speed, attack
		/// speed, strength/agility/intelligence per level).
		/// </summary>
		static readonly object[][] Heroes =
		{
			new object[] { HeroType.Lion, typeof(Warrior), 12f, 5f, 3f, 200, 50, 15f, 3f, 1.2f, 2f, 1f, 0.5f },
			new object[] { HeroType.Fox, typeof(Rogue), 6f, 12f, 4f, 150, 60, 12f, 3.5f, 0.9f, 1f, 2f, 0.5f },
			new object[] { HeroType.Hawk, typeof(Range), 5f, 10f, 6f, 140, 70, 14f, 3f, 1.1f, 1f, 1.5f, 1f },
			new object[] { HeroType.Salamander, typeof(Mage), 4f, 5f, 12f, 130, 120, 16f, 3f, 1.3f, 0.5f, 1f, 2f },
			new object[] { HeroType.Bear, typeof(Warrior), 14f, 3f, 3f, 240, 40, 14f, 2.8f, 1.3f, 2.5f, 0.5f, 0.5f },
			new object[] { HeroType.Snake, typeof(Rogue), 5f, 13f, 5f, 140, 70, 11f, 3.6f, 0.8f, 1f, 2f, 1f },
			new object[] { HeroType.Crow, typeof(Range), 5f, 11f, 7f, 135, 80, 13f, 3.1f, 1f, 1f, 1.5f, 1f },
			new object[] { HeroType.Spider, typeof(Mage), 5f, 4f, 13f, 125, 130, 17f, 2.9f, 1.4f, 0.5f, 1f, 2f }
		};

		/// <summary>
		/// The thing templates under ThingsManager: id, component, type, then the serialized fields the things table doesn't
		/// fill (name, value).
		/// </summary>
		static readonly object[][] Things =
		{
			new object[] { "weapon_1", typeof(ThingWeapon), InventoryType.Weapons },
			new object[] { "weapon_2", typeof(ThingWeapon), InventoryType.Weapons },
			new object[] { "clothes_1", typeof(ThingCloak), InventoryType.Clothes },
			new object[] { "clothes_2", typeof(ThingCloak), InventoryType.Clothes },
			new object[] { "armor_1", typeof(ThingCuirass), InventoryType.Armors },
			new object[] { "armor_2", typeof(ThingCuirass), InventoryType.Armors },
			new object[] { "jewel_1", typeof(ThingRing), InventoryType.Jewels },
			new object[] { "jewel_2", typeof(ThingNecklace), InventoryType.Jewels },
			new object[] { "shoes_1", typeof(ThingBoots), InventoryType.Shoes },
			new object[] { "shoes_2", typeof(ThingBoots), InventoryType.Shoes },
			new object[] { "bottle_life_1", typeof(ThingBottleLife), InventoryType.Bottles },
			new object[] { "bottle_mana_1", typeof(ThingBottleMana), InventoryType.Bottles },
			new object[] { "scroll_slowdown_1", typeof(ThingScrollSlowdown), InventoryType.Scrolls },
			new object[] { "scroll_poisoning_1", typeof(ThingScrollPoisoning), InventoryType.Scrolls },
			new object[] { "bottle_acceleration_1", typeof(ThingBottleAcceleration), InventoryType.Bottles },
			new object[] { "bottle_immortality_1", typeof(ThingBottleImmortality), InventoryType.Bottles },
			new object[] { "bottle_increase_attack_1", typeof(ThingBottleIncreaseAttack), InventoryType.Bottles, "duration", 15f, "percentage", 0.3f },
			new object[] { "bottle_increase_resist_1", typeof(ThingBottleIncreaseResist), InventoryType.Bottles },
			new object[] { "bottle_regeneration_1", typeof(ThingBottleRegeneration), InventoryType.Bottles },
			new object[] { "scroll_damage_reduction_1", typeof(ThingScrollDamageReduction), InventoryType.Scrolls }
		};

		/// <summary>
		/// The hero choice panel's equipment slots (in the order of ThingsManager's inventory) and their masks.
		/// </summary>
		public static readonly string[] InventorySlots = { "weaponSlot", "clothesSlot", "armorSlot", "jewelSlot", "shoesSlot", "consumableSlot1", "consumableSlot2" };

		static readonly InventoryType[] InventoryMasks =
		{
			InventoryType.Weapons, InventoryType.Clothes, InventoryType.Armors, InventoryType.Jewels, InventoryType.Shoes,
			InventoryType.StackableConsumable, InventoryType.StackableConsumable
		};

		/// <summary>
		/// Bag slot i (from 1) is the object "bagSlot{i}"; its thing (the icon that is pressed and dragged) is "bagThing{i}".
		/// </summary>
		public const int BagSlots = 8;

		const int AbilityItems = 6;

		/// <summary>
		/// Called for each component the scene filler fills, before the scene wakes.
		/// </summary>
		public static void Fill(SceneFiller filler, Component component, int depth)
		{
			if (component is SelectHeroManager)
				FillHeroes((SelectHeroManager)component);
			else if (component is ThingsManager)
				FillThings((ThingsManager)component);
			else if (component is ChooseHeroPanelControl)
				FillPanel(filler, (ChooseHeroPanelControl)component);
			else if (component is UIMenuManager || component is UIGameManager)
				FillDragAndDrop(filler, component);
		}

		static void FillHeroes(SelectHeroManager manager)
		{
			var heroes = (List<SelectHeroManager.HeroInfoContainer>)Get(manager, "heroes");
			if (heroes.Count > 0)
				return;
			foreach (object[] hero in Heroes)
			{
				HeroType type = (HeroType)hero[0];
				GameObject prefab = StandInPlayer.CreatePrefab(type + "Parameters");
				Component parameters = prefab.AddComponent((Type)hero[1]);
				string[] fields = { "baseStrength", "baseAgility", "baseIntelligence", "baseMaxHealth", "baseMaxMana", "baseDamage", "baseMoveSpeed", "baseAttackSpeed", "strengthPerLevel", "agilityPerLevel", "intelligencePerLevel" };
				for (int i = 0; i < fields.Length; i++)
					Set(parameters, fields[i], hero[i + 2]);
				Set(parameters, "damageType", parameters is Mage ? DamageTypeEnum.Magic : DamageTypeEnum.Physics);
				// Mages and shooters take their reach from the prefab (the others have the class's default).
				if (parameters is Mage || parameters is Range)
					Set(parameters, "baseAttackRange", 6);

				var info = new SelectHeroManager.HeroInfoContainer();
				Set(info, "heroType", type);
				Set(info, "heroParameters", parameters);
				Set(info, "heroName", "hero_name_" + type);
				Set(info, "description", "hero_description_" + type);
				Set(info, "modelTemplateName", type.ToString());
				Set(info, "abilitiesKey", type.ToString());
				heroes.Add(info);
			}
		}

		static void FillThings(ThingsManager manager)
		{
			if (manager.GetComponentsInChildren<ThingBase>(true).Length > 0)
				return;
			GameObject things = Child(manager.gameObject, "things");
			foreach (object[] thing in Things)
			{
				string id = (string)thing[0];
				Component template = Child(things, id).AddComponent((Type)thing[1]);
				Set(template, "thingId", id);
				Set(template, "thingName", "thing_name_" + id);
				Set(template, "description", "thing_description_" + id);
				Set(template, "iconName", id + "_icon");
				Set(template, "thingType", thing[2]);
				// As the prefabs hold it: ThingBase.Init reads the usable column over it, the bottles' and scrolls' Init don't.
				Set(template, "availableForUse", true);
				for (int i = 3; i < thing.Length; i += 2)
					Set(template, (string)thing[i], thing[i + 1]);
			}
			var classes = (List<ThingClassData>)Get(manager, "classDataList");
			if (classes.Count > 0)
				return;
			Color[] colors = { Color.white, new Color(0.2f, 0.4f, 1f, 1f), new Color(0.7f, 0.2f, 1f, 1f), new Color(1f, 0.8f, 0.1f, 1f), new Color(1f, 0.3f, 0.1f, 1f) };
			int index = 0;
			foreach (ThingClassType type in Enum.GetValues(typeof(ThingClassType)))
			{
				ThingClassData data = new ThingClassData(type);
				data.backlightColor = colors[index++ % colors.Length];
				data.localizeKey = "thing_class_" + type;
				classes.Add(data);
			}
		}

		/// <summary>
		/// The drag icon that follows a dragged thing, and the UI camera that finds the slot under the finger, beside the
		/// menu's (or a level's) user interface.
		/// </summary>
		static void FillDragAndDrop(SceneFiller filler, Component ui)
		{
			if (ui.GetComponentInChildren<DragAndDropControl>(true) != null)
				return;
			DragAndDropControl drag = Child(ui.gameObject, "dragAndDrop").AddComponent<DragAndDropControl>();
			UISprite icon = Child(drag.gameObject, "dradIcon").AddComponent<UISprite>();
			Set(drag, "dradIcon", icon);
			if (ui.GetComponentInChildren<UICamera>(true) == null)
			{
				GameObject cameraObject = Child(ui.gameObject, "uiRootCamera");
				cameraObject.transform.position = new Vector3(0f, 0f, -10f);
				Camera camera = cameraObject.AddComponent<Camera>();
				camera.orthographic = true;
				camera.orthographicSize = 1f;
				cameraObject.AddComponent<UICamera>();
			}
		}

		static void FillPanel(SceneFiller filler, ChooseHeroPanelControl panel)
		{
			if (Get(panel, "inventorySlots") != null)
				return;
			GameObject go = panel.gameObject;

			foreach (string toggle in new[] { "info", "inventory", "scrollView" })
			{
				GameObject toggleObject = Child(go, toggle);
				toggleObject.AddComponent<UIPanel>();
				Set(panel, toggle, toggleObject.AddComponent<PanelDepthToggle>());
			}
			foreach (string listener in new[] { "heroRotation", "lockScreen" })
			{
				GameObject listenerObject = Child(go, listener);
				listenerObject.AddComponent<BoxCollider>();
				listenerObject.AddComponent<UIWidget>();
				Set(panel, listener, listenerObject.AddComponent<UIEventListener>());
			}
			GameObject shadow = Child(go, "shadow");
			shadow.AddComponent<BoxCollider>();
			Set(panel, "shadow", shadow.AddComponent<UIWidget>());

			ThingDescriptionControl description = ThingDescription(filler, go, "thingDescription", null);
			Set(panel, "thingDescription", description);

			var inventorySlots = new ChooseHeroInventorySlot[InventorySlots.Length];
			for (int i = 0; i < inventorySlots.Length; i++)
			{
				GameObject slotObject = Child(go, InventorySlots[i]);
				slotObject.transform.localPosition = new Vector3((i - 3) * SlotStep, 0.5f, 0f);
				inventorySlots[i] = slotObject.AddComponent<ChooseHeroInventorySlot>();
				Set(inventorySlots[i], "typeMask", InventoryMasks[i]);
				Set(inventorySlots[i], "defaultIconName", InventorySlots[i] + "_background_icon");
				Slot(filler, inventorySlots[i], description);
			}
			Set(panel, "inventorySlots", inventorySlots);

			var bagSlots = new ChooseHeroBagSlot[BagSlots];
			for (int i = 0; i < BagSlots; i++)
			{
				GameObject slotObject = Child(go, "bagSlot" + (i + 1));
				slotObject.transform.localPosition = new Vector3((i - 3.5f) * SlotStep, -0.5f, 0f);
				bagSlots[i] = slotObject.AddComponent<ChooseHeroBagSlot>();
				Set(bagSlots[i], "icon", Child(slotObject, "bagThing" + (i + 1)).AddComponent<UISprite>());
				Slot(filler, bagSlots[i], description);
			}
			Set(panel, "bagSlots", bagSlots);

			var avatars = new List<ChooseHeroAvatar>();
			foreach (object[] hero in Heroes)
			{
				ChooseHeroAvatar avatar = Child(go, "avatar" + hero[0]).AddComponent<ChooseHeroAvatar>();
				Set(avatar, "type", hero[0]);
				Set(avatar, "available", true);
				Own(filler, avatar, 0);
				avatars.Add(avatar);
			}
			Set(panel, "heroAvatars", avatars.ToArray());

			var abilities = new ChooseHeroAbilityItem[AbilityItems];
			for (int i = 0; i < AbilityItems; i++)
			{
				abilities[i] = Child(go, "ability" + (i + 1)).AddComponent<ChooseHeroAbilityItem>();
				Own(filler, abilities[i], 0);
			}
			Set(panel, "abilityItems", abilities);

			Own(filler, panel, 0);
		}

		/// <summary>
		/// A slot: its backlight tween tints its own widget; it is a drop place on the UI layer.
		/// </summary>
		static void Slot(SceneFiller filler, Component slot, ThingDescriptionControl description)
		{
			GameObject go = slot.gameObject;
			go.layer = UILayer;
			go.AddComponent<UIWidget>();
			BoxCollider collider = go.AddComponent<BoxCollider>();
			collider.size = new Vector3(SlotSize, SlotSize, SlotSize);
			DragAndDropPlace place = go.AddComponent<DragAndDropPlace>();
			Set(place, "owner", go);
			Set(place, "target", slot);

			Set(slot, "description", description);
			Set(slot, "backlight", ColorTween(go, "backlight"));
			Own(filler, slot, 0);
		}

		static void Own(SceneFiller filler, Component component, int depth)
		{
			SceneParts.Own(filler, component, depth, 0);
		}

	}
}
