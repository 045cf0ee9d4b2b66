/*
 * Loads thing settings from two CSV files and keeps template things that are child components of
 * this object. It answers lookups by id from those templates. The templates are collected and
 * initialised lazily on first access to ThingTemplates, which also loads the CSV files if Awake
 * has not. GetThing clones a template for an owner. The Inventory property builds the hero's slots
 * and fills them from a saved string, and changes to the inventory and the bag are written back
 * through PlayersManager. Timers lock things by id until they expire, and static helpers swap the
 * contents of two slots.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// A per-class inspector entry. The constructor starts with a clear colour and an empty key, which
/// match the values the lookups return for an unlisted class.
/// </summary>
[Serializable]
public class ThingClassData
{
	public ThingClassType thingClass;

	public Color backlightColor;

	public string localizeKey;

	public ThingClassData(ThingClassType thingClass)
	{
		this.thingClass = thingClass;
		backlightColor = Color.clear;
		localizeKey = string.Empty;
	}
}

public class ThingsManager : SingletonMonoBehaviour<ThingsManager>
{
	/// <summary>
	/// Pairs a thing id with its timer. It mirrors the timer's remaining time through the tick
	/// handler attached in the constructor, and RemainingTime holds the full lock time until the
	/// first tick.
	/// </summary>
	public class LockedThing
	{
		public string id;

		public Timer timer;

		private float remainingTime;

		public float RemainingTime
		{
			get
			{
				return remainingTime;
			}
		}

		public LockedThing(string id, Timer timer, float time)
		{
			this.id = id;
			this.timer = timer;
			this.timer.OnTimeOutTickRemainingTime += UpdateRemainingTime;
			remainingTime = time;
		}

		private void UpdateRemainingTime(float time)
		{
			remainingTime = time;
		}
	}

	[SerializeField]
	private List<ThingClassData> classDataList = new List<ThingClassData>();

	private const int BAG_SLOT_COUNT = 8;

	/// <summary>
	/// Keyed by template Id and filled once by ThingTemplates. Because Dictionary.Add is used, two
	/// templates with the same Id throw there.
	/// </summary>
	private readonly Dictionary<string, ThingBase> thingTemplates = new Dictionary<string, ThingBase>();

	/// <summary>
	/// Holds the clones made by GetThing; each clone leaves this list through its OnDestroyInstance
	/// event.
	/// </summary>
	private readonly List<ThingBase> thingInstances = new List<ThingBase>();

	/// <summary>
	/// Static, so parsed rows outlive any one manager, and parsing runs only while this list is
	/// null or empty.
	/// </summary>
	private static List<ReadWriteCsv.CsvRow> loadedPreferences;

	/// <summary>
	/// Rows whose first column is a template id; they are passed to that template's
	/// AddConditionalParameter.
	/// </summary>
	private static List<ReadWriteCsv.CsvRow> thingsReferences;

	/// <summary>
	/// Set once both CSV lists have been applied, so each template's Init runs at most once per
	/// manager.
	/// </summary>
	private bool isInit;

	/// <summary>
	/// Built lazily by the Inventory property, and set back to null when the current player
	/// changes.
	/// </summary>
	private Inventory inventory;

	private readonly BagContainer bag = new BagContainer(8);

	/// <summary>
	/// Holds at most one entry per id, because LockThing restarts an existing entry rather than
	/// adding another.
	/// </summary>
	private List<LockedThing> lockedThings = new List<LockedThing>();

	/// <summary>
	/// Refreshes the containers on each player change and saves the bag on each bag change. It
	/// loads the CSV lists only if no earlier instance has already filled them.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		PlayersManager.OnCurrentPlayerRewriteOnClient += UpdateThingsContainers;
		PlayersManager.OnCurrentPlayerChanged += UpdateThingsContainers;
		bag.OnBagChanged += SaveBag;
		if (loadedPreferences == null || loadedPreferences.Count == 0)
		{
			LoadedPreferences();
		}
	}

	protected override void OnDestroy()
	{
		PlayersManager.OnCurrentPlayerRewriteOnClient -= UpdateThingsContainers;
		PlayersManager.OnCurrentPlayerChanged -= UpdateThingsContainers;
		base.OnDestroy();
	}

	/// <summary>
	/// Parses two cached CSV files into the static lists, skipping the header and any row whose
	/// first column is empty. After each parse it requests a download whose callback only rewrites
	/// the cached file, so newer data is used only by a later parse, not by these lists.
	/// </summary>
	private void LoadedPreferences()
	{
		using (MemoryStream stream = new MemoryStream(PreloadCSVConfigsManager.LoadCsvFile("ThingsManager")))
		{
			using (ReadWriteCsv.CsvFileReader csvFileReader = new ReadWriteCsv.CsvFileReader(stream))
			{
				ReadWriteCsv.CsvRow row = new ReadWriteCsv.CsvRow();
				// Reads the header row and discards it.
				csvFileReader.ReadRow(row);
				loadedPreferences = new List<ReadWriteCsv.CsvRow>();
				while (csvFileReader.ReadRow(row))
				{
					if (!row[0].IsNullOrEmpty())
					{
						// The row is cloned because the same row object is refilled by the next
						// ReadRow.
						loadedPreferences.Add(row.Clone());
					}
				}
			}
		}
		// The downloaded bytes replace the cached copy; the rows already parsed stay as they are.
		LoadFromWWWManager.LoadDataRequest("ThingsManager", delegate(byte[] data)
		{
			PreloadCSVConfigsManager.SaveCsvFile("ThingsManager", data);
		});
		using (MemoryStream stream2 = new MemoryStream(PreloadCSVConfigsManager.LoadCsvFile("ThingsReferences")))
		{
			using (ReadWriteCsv.CsvFileReader csvFileReader2 = new ReadWriteCsv.CsvFileReader(stream2))
			{
				ReadWriteCsv.CsvRow row2 = new ReadWriteCsv.CsvRow();
				csvFileReader2.ReadRow(row2);
				thingsReferences = new List<ReadWriteCsv.CsvRow>();
				while (csvFileReader2.ReadRow(row2))
				{
					if (!row2[0].IsNullOrEmpty())
					{
						thingsReferences.Add(row2.Clone());
					}
				}
			}
		}
		// Same refresh for the references file, used on a later load.
		LoadFromWWWManager.LoadDataRequest("ThingsReferences", delegate(byte[] data)
		{
			PreloadCSVConfigsManager.SaveCsvFile("ThingsReferences", data);
		});
	}

	/// <summary>
	/// On first access, collects every ThingBase on each direct child and its descendants, stops it
	/// and indexes it by Id. Every id lookup below goes through this property, so an unknown id
	/// throws KeyNotFoundException.
	/// </summary>
	private Dictionary<string, ThingBase> ThingTemplates
	{
		get
		{
			if (thingTemplates.Count == 0)
			{
				foreach (Transform item in base.transform)
				{
					ThingBase[] componentsInChildren = item.GetComponentsInChildren<ThingBase>();
					if (componentsInChildren != null)
					{
						foreach (ThingBase thingBase in componentsInChildren)
						{
							// Templates are stopped before being stored; GetThing only ever hands
							// out clones of them.
							thingBase.Stop();
							thingTemplates.Add(thingBase.Id, thingBase);
						}
					}
				}
			}
			// Applies the preference rows through Init first, then the reference rows. Rows whose
			// id has no template are ignored.
			if (!isInit)
			{
				// Guards against access before Awake has loaded the lists.
				if (loadedPreferences == null || loadedPreferences.Count == 0)
				{
					LoadedPreferences();
				}
				foreach (ReadWriteCsv.CsvRow loadedPreference in loadedPreferences)
				{
					if (thingTemplates.ContainsKey(loadedPreference[0]))
					{
						thingTemplates[loadedPreference[0]].Init(loadedPreference);
					}
				}
				foreach (ReadWriteCsv.CsvRow thingsReference in thingsReferences)
				{
					if (thingTemplates.ContainsKey(thingsReference[0]))
					{
						thingTemplates[thingsReference[0]].AddConditionalParameter(thingsReference);
					}
				}
				isInit = true;
			}
			return thingTemplates;
		}
	}

	/// <summary>
	/// Detaches and clears the old inventory so that the Inventory property rebuilds it for the new
	/// player, then reloads the bag from that player's saved string.
	/// </summary>
	private void UpdateThingsContainers()
	{
		if (inventory != null)
		{
			// Unsubscribing before Clear means any change raised by the clear cannot reach
			// SaveThings.
			inventory.OnInventoryChanged -= SaveThings;
			inventory.Clear();
		}
		inventory = null;
		bag.Reset();
		bag.Init(SingletonMonoBehaviour<PlayersManager>.Instance.BagThings);
	}

	private void ThingInstanceDestroed(ThingBase thingInstance)
	{
		thingInstances.Remove(thingInstance);
	}

	/// <summary>
	/// Writes the bag's serialized form to the current player; it runs on every bag change.
	/// </summary>
	public void SaveBag()
	{
		SingletonMonoBehaviour<PlayersManager>.Instance.BagThings = Bag.Serialize();
	}

	/// <summary>
	/// Clones the template's game object, names it with an _instance suffix and parents it here
	/// with a reset local transform. It sets the owner and tracks the clone until the clone reports
	/// its destruction.
	/// </summary>
	public ThingBase GetThing(string id, Hero owner)
	{
		ThingBase thing = (UnityEngine.Object.Instantiate(ThingTemplates[id].gameObject) as GameObject).GetComponent<ThingBase>();
		thing.gameObject.name = ThingTemplates[id].gameObject.name + "_instance";
		thing.transform.parent = base.transform;
		thing.transform.ResetLocal();
		thing.OnDestroyInstance += ThingInstanceDestroed;
		thing.SetOwner(owner);
		thingInstances.Add(thing);
		return thing;
	}

	public ThingClassType GetThingClassByThingId(string thingId)
	{
		return ThingTemplates[thingId].ThingClass;
	}

	public Color GetColorByThingId(string thingId)
	{
		return GetColorByThingClass(ThingTemplates[thingId].ThingClass);
	}

	/// <summary>
	/// A linear search over the inspector list. The first matching entry wins, and an unlisted
	/// class gives Color.clear.
	/// </summary>
	public Color GetColorByThingClass(ThingClassType thingClass)
	{
		foreach (ThingClassData classData in classDataList)
		{
			if (classData.thingClass.Equals(thingClass))
			{
				return classData.backlightColor;
			}
		}
		return Color.clear;
	}

	/// <summary>
	/// Same search as the colour lookup; an unlisted class gives an empty string.
	/// </summary>
	public string GetLocalizeKeyByThingClass(ThingClassType thingClass)
	{
		foreach (ThingClassData classData in classDataList)
		{
			if (classData.thingClass.Equals(thingClass))
			{
				return classData.localizeKey;
			}
		}
		return string.Empty;
	}

	public float GetThingRankByThingId(string thingId)
	{
		return ThingTemplates[thingId].Rank;
	}

	public int GetMinHeroLeveForThingById(string thingId)
	{
		return ThingTemplates[thingId].MinHeroLevel;
	}

	public CharacterClassEnum GetSupportHeroesForThingById(string thingId)
	{
		return ThingTemplates[thingId].ValidHeroes;
	}

	/// <summary>
	/// A specific required hero overrides the class mask. Otherwise the hero's class must share at
	/// least one flag with the valid-heroes mask.
	/// </summary>
	public bool IsValidHeroesForThing(string thingId, HeroType heroType)
	{
		HeroType requiredHero = ThingTemplates[thingId].RequiredHero;
		if (requiredHero == HeroType.None)
		{
			CharacterClassEnum validHeroes = ThingTemplates[thingId].ValidHeroes;
			return (SelectHeroManager.GetClassByType(heroType) & validHeroes) != 0;
		}
		return requiredHero == heroType;
	}

	/// <summary>
	/// Built on first access with seven slots: one each for the five single-item types, plus two
	/// slots of capacity 5 that take scrolls or bottles. It is then filled from the selected hero's
	/// saved counts. The change handler is attached only after filling, so loading triggers no
	/// save.
	/// </summary>
	public Inventory Inventory
	{
		get
		{
			if (inventory == null)
			{
				ThingsManager thingsManager = this;
				List<InventorySlot> list = new List<InventorySlot>();
				list.Add(new InventorySlot(InventoryType.Weapons, 1));
				list.Add(new InventorySlot(InventoryType.Clothes, 1));
				list.Add(new InventorySlot(InventoryType.Armors, 1));
				list.Add(new InventorySlot(InventoryType.Jewels, 1));
				list.Add(new InventorySlot(InventoryType.Shoes, 1));
				list.Add(new InventorySlot(InventoryType.Scrolls | InventoryType.Bottles, 5));
				list.Add(new InventorySlot(InventoryType.Scrolls | InventoryType.Bottles, 5));
				List<InventorySlot> slots = list;
				thingsManager.inventory = new Inventory(slots, SingletonMonoBehaviour<SelectHeroManager>.Instance.SelectedHeroParameters);
				Dictionary<string, int> heroThings = GetHeroThings(SelectHeroManager.SelectedHeroType);
				foreach (KeyValuePair<string, int> item in heroThings)
				{
					// A saved count of 3 for an id creates three separate clones, each owned by
					// the current hero. Any clone the inventory rejects is destroyed.
					for (int i = 0; i < item.Value; i++)
					{
						ThingBase thing = GetThing(item.Key, HeroManager.CurrentHero);
						if (!inventory.TryAdd(thing, HeroManager.CurrentHero, null))
						{
							thing.Destroy();
						}
					}
				}
				inventory.OnInventoryChanged += SaveThings;
			}
			return inventory;
		}
	}

	/// <summary>
	/// Saves the counts of everything in the inventory under the currently selected hero type.
	/// </summary>
	private void SaveThings(Inventory source)
	{
		SetHeroThings(SelectHeroManager.SelectedHeroType, source.GetAllThings());
	}

	/// <summary>
	/// Replacing a different inventory detaches and clears the old one. The source is unsubscribed
	/// before subscribing, so the handler is never attached twice. Passing null makes the Inventory
	/// property rebuild on its next access.
	/// </summary>
	public void SetInventory(Inventory source)
	{
		if (inventory != null && inventory != source)
		{
			inventory.OnInventoryChanged -= SaveThings;
			inventory.Clear();
		}
		if (source != null)
		{
			source.OnInventoryChanged -= SaveThings;
			source.OnInventoryChanged += SaveThings;
		}
		inventory = source;
	}

	/// <summary>
	/// Fills the bag from the player's saved string the first time it is read while not yet
	/// initialised.
	/// </summary>
	public BagContainer Bag
	{
		get
		{
			if (!bag.IsInit)
			{
				bag.Init(SingletonMonoBehaviour<PlayersManager>.Instance.BagThings);
			}
			return bag;
		}
	}

	public bool IsThingAvailableForUse(string thingId)
	{
		return ThingTemplates[thingId].AvailableForUse;
	}

	public InventoryType GetThingType(string thingId)
	{
		return ThingTemplates[thingId].Type;
	}

	public string GetThingName(string thingId)
	{
		return ThingTemplates[thingId].Name;
	}

	/// <summary>
	/// When a required hero is set, returns its localized name alone. Otherwise it joins, with
	/// commas, the localized names of every enum value that shares a bit with the mask, and drops
	/// the trailing comma. An empty mask gives an empty string.
	/// </summary>
	public string GetThingRequiredClasses(string thingId)
	{
		StringBuilder stringBuilder = new StringBuilder();
		HeroType requiredHero = ThingTemplates[thingId].RequiredHero;
		if (requiredHero != HeroType.None)
		{
			stringBuilder.Append(requiredHero.Localized());
			return stringBuilder.ToString();
		}
		CharacterClassEnum validHeroes = ThingTemplates[thingId].ValidHeroes;
		Array values = Enum.GetValues(typeof(CharacterClassEnum));
		// Enum.GetValues returns the values sorted by numeric value, which sets the order of the
		// names.
		foreach (object item in values)
		{
			CharacterClassEnum characterClassEnum = (CharacterClassEnum)(int)item;
			if ((characterClassEnum & validHeroes) != 0)
			{
				stringBuilder.Append(characterClassEnum.Localized());
				stringBuilder.Append(',');
			}
		}
		if (stringBuilder.Length > 0)
		{
			stringBuilder.Remove(stringBuilder.Length - 1, 1);
		}
		return stringBuilder.ToString();
	}

	public string GetThingDescription(string thingId)
	{
		return ThingTemplates[thingId].Description;
	}

	public string GetThingShortInfo(string thingId)
	{
		return ThingTemplates[thingId].ShortInfo;
	}

	public string GetThingIconName(string thingId)
	{
		return ThingTemplates[thingId].IconName;
	}

	/// <summary>
	/// Collapses the things into id counts and saves them as id;count pairs joined by commas. For
	/// example, ids a, a, b give a;2,b;1, ordered by the dictionary's enumeration. An empty array
	/// saves an empty string.
	/// </summary>
	public void SetHeroThings(HeroType heroType, ThingBase[] things)
	{
		Dictionary<string, int> counts = new Dictionary<string, int>();
		foreach (ThingBase thingBase in things)
		{
			if (counts.ContainsKey(thingBase.Id))
			{
				counts[thingBase.Id]++;
			}
			else
			{
				counts.Add(thingBase.Id, 1);
			}
		}
		StringBuilder stringBuilder = new StringBuilder();
		foreach (KeyValuePair<string, int> item in counts)
		{
			stringBuilder.Append(item.Key);
			stringBuilder.Append(';');
			stringBuilder.Append(item.Value);
			stringBuilder.Append(',');
		}
		if (stringBuilder.Length > 0)
		{
			stringBuilder.Remove(stringBuilder.Length - 1, 1);
		}
		SingletonMonoBehaviour<PlayersManager>.Instance.SetHeroThings(heroType, stringBuilder.ToString());
	}

	/// <summary>
	/// Parses the format that SetHeroThings writes. Empty entries are skipped, an entry without
	/// ;count counts as 1, and repeated ids add up: a;2,b,a;1 gives a with 3 and b with 1. A count
	/// that is not a number makes Convert.ToInt32 throw.
	/// </summary>
	public Dictionary<string, int> GetHeroThings(HeroType heroType)
	{
		Dictionary<string, int> counts = new Dictionary<string, int>();
		string[] entries = SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroThings(heroType).Split(new char[1] { ',' });
		foreach (string entry in entries)
		{
			if (entry.IsNullOrEmpty())
			{
				continue;
			}
			string[] parts = entry.Split(new char[1] { ';' });
			string thingId = ((parts.Length <= 0) ? string.Empty : parts[0]);
			int count = ((parts.Length > 1) ? Convert.ToInt32(parts[1]) : 1);
			if (!thingId.IsNullOrEmpty())
			{
				if (counts.ContainsKey(parts[0]))
				{
					counts[thingId] += count;
				}
				else
				{
					counts.Add(thingId, count);
				}
			}
		}
		return counts;
	}

	/// <summary>
	/// Locking an id that is already locked restarts its timer with the new time. Otherwise a new
	/// TimerManager timer is started and tracked, and its time-out calls the timer overload of
	/// UnlockThing.
	/// </summary>
	public void LockThing(string id, float time)
	{
		LockedThing lockedThing = lockedThings.Find((LockedThing item) => item.id.Equals(id));
		if (lockedThing != null)
		{
			lockedThing.timer.StartTimer(time);
			return;
		}
		Timer timer = SingletonMonoBehaviour<TimerManager>.Instance.GetTimer(base.gameObject, false);
		timer.StartTimer(time);
		// Removing the handler before adding it keeps it attached only once.
		timer.OnTimeOutTick -= UnlockThing;
		timer.OnTimeOutTick += UnlockThing;
		lockedThings.Add(new LockedThing(id, timer, time));
	}

	/// <summary>
	/// Removes the entry first, then stops and destroys its timer; an id that is not locked is
	/// ignored.
	/// </summary>
	public void UnlockThing(string id)
	{
		LockedThing lockedThing = lockedThings.Find((LockedThing item) => item.id.Equals(id));
		if (lockedThing != null)
		{
			lockedThings.Remove(lockedThing);
			lockedThing.timer.StopTimer();
			UnityEngine.Object.Destroy(lockedThing.timer);
		}
	}

	/// <summary>
	/// Returns null when the id is not locked.
	/// </summary>
	public LockedThing GetLockedThing(string id)
	{
		return lockedThings.Find((LockedThing item) => item.id.Equals(id));
	}

	/// <summary>
	/// The time-out handler: finds the entry by its timer and releases it the same way the id
	/// overload does.
	/// </summary>
	private void UnlockThing(Timer timer)
	{
		LockedThing lockedThing = lockedThings.Find((LockedThing item) => item.timer.Equals(timer));
		if (lockedThing != null)
		{
			lockedThings.Remove(lockedThing);
			timer.StopTimer();
			UnityEngine.Object.Destroy(timer);
		}
	}

	/// <summary>
	/// Maps each listed type to a fixed index from 0 to 7. Any value that is not listed returns 0,
	/// the same as Weapons.
	/// </summary>
	public static int GetIndexByInventoryType(InventoryType type)
	{
		InventoryType inventoryType = type;
		switch (inventoryType)
		{
		case InventoryType.Weapons:
			return 0;
		case InventoryType.Clothes:
			return 1;
		case InventoryType.Armors:
			return 2;
		case InventoryType.Jewels:
			return 3;
		case InventoryType.Shoes:
			return 4;
		case InventoryType.Scrolls:
			return 5;
		case InventoryType.Bottles:
			return 6;
		case InventoryType.Books:
			return 7;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Swaps ids and counts once CanSwapSlotContent approves. The source's id and count are
	/// captured first, because from is overwritten before to is filled.
	/// </summary>
	public static bool SwapSlotContent(IThingSlot from, IThingSlot to)
	{
		if (!CanSwapSlotContent(from, to))
		{
			return false;
		}
		string thingId = from.ThingId;
		int count = from.Count;
		from.TryRemove(thingId, count);
		from.TryAdd(to.ThingId, to.Count);
		to.TryRemove(to.ThingId, to.Count);
		to.TryAdd(thingId, count);
		return true;
	}

	public static bool CanSwapSlotContent(IThingSlot from, IThingSlot to)
	{
		// Refuses two slots with the same id, and requires each slot to fit the other's count. For
		// example, with from at capacity 5 holding 3 and to at capacity 1 holding 1, 5 >= 1 passes
		// but 1 >= 3 fails, so no swap happens.
		return !from.ThingId.Equals(to.ThingId) && from.Capacity >= to.Count && to.Capacity >= from.Count;
	}
}
