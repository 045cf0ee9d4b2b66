/*
 * Binds a UI cell to one hero inventory slot, showing its icon (or a placeholder), stack counter
 * and tinted backlight, and routing adds and removals through the current hero. Init must run
 * first: it stores the slot, wires the press and optional drag handlers, and draws the first
 * state. Pressing toggles a description panel. Ending a drag looks for a bag slot or another
 * inventory slot under the pointer and either moves one item, opens the description for a split,
 * or swaps the contents of the two slots, then refreshes both cells.
 */
using UnityEngine;

public class TalentTreeInventorySlot : CachedMonoBehaviour, IDragAndDropTarget, IThingSlot
{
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
	/// <summary>
	/// A flag set of the item types this cell accepts, read by SupportType.
	/// </summary>
	[SerializeField, EnumFlags]
	private InventoryType typeMask;
	[SerializeField]
	private TweensPlayer backlight;
	[SerializeField]
	private UISprite icon;
	/// <summary>
	/// Sprite name shown when no item is present.
	/// </summary>
	[SerializeField]
	private string defaultIconName;

	[SerializeField]
	private TweensPlayer counterBar;
	[SerializeField]
	private UILabel counter;

	[SerializeField]
	private TweensPlayer selector;
	[SerializeField]
	private UIWidget[] content;

	/// <summary>
	/// Null until Init. Every public getter then falls back to null, 0 or false.
	/// </summary>
	private InventorySlot slot;
	/// <summary>
	/// Number of DEPTH_STEP raises now applied to the content widgets; 0 means not selected.
	/// </summary>
	private int depthLevel;

	public InventoryType TypeMask { get { return typeMask; } }
	public bool SupportType(InventoryType type)
	{
		// Any shared flag is enough, so a mask of two types accepts either. A type of 0 never
		// matches.
		return (typeMask & type) != 0;
	}

	public void Init(InventorySlot slot)
	{
		this.slot = slot;

		var listener = UIEventListener.Get(gameObject);
		// This uses press, not click: pressing toggles the description and releasing shows its
		// close bar.
		listener.onPress = ShowDescriptionTrigger;
		if (useDragAndDrop)
		{
			listener.onDragStart = StartDrag;
			listener.onDragEnd = EndDrag;
		}

		UpdateSlot();

		// The widget and both tween ends start at the item's full colour. Only the end alpha then
		// drops to 0.28, and the player is rewound to the start.
		var backlightTween = (ColorTweening)backlight[TweeningParameter.Type.Color | TweeningParameter.Type.Alpha][0];
		var backlight_color = slot.BacklightColor;
		backlightTween.From = backlightTween.To = backlightTween.Target.color = backlight_color;
		backlight_color.a = 0.28f;
		backlightTween.To = backlight_color;

		backlight.ResetForForwardPlaying();
	}
	
	/// <summary>
	/// Adds one at a time through the current hero and stops at the first refusal. Returns how many
	/// were not added: count 3 with two accepted returns 1. Without a bound slot the whole count
	/// comes back.
	/// </summary>
	public int TryAdd (string thingId, int count)
	{
		if (slot != null)
		{
			var added = 0;
			for (var i = 0; i < count; ++i)
				if (HeroManager.CurrentHero.AddThing(thingId, slot))
					++added;
				else break;
			count -= added;
		}
		return count;
	}
	/// <summary>
	/// Removal follows the same one-at-a-time rule and returns the count left unremoved.
	/// </summary>
	public int TryRemove (string thingId, int count)
	{
		if (slot != null)
		{
			var removed = 0;
			for (var i = 0; i < count; ++i)
				if (HeroManager.CurrentHero.RemoveThingById(thingId, slot))
					++removed;
				else break;
			count -= removed;
		}
		return count;
	}

	public Vector3 DescriptionPosition { get { return descriptionPosition.position; } }
	public ThingDescriptionControl.PivotType DescriptionPivot { get { return descriptionPivot; } }
	
