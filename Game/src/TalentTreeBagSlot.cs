/*
 * A talent-tree bag cell that mirrors one BagSlot. It shows the slot's icon, stack count,
 * backlight colour and lock notice, and a click opens or closes a description panel. Init must run
 * first: it stores the slot and callback, wires the click and optional drag handlers, then calls
 * UpdateSlot. Dropping this cell on another bag cell or a TalentTreeInventorySlot opens a quantity
 * panel, moves one item or swaps contents. Both cells are then refreshed with UpdateSlot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TalentTreeBagSlot : CachedMonoBehaviour, IDragAndDropTarget, IThingSlot
{
	/// <summary>
	/// Added to every content widget's depth on each Select, so a selected cell draws above its
	/// neighbours.
	/// </summary>
	private const int DEPTH_STEP = 15;

	[SerializeField]
	private ThingDescriptionControl description;
	[SerializeField]
	private ThingDescriptionControl.PivotType descriptionPivot;

	[SerializeField]
	private bool useDragAndDrop;
	[SerializeField]
	private bool sellAvaliable;
	[SerializeField]
	private Transform descriptionPosition;
	[SerializeField]
	private TweensPlayer backlight;
	[SerializeField]
	private UISprite icon;

	[SerializeField]
	private TweensPlayer counterBar;
	[SerializeField]
	private UILabel counter;

	[SerializeField]
	private TweensPlayer selector;
	[SerializeField]
	private UIWidget[] content;

	[SerializeField]
	private UIWidget lockBar;
	[SerializeField]
	private UILabel lockInfo;
	[SerializeField]
	private string lockKeyByLvl = "MS_Thing_Description_lock_message";
	[SerializeField]
	private string lockKeyByClass = "MS_Thing_Description_lock_by_class";

	private BagSlot slot;
	/// <summary>
	/// Counts Select calls since the last Deselect. Through IsSelected it stays at most 1, because
	/// the setter always deselects first.
	/// </summary>
	private int depthLevel;

	/// <summary>
	/// Called with the dragged thing id when a drag starts, and with null when any drag ends.
	/// </summary>
	private Action<string> inventoryAndBagSelector;
	
	public void Init(BagSlot slot, Action<string> inventoryAndBagSelector)
	{
		this.inventoryAndBagSelector = inventoryAndBagSelector;
		this.slot = slot;

		var listener = UIEventListener.Get(gameObject);
		listener.onClick = ShowDescriptionTrigger;
		if (useDragAndDrop)
		{
			listener.onDragStart = StartDrag;
			listener.onDragEnd = EndDrag;
		}

		UpdateSlot();

		// Sets From, To and the target colour to the slot colour, then lowers To to 0.28 alpha.
		// Forward playing therefore fades the backlight down to a faint tint.
		var backlightTween = (ColorTweening)backlight[TweeningParameter.Type.Color | TweeningParameter.Type.Alpha][0];
		var backlight_color = slot.BacklightColor;
		backlightTween.From = backlightTween.To = backlightTween.Target.color = backlight_color;
		backlight_color.a = 0.28f;
		backlightTween.To = backlight_color;

		backlight.ResetForForwardPlaying();
	}
	
	public int TryAdd (string thingId, int count)
	{
		if (slot != null)
		{
			// Repeats thingId count times in a list and hands it to the bag, which returns the
			// slot to keep. The length left in the list is returned, and EndDrag treats 0 as the
			// item having been taken. With no slot, count comes back unchanged.
			var thing_ids = new List<string>();
			for (var i = 0; i < count; ++i)
				thing_ids.Add(thingId);
			slot = ThingsManager.Instance.Bag.TryAddTo(thing_ids, slot);
			count = thing_ids.Count;
			thing_ids.Clear();
		}
		return count;
	}
	public int TryRemove (string thingId, int count)
	{
		if (slot != null)
		{
			// Same list scheme as TryAdd, but the ids go to the bag's removal call.
			var thing_ids = new List<string>();
			for (var i = 0; i < count; ++i)
				thing_ids.Add(thingId);
			slot = ThingsManager.Instance.Bag.TryRemoveFrom(thing_ids, slot);
			count = thing_ids.Count;
			thing_ids.Clear();
		}
		return count;
	}

	public Vector3 DescriptionPosition { get { return descriptionPosition.position; } }
	public ThingDescriptionControl.PivotType DescriptionPivot { get { return descriptionPivot; } }

	public void UpdateSlot(bool immediately = false)
	{
		// A single item shows no number: a count of 1 gives an empty label, and 3 gives "3".
		counter.text = slot != null && slot.Count > 1 ? slot.Count.ToString() : string.Empty;
		// When immediately is true, the counter bar is reset to a state instead of animated.
		if (immediately)
			counterBar.ResetForPlaying(slot != null && slot.Count > 1 ? TweensPlayer.PlayDirection.Reverse : TweensPlayer.PlayDirection.Forward);
		else
			counterBar.Play(slot != null && slot.Count > 1 ? TweensPlayer.PlayDirection.Forward : TweensPlayer.PlayDirection.Reverse);

		icon.spriteName = IsExist ? slot.IconName : string.Empty;
		icon.alpha = IsExist ? 1f : 0f;

		var backlightTween = (ColorTweening)backlight[TweeningParameter.Type.Color | TweeningParameter.Type.Alpha][0];
		// An occupied slot animates from the current colour to its own colour at 0.28 alpha. An
		// empty slot fades its current colour to alpha 0.
		if (IsExist)
		{
			backlightTween.From = backlightTween.Target.color;
			var backlight_color = slot.BacklightColor;
			backlight_color.a = 0.28f;
			backlightTween.To = backlight_color;
		}
		else
		{
			var backlight_color = backlightTween.From = backlightTween.Target.color;
			backlight_color.a = 0f;
			backlightTween.To = backlight_color;
		}
		// An immediate update resets the backlight without playing it.
		if (immediately)
			backlight.ResetForReversePlaying();
		else
		{
			backlight.ResetForForwardPlaying();
			backlight.PlayForward();
		}

		if (IsExist)
		{
			// The class check wins over the level check. Lock with no argument shows the class
			// message, and passing the level shows the level message.
			if (!slot.ThingValidByHeroClass)
				Lock();
			else if (!slot.ThingAvailableByLevel)
				Lock(slot.MinHeroesLevel);
			else
				Unlock();
		}
		else
			Unlock();
	}

	public bool IsSelected
	{
		get { return depthLevel > 0; }
		set
		{
			// Deselecting first stops repeated true assignments from stacking depth.
			Deselect();
			if (value)
				Select();
		}
	}
	
	public UISprite Icon { get { return icon; } }
	public string ThingId { get { return slot != null ? slot.ThingId : null; } }
	/// <summary>
	/// Casts 0 to InventoryType when there is no slot.
	/// </summary>
	public InventoryType ThingType { get { return slot != null ? slot.ThingType : 0; } }
	public bool SupportType (InventoryType type)
	{
		return true;
	}
	/// <summary>
	/// Unlike IsExist, a missing slot reads as not empty here.
	/// </summary>
	public bool IsEmpty { get { return slot != null && slot.IsEmpty; } }
	public bool HaveFreeSpace { get { return slot != null ? slot.HaveFreeSpace : false; } }
	/// <summary>
	/// For example, capacity 5 with 3 items gives 2.
	/// </summary>
	public int FreeSpaceCount { get { return slot != null ? slot.Capacity - slot.Count : 0; } }
	public int Count { get { return slot != null ? slot.Count : 0; } }
	public int Capacity { get { return slot != null ? slot.Capacity : 0; } }
	public bool Contains (string thingId) { return slot != null ? slot.Contains(thingId) : false; } 
	public bool ThingAvailableByLevel { get { return IsExist ? slot.ThingAvailableByLevel : false; } }
	public bool ThingValidByHeroClass { get { return IsExist ? slot.ThingValidByHeroClass : false; } }
	public bool IsAvailable { get; set; }
		
	private void Select()
	{
		if (selector != null)
			selector.PlayForward();
		foreach (var widget in content)
			widget.depth += DEPTH_STEP;
		++depthLevel;
	}

	private void Deselect()
	{
		if (selector != null)
			selector.PlayReverse();
		// Removes all the depth added since the last Deselect, for example 30 after two Select
		// calls.
		foreach (var widget in content)
			widget.depth -= DEPTH_STEP * depthLevel;
		depthLevel = 0;
	}

	private bool IsExist { get { return slot != null && !slot.IsEmpty; } }
	private void ShowDescriptionTrigger (GameObject target)
	{
		// Acts as a toggle: the panel shows only when this cell holds an item and the panel is
		// hidden, otherwise it hides.
		if (IsExist && !description.IsShow)
		{
			if (sellAvaliable)
				description.UpdateForSell(this);
			else
				description.UpdateForInfo(this);
			description.MoveTo(descriptionPosition.position, descriptionPivot);
			description.Show();
		}
		else
			description.Hide();
	}

	private void StartDrag (GameObject target)
	{
		if (IsExist)
		{
			description.Hide();
			// Drags start only from an occupied cell. The icon name is handed to the drag control
			// and the callback gets the thing id.
			DragAndDropControl.BeginDrag(this, slot.IconName);
			if (inventoryAndBagSelector != null)
				inventoryAndBagSelector(slot.ThingId);
		}
	}

	private void EndDrag (GameObject target)
	{
		description.Hide();
		DragAndDropControl.EndDrag(this);
		// Looks for the object under the drop point on the UI layer.
		var bottom = DragAndDropControl.GetBottomObject(LayerMask.GetMask("UI"));
		if (bottom != null)
		{
			var bag_slot = bottom.Owner.GetComponent<TalentTreeBagSlot>();
			// bag slot drop
			if (bag_slot != null && bag_slot != this && IsExist)
			{
				// An empty target, or a target holding the same thing, takes items. If both sides
				// can move more than one, the description panel opens to choose a quantity.
				// Otherwise one item is added to the target and then removed from this cell.
				if (bag_slot.IsEmpty || slot.ThingId.Equals(bag_slot.ThingId))
				{
					if (bag_slot.HaveFreeSpace)
					{
						// open description
						if (bag_slot.FreeSpaceCount > 1 && slot.Count > 1)
						{
							description.UpdateForDrag(this, bag_slot);
							description.MoveTo(bag_slot.DescriptionPosition, bag_slot.DescriptionPivot);
							description.Show();
						}
						// direct drop
						else if (bag_slot.TryAdd(slot.ThingId, 1) == 0)
						{
							AudioManager.PlayInventorySound(slot.ThingType);
							bag_slot.UpdateSlot();
							TryRemove(slot.ThingId, 1);
							UpdateSlot();
						}
					}
				}
				else if (ThingsManager.SwapSlotContent(this, bag_slot))
				{
					// swap direct
					AudioManager.PlayInventorySound(slot.ThingType);
					bag_slot.UpdateSlot();
					UpdateSlot();
				}
			}

			// A drop on an inventory cell also requires that it supports the type and that the
			// item passes the level and class checks.
			var inventory_slot = bottom.Owner.GetComponent<TalentTreeInventorySlot>();
			// inventory slot drop
			if (inventory_slot != null && IsExist && inventory_slot.SupportType(slot.ThingType) && slot.ThingAvailableByLevel && slot.ThingValidByHeroClass)
			{
				if (inventory_slot.IsEmpty || slot.ThingId.Equals(inventory_slot.ThingId))
				{
					if (inventory_slot.HaveFreeSpace)
					{
						// open description
						if (inventory_slot.FreeSpaceCount > 1 && slot.Count > 1)
						{
							description.UpdateForDrag(this, inventory_slot);
							description.MoveTo(inventory_slot.DescriptionPosition, inventory_slot.DescriptionPivot);
							description.Show();
						}
						// direct drop
						else if (inventory_slot.TryAdd(slot.ThingId, 1) == 0)
						{
							AudioManager.PlayInventorySound(slot.ThingType);
							inventory_slot.UpdateSlot();
							TryRemove(slot.ThingId, 1);
							UpdateSlot();
						}
					}
				}
				else if (ThingsManager.SwapSlotContent(this, inventory_slot))
				{
					// swap direct
					AudioManager.PlayInventorySound(slot.ThingType);
					inventory_slot.UpdateSlot();
					UpdateSlot();
				}
			}
		}
		// Runs whatever the drop outcome, releasing the drag and clearing the callback's
		// selection.
		DragAndDropControl.Relese();
		if (inventoryAndBagSelector != null)
			inventoryAndBagSelector(null);
	}

	private void Lock (int minLevel = -1)
	{
		// A negative minLevel, the default, uses the class key. Otherwise the level key is
		// formatted with the level.
		lockInfo.text = minLevel < 0 ? lockKeyByClass.Localized() : string.Format(lockKeyByLvl.Localized(), minLevel);
		lockBar.alpha = 1f;
	}

	private void Unlock()
	{
		lockBar.alpha = 0f;
	}
}
