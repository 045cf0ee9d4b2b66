/*
 * Drives one shop bag cell in the UI. It wraps a BagSlot record and mirrors its count, icon,
 * rarity backlight and lock state onto NGUI widgets. It also turns press and drag gestures on the
 * icon into bag operations. Init must run first: it stores the slot and two selector callbacks and
 * wires the icon's press and drag events. A drag ends in EndDrag, which finds the UI object under
 * the pointer and then moves one unit, swaps contents, opens the description's drag view or sells
 * one unit. TryAdd and TryRemove go through the ThingsManager bag, and UpdateSlot redraws
 * afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopBagSlot : CachedMonoBehaviour, IDragAndDropTarget, IThingSlot
{
	/// <summary>
	/// Caches the optional scroll-view drag forwarder on this object. It may be absent, which
	/// SwitchDragScrollView tolerates.
	/// </summary>
	private void Awake()
	{
		dragScrollView = GetComponent<UIDragScrollView>();
	}
    /// <summary>
    /// Depth added to every content widget per Select call, lifting a selected cell above its
    /// neighbours.
    /// </summary>
    private const int DEPTH_STEP = 15;

    [SerializeField] private ThingDescriptionControl description;
    [SerializeField] private ThingDescriptionControl.PivotType descriptionPivot;
    [SerializeField] private Transform descriptionPosition;
    
    [SerializeField] private TweensPlayer backlight;
    [SerializeField] private UISprite icon;
    [SerializeField] private TweensPlayer counterBar;
    [SerializeField] private UILabel counter;
    [SerializeField] private TweensPlayer selector;
    [SerializeField] private UIWidget[] content;
    [SerializeField] private UIWidget lockBar;
    [SerializeField] private UILabel lockInfo;
    /// <summary>
    /// Localized format text that receives the minimum hero level as argument 0.
    /// </summary>
    [SerializeField] private string lockKeyByLvl = "MS_Thing_Description_lock_message";
    [SerializeField] private string lockKeyByClass = "MS_Thing_Description_lock_by_class";

    /// <summary>
    /// Bag record shown by this cell, null until Init. While it is null, counts read 0, ThingId
    /// reads null, and IsEmpty and HaveFreeSpace both read false.
    /// </summary>
    private BagSlot slot;

    /// <summary>
    /// Number of Select calls since the last Deselect. Deselect uses it to remove exactly the depth
    /// that was added.
    /// </summary>
    private int depthLevel;
    /// <summary>
    /// Called with the dragged thing id when a drag starts and with null when it ends.
    /// </summary>
    private Action<string> inventoryAndBagSelector;
    /// <summary>
    /// Told at drag start whether the dragged thing can be sold. It is reset to false at drag end
    /// unless a sale happened.
    /// </summary>
    private Action<bool> sellSelector;

    private UIDragScrollView dragScrollView;

    /// <summary>
    /// Must run before any gesture or redraw, since those read the slot and callbacks stored here.
    /// </summary>
    public void Init(BagSlot slot, Action<string> inventoryAndBagSelector, Action<bool> sellSelector)
    {
        this.slot = slot;
        this.inventoryAndBagSelector = inventoryAndBagSelector;
        this.sellSelector = sellSelector;
        
        // Handlers are assigned rather than added, so calling Init again replaces them instead of
        // stacking them.
        var listener = UIEventListener.Get(icon.gameObject);
        listener.onPress = ShowDescriptionTrigger;
        listener.onDragStart = StartDrag;
        listener.onDragEnd = EndDrag;
        
        UpdateSlot();

        // The backlight's color/alpha tween starts at the slot color as given and ends at the same
        // color with alpha 0.28. For example, a color with alpha 1 fades to 0.28 when played
        // forward.
        var tween = (ColorTweening)backlight[TweeningParameter.Type.Color | TweeningParameter.Type.Alpha][0];
        var color = slot.BacklightColor;
        tween.To = tween.From = tween.Target.color = color;
        color.a = 0.28f;
        tween.To = color;
        backlight.ResetForForwardPlaying();
    }

    /// <summary>
    /// Builds a list holding thingId count times (count 3 gives three identical entries) and hands
    /// it to the bag with this slot. It returns how many entries remain in the list afterwards, and
    /// callers treat 0 as fully added. With no slot, nothing is touched and count comes back
    /// unchanged.
    /// </summary>
    public int TryAdd(string thingId, int count)
    {
        if (slot != null)
        {
            var thingList = new List<string>();
            for(int i = 0 ; i < count ; i++)
            {
                thingList.Add(thingId);
            }
            // The bag returns the slot to keep using, and that replaces the stored one.
            slot = SingletonMonoBehaviour<ThingsManager>.Instance.Bag.TryAddTo(thingList, slot);
            count = thingList.Count;
            thingList.Clear();
        }
        return count;
    }

    /// <summary>
    /// Same list-based scheme as TryAdd, but through the bag's TryRemoveFrom.
    /// </summary>
    public int TryRemove(string thingId, int count)
    {
        if (slot != null)
        {
            var thingList = new List<string>();
            for(int i = 0 ; i < count ; i++)
            {
                thingList.Add(thingId);
            }
            slot = SingletonMonoBehaviour<ThingsManager>.Instance.Bag.TryRemoveFrom(thingList, slot);
            count = thingList.Count;
            thingList.Clear();
        }
        return count;
    }

    public Vector3 DescriptionPosition
    {
        get
        {
            return descriptionPosition.position;
        }
    }

    public ThingDescriptionControl.PivotType DescriptionPivot
    {
        get
        {
            return descriptionPivot;
        }
    }

    /// <summary>
    /// Redraws the cell from slot. With immediately set, the tween players are reset without
    /// playing; otherwise they animate.
    /// </summary>
    public void UpdateSlot(bool immediately = false)
    {
        // A number appears only for stacks of two or more; a single item or an empty slot shows no
        // count.
        counter.text = slot != null && slot.Count > 1 ? slot.Count.ToString() : string.Empty;
        if (immediately)
        {
            counterBar.ResetForPlaying(slot != null && slot.Count > 1 ? TweensPlayer.PlayDirection.Reverse : TweensPlayer.PlayDirection.Forward);
        }
        else
        {
            counterBar.Play(slot != null && slot.Count > 1 ? TweensPlayer.PlayDirection.Forward : TweensPlayer.PlayDirection.Reverse);
        }

        icon.spriteName = IsExist ? slot.IconName : string.Empty;
        icon.alpha = IsExist ? 1f : 0f;

        // A filled cell fades from the current color to the slot color at alpha 0.28. An empty
        // cell fades the current color to alpha 0, hiding the backlight.
        var tween = (ColorTweening)backlight[TweeningParameter.Type.Color | TweeningParameter.Type.Alpha][0];
        if (IsExist)
        {
            tween.From = tween.Target.color;
            var to = slot.BacklightColor;
            to.a = 0.28f;
            tween.To = to;
        }
        else
        {
            var from = tween.From = tween.Target.color;
            from.a = 0f;
            tween.To = from;
        }

        if (immediately)
        {
            backlight.ResetForReversePlaying();
        }
        else
        {
            backlight.ResetForForwardPlaying();
            backlight.PlayForward();
        }
		// Class is checked before level, so a thing that fails both shows the class message. Empty
		// cells are never locked.
		if(IsExist)
		{
			if (!slot.ThingValidByHeroClass)
			{
				Lock();
			}
			else if (!slot.ThingAvailableByLevel)
			{
				Lock(slot.MinHeroesLevel);
			}
			else
			{
				Unlock();
			}
		}
		else
		{
			Unlock();
		}

    }

    public bool IsSelected
    {
        get
        {
            return depthLevel > 0;
        }
        // Always deselects first, so assigning true repeatedly leaves one level of depth, not
        // several.
        set
        {
            Deselect();
            if (value)
            {
                Select();
            }
        }
    }

    public UISprite Icon
    {
      get
      { return icon; }
    }

    public string ThingId
    {
        get
        {
            return slot != null ? slot.ThingId : null;
        }
    }

    public InventoryType ThingType
    {
        get
        {
            return slot != null ? slot.ThingType : InventoryType.Invalid;
        }
    }

    /// <summary>
    /// Accepts every inventory type.
    /// </summary>
    public bool SupportType(InventoryType type)
    {
        return true;
    }

    public bool IsEmpty
    {
        get
        {
            return slot != null && slot.IsEmpty;
        }
    }

    public bool HaveFreeSpace
    {
        get
        {
            return slot != null && slot.HaveFreeSpace;
        }
    }

    /// <summary>
    /// Remaining room: capacity 5 holding 3 gives 2, and no slot gives 0.
    /// </summary>
    public int FreeSpaceCount
    {
        get
        {
            return slot != null ? slot.Capacity - slot.Count : 0;
        }
    }

    public int Count
    {
        get
        {
            return slot != null ? slot.Count : 0;
        }
    }

    public int Capacity
    {
        get
        {
            return slot != null ? slot.Capacity : 0;
        }
    }

    public bool Contains(string thingId)
    {
        return slot != null ? slot.Contains(thingId) : false;
    }

    public bool ThingAvailableByLevel
    {
        get
        {
            return IsExist && slot.ThingAvailableByLevel;
        }
    }

    public bool ThingValidByHeroClass
    {
        get
        {
            return IsExist && slot.ThingValidByHeroClass;
        }
    }

    public bool IsAvailable { get; set; }

    private void Select()
    {
        selector.PlayForward();
        foreach (var widget in content)
        {
            widget.depth += DEPTH_STEP;
        }
        depthLevel++;
    }

    /// <summary>
    /// Subtracts DEPTH_STEP times depthLevel. Two earlier Selects (+30 in total) are therefore
    /// undone by one Deselect (-30).
    /// </summary>
    private void Deselect()
    {
        selector.PlayReverse();
        foreach (var widget in content)
        {
            widget.depth -= DEPTH_STEP * depthLevel;
        }
        depthLevel = 0;
    }

    /// <summary>
    /// True only for a bound, non-empty slot. Icon, backlight, lock and gestures all key off this
    /// rather than IsEmpty.
    /// </summary>
    private bool IsExist
    {
        get
        {
            return slot != null && !slot.IsEmpty;
        }
    }

    /// <summary>
    /// Pressing toggles the sell description: it is shown at this cell's anchor if the cell holds
    /// something and it is hidden, and hidden otherwise. Releasing only calls ShowCloseBar.
    /// </summary>
    private void ShowDescriptionTrigger(GameObject target, bool state)
    {
        if (state)
        {
            if (IsExist && !description.IsShow)
            {
                description.UpdateForSell(this);
                description.MoveTo(descriptionPosition.position, descriptionPivot, true);
                description.Show();
            }
            else
            {
                description.Hide();
            }
        }
        else
        {
            description.ShowCloseBar();
        }
    }

    /// <summary>
    /// Scrolling is switched off first so the drag moves the item rather than the list, and EndDrag
    /// switches it back on. An empty cell starts no drag but still disables scrolling until
    /// EndDrag.
    /// </summary>
    private void StartDrag(GameObject target)
    {
        SwitchDragScrollView(false);
        if (IsExist)
        {
            description.Hide();
            DragAndDropControl.BeginDrag(this, slot.IconName);
            if (inventoryAndBagSelector != null)
            {
                inventoryAndBagSelector(slot.ThingId);
            }
            if(sellSelector != null)
            {
                // Tells the sell selector whether this thing's price entry allows selling.
                sellSelector(SingletonMonoBehaviour<StorePricesManager>.Instance.GetThingPriceByThingId(slot.ThingId).CanSell);
            }
        }
    }

    /// <summary>
    /// Hides the description, ends the drag, then resolves the drop target under the pointer on the
    /// UI layer. The bag-slot, inventory-slot and sell-bar checks are independent ifs. Each one
    /// re-reads IsExist, since an earlier step may already have emptied this cell.
    /// </summary>
    private void EndDrag(GameObject target)
    {
        description.Hide();
        DragAndDropControl.EndDrag(this, true);

        var needClearSelector = true; // true, если отпустили вне слотов, где чистить нужно тут, а не на слоте из которого взяли само собой

        var bottomObject = DragAndDropControl.GetBottomObject(LayerMask.GetMask(new[] { "UI" }));
        if (bottomObject != null)
        {
            var bagSlot = bottomObject.Owner.GetComponent<ShopBagSlot >();
            // Dropping on this same cell, or on a cell with no bag record, does nothing here.
            if (bagSlot != null && bagSlot != this && bagSlot.slot != null)
            {
                if (IsExist)
                {
                    if (bagSlot.IsEmpty || bagSlot.ThingId.Equals(slot.ThingId))
                    {
                        if (bagSlot.HaveFreeSpace)
                        {
                            // When the target has room for more than one and this cell holds more
                            // than one, the choice goes to the description's drag view anchored at
                            // the target. Otherwise exactly one unit moves.
                            if (bagSlot.FreeSpaceCount > 1 && slot.Count > 1)
                            {
                                description.UpdateForDrag(this, bagSlot);
                                description.MoveTo(bagSlot.DescriptionPosition, bagSlot.DescriptionPivot, true);
                                description.Show();
                            }
                            else
                            {
                                // One unit is removed from here only after the target reports it
                                // took the unit, with 0 left over.
                                if (bagSlot.TryAdd(slot.ThingId, 1) == 0)
                                {
                                    AudioManager.PlayInventorySound(slot.ThingType);
                                    bagSlot.UpdateSlot();
                                    TryRemove(slot.ThingId, 1);
                                    UpdateSlot();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Different things swap places; sound and redraw happen only when the swap
                        // reports success.
                        if (ThingsManager.SwapSlotContent(this, bagSlot))
                        {
                            AudioManager.PlayInventorySound(slot.ThingType);
                            bagSlot.UpdateSlot();
                            UpdateSlot();
                        }
                    }
                }
            }

            var inventorySlot = bottomObject.Owner.GetComponent<ShopInventorySlot>();
            // Unlike bag-to-bag moves, moving into an inventory slot also requires the type to be
            // supported and the thing to pass the hero level and class checks.
            if (inventorySlot != null && IsExist && inventorySlot.SupportType(slot.ThingType) && slot.ThingAvailableByLevel && slot.ThingValidByHeroClass)
            { 
                if(inventorySlot.IsEmpty || slot.ThingId.Equals(inventorySlot.ThingId))
                {
					if(inventorySlot.HaveFreeSpace)
					{
						if(inventorySlot.FreeSpaceCount > 1 && slot.Count > 1)
						{
							description.UpdateForDrag(this, inventorySlot);
							description.MoveTo(inventorySlot.DescriptionPosition, inventorySlot.DescriptionPivot, true);
							description.Show();
						}
						else
						{
							if(inventorySlot.TryAdd(slot.ThingId, 1) == 0)
							{
								AudioManager.PlayInventorySound(slot.ThingType);
								inventorySlot.UpdateSlot();
								TryRemove(slot.ThingId, 1);
								UpdateSlot();
							}
						}
					}
                }
                else
                {
					if(ThingsManager.SwapSlotContent(this, inventorySlot))
                    {
                        AudioManager.PlayInventorySound(slot.ThingType);
                        inventorySlot.UpdateSlot();
                        UpdateSlot();
                    }
                }
            }

            var sellControl = bottomObject.Owner.GetComponent<ShopSellBar>();
            if (sellControl != null && IsExist)
            {
                // Gold sale is tried first and rune only when gold fails. A successful sale
                // refreshes that counter, shows the amount on the bar and removes one unit.
                if (SingletonMonoBehaviour<StorePricesManager>.Instance.GetThingPriceByThingId(slot.ThingId).TrySell(PriceTypeEnum.Gold))
                {
                    CountersManager.UpdateCounters(CouterValueType.Gold);
                    sellControl.ShowSellAmount((int)SingletonMonoBehaviour<StorePricesManager>.Instance.GetThingPriceByThingId(slot.ThingId).GetSellPrice(PriceTypeEnum.Gold).Amount.Value,PriceTypeEnum.Gold);
                    AudioManager.PlayInventorySound(slot.ThingType);
                    TryRemove(slot.ThingId, 1);
                    UpdateSlot();
                    needClearSelector = false;
                }
                else if (SingletonMonoBehaviour<StorePricesManager>.Instance.GetThingPriceByThingId(slot.ThingId).TrySell(PriceTypeEnum.Rune))
                {
                    CountersManager.UpdateCounters(CouterValueType.Rune);
                    sellControl.ShowSellAmount((int)SingletonMonoBehaviour<StorePricesManager>.Instance.GetThingPriceByThingId(slot.ThingId).GetSellPrice(PriceTypeEnum.Rune).Amount.Value,PriceTypeEnum.Rune);
                    AudioManager.PlayInventorySound(slot.ThingType);
                    TryRemove(slot.ThingId, 1);
                    UpdateSlot();
                    needClearSelector = false;
                }
            }
        }

        // Runs for every drop, including a drop on nothing. It releases the drag, clears the
        // selection with null and restores scrolling.
        DragAndDropControl.Relese();
        if (inventoryAndBagSelector != null)
        {
            inventoryAndBagSelector(null);
        }
        if(needClearSelector && sellSelector != null)
        {
            sellSelector(false);
        }
        SwitchDragScrollView(true);
    }

    private void SwitchDragScrollView(bool state)
    {
        if (dragScrollView != null)
        {
            dragScrollView.enabled = state;
        }
    }

    /// <summary>
    /// A negative minLevel (the default) picks the hero-class message. Otherwise the level message
    /// is formatted with minLevel, so 12 fills argument 0 with 12.
    /// </summary>
    private void Lock(int minLevel = -1)
    {
		if(minLevel < 0)
		{
			lockInfo.text = lockKeyByClass.Localized();
		}
		else
		{
			lockInfo.text = string.Format(lockKeyByLvl.Localized(), minLevel);
		}
        lockBar.alpha = 1f;
    }

    private void Unlock()
    {
        lockBar.alpha = 0f;
    }
}