	/// <summary>
	/// With immediately set, the counter bar and backlight are reset for playback instead of being
	/// animated.
	/// </summary>
	public void UpdateSlot(bool immediately = false)
	{
		// The counter is optional on this slot.
		if (counter != null)
		{
			counter.text = IsExist && slot.Count > 1 ? slot.Count.ToString() : string.Empty;
			if (immediately)
				counterBar.ResetForPlaying(IsExist && slot.Count > 1 ? TweensPlayer.PlayDirection.Reverse : TweensPlayer.PlayDirection.Forward);
			else
				counterBar.Play(IsExist && slot.Count > 1 ? TweensPlayer.PlayDirection.Forward : TweensPlayer.PlayDirection.Reverse);
		}

		// An empty slot shows a placeholder icon at full alpha instead of hiding it.
		icon.spriteName = IsExist ? slot.IconName : defaultIconName;
		icon.alpha = 1f;

		var backlightTween = (ColorTweening)backlight[TweeningParameter.Type.Color | TweeningParameter.Type.Alpha][0];
		if (IsExist)
		{
			// From is whatever colour is on screen, so switching items fades from the old tint to
			// the new one.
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
		if (immediately)
			backlight.ResetForReversePlaying();
		else
		{
			// The rewind puts the tween back at From before it plays, so each refresh fades from
			// the current colour.
			backlight.ResetForForwardPlaying();
			backlight.PlayForward();
		}
	}

	public bool IsSelected
	{
		get { return depthLevel > 0; }
		set
		{
			// Deselect first, so depth is raised by DEPTH_STEP at most once: 10 becomes 25 and
			// goes back to 10.
			Deselect();
			if (value)
				Select();
		}
	}
	
	public UISprite Icon { get { return icon; } }
	public string ThingId { get { return slot != null ? slot.ThingId : null; } }
	public InventoryType ThingType { get { return slot != null ? slot.ThingType : 0; } }
	public bool IsEmpty { get { return slot != null && slot.IsEmpty; } }
	public bool HaveFreeSpace { get { return slot != null ? slot.HaveFreeSpace : false; } }
	public int FreeSpaceCount { get { return slot != null ? slot.Capacity - slot.Count : 0; } }
	public int Count { get { return slot != null ? slot.Count : 0; } }
	public int Capacity { get { return slot != null ? slot.Capacity : 0; } }
	public bool Contains (string thingId) { return slot != null ? slot.Contains(thingId) : false; } 
	public bool IsAvailable { get; set; }

	/// <summary>
	/// Each call raises every content widget by DEPTH_STEP. Deselect removes DEPTH_STEP times
	/// depthLevel, which undoes all raises at once.
	/// </summary>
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
		foreach (var widget in content)
			widget.depth -= DEPTH_STEP * depthLevel;
		depthLevel = 0;
	}

	/// <summary>
	/// An unbound slot is neither IsExist nor IsEmpty.
	/// </summary>
	private bool IsExist { get { return slot != null && !slot.IsEmpty; } }
	/// <summary>
	/// state is true on press and false on release. A press while the panel is open hides it. A
	/// release always asks for the close bar, even when nothing was shown.
	/// </summary>
	private void ShowDescriptionTrigger (GameObject target, bool state)
	{
		if (state)
		{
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
		else
			description.ShowCloseBar();
	}

	private void StartDrag (GameObject target)
	{
		// A drag starts only from a slot that holds an item.
		if (IsExist)
		{
			description.Hide();
			DragAndDropControl.BeginDrag(this, slot.IconName);
		}
	}

	private void EndDrag (GameObject target)
	{
		description.Hide();
		DragAndDropControl.EndDrag(this);
		// The bag and inventory branches are checked one after the other, and each acts only if
		// the object under the pointer has its component.
		var bottom = DragAndDropControl.GetBottomObject(LayerMask.GetMask("UI"));
		if (bottom != null)
		{
			var bag_slot = bottom.Owner.GetComponent<TalentTreeBagSlot>();
			// bag slot drop
			if (bag_slot != null && IsExist)
			{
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
				else if (bag_slot.ThingAvailableByLevel && bag_slot.ThingValidByHeroClass && SupportType(bag_slot.ThingType) && ThingsManager.SwapSlotContent(this, bag_slot))
				{
					// swap direct
					AudioManager.PlayInventorySound(slot.ThingType);
					bag_slot.UpdateSlot();
					UpdateSlot();
				}
			}
			
			var inventory_slot = bottom.Owner.GetComponent<TalentTreeInventorySlot>();
			// inventory slot drop
			if (inventory_slot != null && inventory_slot != this && IsExist && inventory_slot.SupportType(slot.ThingType))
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
		// Runs on every path, including when nothing was found under the pointer.
		DragAndDropControl.Relese();
	}
}
