/*
 * Presents one InventorySlot in the shop: its icon, stack counter and backlight, a description on
 * press, and moving, swapping or selling by drag. Init must run first, since it stores the slot
 * and the sell-selector callback and hooks the press and drag events. TryAdd and TryRemove work
 * through ThingsManager.Inventory one unit at a time and return how many units could not be moved.
 * EndDrag looks for a ShopBagSlot, another ShopInventorySlot or a ShopSellBar under the pointer
 * and acts on whichever it finds. Selection raises the depth of the content widgets so the slot
 * draws above its neighbours.
 */
using System;
using System.Linq;
using UnityEngine;

public class ShopInventorySlot : CachedMonoBehaviour, IDragAndDropTarget, IThingSlot
{
    /// <summary>
    /// Select adds this amount to every content widget's depth, and Deselect subtracts it once for
    /// each level. After one Select the depths are 15 higher, and Deselect takes the 15 back off.
    /// </summary>
    private const int DEPTH_STEP = 15;
    [SerializeField]
    private ThingDescriptionControl description;
    [SerializeField]
    private ThingDescriptionControl.PivotType descriptionPivot;
    [SerializeField]
    private Transform descriptionPosition;
    /// <summary>
    /// Flags of the thing types this slot accepts; SupportType is true when any bit overlaps the
    /// given type.
    /// </summary>
    [SerializeField, EnumFlags]
    private InventoryType typeMask;
    [SerializeField]
    private TweensPlayer backlight;
    [SerializeField]
    private UISprite icon;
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
    private InventorySlot slot;
    private int depthLevel;
    /// <summary>
    /// Called with true when a drag of a sellable thing starts, and with false when the drag ends
    /// unless a sale happened.
    /// </summary>
    private Action<bool> sellSelector;

    public InventoryType TypeMask
    {
        get
        {
            return this.typeMask;
        }
    }

    public bool SupportType(InventoryType type)
    {
        return (this.typeMask & type) != InventoryType.nothing;
    }

    public void Init(InventorySlot slot, Action<bool> sellSelector)
    {
        this.slot = slot;
        this.sellSelector = sellSelector;
        UIEventListener listener = UIEventListener.Get(base.gameObject);
        listener.onPress = new UIEventListener.BoolDelegate(this.ShowDescriptionTrigger);
        listener.onDragStart = new UIEventListener.VoidDelegate(this.StartDrag);
        listener.onDragEnd = new UIEventListener.VoidDelegate(this.EndDrag);
        // UpdateSlot runs before the backlight tween is configured, so the values set below
        // override the ones it just set.
        this.UpdateSlot(false);
        // The first colour-and-alpha tweening fades from the slot's full backlight colour to the
        // same colour at alpha 0.28.
        ColorTweening colorTweening = (ColorTweening)this.backlight[TweeningParameter.Type.Color | TweeningParameter.Type.Alpha][0];
        Color blacklightColor = slot.BacklightColor;
        colorTweening.Target.color = blacklightColor;
        colorTweening.From = blacklightColor;
        blacklightColor.a = 0.28f;
        colorTweening.To = blacklightColor;
        this.backlight.ResetForForwardPlaying();
    }

    public int TryAdd(string thingId, int count)
    {
        if (this.slot != null)
        {
            int added = 0;
            // A fresh thing is created for each unit. When the inventory refuses one, that unused
            // thing is destroyed and the loop stops. For example, with count 5 and room for 3,
            // this returns 2.
            while (added < count)
            {
                ThingBase thing = SingletonMonoBehaviour<ThingsManager>.Instance.GetThing(thingId, null);
                if (!SingletonMonoBehaviour<ThingsManager>.Instance.Inventory.TryAdd(thing, null, this.slot))
                {
                    thing.Destroy();
                    break;
                }
                added++;
            }
            count -= added;
        }
        return count;
    }

    public int TryRemove(string thingId, int count)
    {
        if (this.slot != null)
        {
            int removed = 0;
            // Stops at the first refused removal and returns the number of units left over.
            // Without a slot, the full count comes back unchanged.
            while (removed < count && SingletonMonoBehaviour<ThingsManager>.Instance.Inventory.TryRemove(thingId, this.slot))
            {
                removed++;
            }
            count -= removed;
        }
        return count;
    }

    public Vector3 DescriptionPosition
    {
        get
        {
            return this.descriptionPosition.position;
        }
    }

    public ThingDescriptionControl.PivotType DescriptionPivot
    {
        get
        {
            return this.descriptionPivot;
        }
    }

    public void UpdateSlot(bool immediately = false)
    {
        if (this.counter != null)
        {
            // An empty slot, or a stack of 1, shows no number.
            this.counter.text = ((!this.IsExist || this.slot.Count <= 1) ? string.Empty : this.slot.Count.ToString());
            if (immediately)
            {
                // When immediately is set, the bar is reset instead of animated, and the direction
                // passed here is the opposite of the one Play receives for the same count.
                this.counterBar.ResetForPlaying((!this.IsExist || this.slot.Count <= 1) ? TweensPlayer.PlayDirection.Forward : TweensPlayer.PlayDirection.Reverse);
            }
            else
            {
                this.counterBar.Play((!this.IsExist || this.slot.Count <= 1) ? TweensPlayer.PlayDirection.Reverse : TweensPlayer.PlayDirection.Forward);
            }
        }
        this.icon.spriteName = ((!this.IsExist) ? this.defaultIconName : this.slot.IconName);
        this.icon.alpha = 1f;
        ColorTweening colorTweening = (ColorTweening)this.backlight[TweeningParameter.Type.Color | TweeningParameter.Type.Alpha][0];
        // A filled slot tweens from its current colour to the slot's backlight colour at alpha
        // 0.28. An empty slot fades its current colour to alpha 0.
        if (this.IsExist)
        {
            colorTweening.From = colorTweening.Target.color;
            Color blacklightColor = this.slot.BacklightColor;
            blacklightColor.a = 0.28f;
            colorTweening.To = blacklightColor;
        }
        else
        {
            // Color is a struct, so pixel is a separate copy; changing its alpha leaves From
            // untouched.
            Color pixel = colorTweening.From = colorTweening.Target.color;
            pixel.a = 0f;
            colorTweening.To = pixel;
        }
        if (immediately == true)
        {
            this.backlight.ResetForReversePlaying();
        }
        else
        {
            this.backlight.ResetForForwardPlaying();
            this.backlight.PlayForward();
        }
    }

    public bool IsSelected
    {
        get
        {
            return this.depthLevel > 0;
        }
        // Deselect always runs first, so the setter can only leave depthLevel at 0 or 1, however
        // often true is assigned.
        set
        {
            this.Deselect();
            if (value)
            {
                this.Select();
            }
        }
    }

    public UISprite Icon
    {
        get
        {
            return this.icon;
        }
    }

    public string ThingId
    {
        get
        {
            return (this.slot == null) ? null : this.slot.ThingId;
        }
    }

    public InventoryType ThingType
    {
        get
        {
            return (this.slot == null) ? InventoryType.nothing : this.slot.ThingType;
        }
    }

    public bool IsEmpty
    {
        get
        {
            // With no slot this reports false, so an uninitialised target counts as neither empty
            // nor matching.
            return this.slot != null && this.slot.IsEmpty;
        }
    }

    public bool HaveFreeSpace
    {
        get
        {
            return this.slot != null && this.slot.HaveFreeSpace;
        }
    }

    public int FreeSpaceCount
    {
        get
        {
            // For example, a capacity of 10 holding 7 leaves 3 free.
            return (this.slot == null) ? 0 : (this.slot.Capacity - this.slot.Count);
        }
    }

    public int Count
    {
        get
        {
            return (this.slot == null) ? 0 : this.slot.Count;
        }
    }

    public int Capacity
    {
        get
        {
            return (this.slot == null) ? 0 : this.slot.Capacity;
        }
    }

    public bool Contains(string thingId)
    {
        return this.slot != null && this.slot.Contains(thingId);
    }

    public bool IsAvailable { get; set; }

    private void Select()
    {
        this.selector.PlayForward();
        foreach (UIWidget widget in this.content)
        {
            widget.depth += DEPTH_STEP;
        }
        this.depthLevel++;
    }

    private void Deselect()
    {
        this.selector.PlayReverse();
        foreach (UIWidget widget in this.content)
        {
            widget.depth -= DEPTH_STEP * this.depthLevel;
        }
        this.depthLevel = 0;
    }

    private bool IsExist
    {
        get
        {
            return this.slot != null && !this.slot.IsEmpty;
        }
    }

    private void ShowDescriptionTrigger(GameObject target, bool state)
    {
        // Only the press, not the release, acts. A filled slot shows its sell description if none
        // is open; any other press hides the shared description.
        if (state)
        {
            if (this.IsExist && !this.description.IsShow)
            {
                this.description.UpdateForSell(this);
                this.description.MoveTo(this.descriptionPosition.position, this.descriptionPivot, true);
                this.description.Show();
            }
            else
            {
                this.description.Hide();
            }
        }
    }

    private void StartDrag(GameObject target)
    {
        if (this.IsExist)
        {
            this.description.Hide();
            DragAndDropControl.BeginDrag(this, this.slot.IconName);
            // The sell selector opens only when the thing's price allows selling.
            if (this.sellSelector != null && SingletonMonoBehaviour<StorePricesManager>.Instance.GetThingPriceByThingId(this.slot.ThingId).CanSell)
            {
                this.sellSelector(true);
            }
        }
    }

    private void EndDrag(GameObject target)
    {
        this.description.Hide();
        DragAndDropControl.EndDrag(this, true);
        bool closeSellSelector = true;
        // Raycasts the UI layer up to 1000 units deep for the drop target under the pointer.
        DragAndDropPlace bottomObject = DragAndDropControl.GetBottomObject(LayerMask.GetMask(new string[]
        {
            "UI"
        }), 1000f);
        if (bottomObject != null)
        {
            ShopBagSlot bagSlot = bottomObject.Owner.GetComponent<ShopBagSlot>();
            // The bag, inventory and sell-bar checks run one after another rather than as
            // alternatives, and each re-checks IsExist because an earlier branch may already have
            // emptied this slot.
            if (bagSlot != null && this.IsExist)
            {
                if (bagSlot.IsEmpty || this.slot.ThingId.Equals(bagSlot.ThingId))
                {
                    if (bagSlot.HaveFreeSpace)
                    {
                        // If both the target's free space and this stack exceed 1, the description
                        // control's drag view opens at the target instead of moving anything.
                        // Otherwise exactly one unit moves: for example, a stack of 1, or a bag
                        // with 1 free place.
                        if (bagSlot.FreeSpaceCount > 1 && this.slot.Count > 1)
                        {
                            this.description.UpdateForDrag(this, bagSlot);
                            this.description.MoveTo(bagSlot.DescriptionPosition, bagSlot.DescriptionPivot, true);
                            this.description.Show();
                        }
                        else if (bagSlot.TryAdd(this.slot.ThingId, 1) == 0)
                        {
                            AudioManager.PlayInventorySound(this.slot.ThingType);
                            bagSlot.UpdateSlot(false);
                            // The sound is played before the unit is removed, while this slot
                            // still holds the thing.
                            this.TryRemove(this.slot.ThingId, 1);
                            this.UpdateSlot(false);
                        }
                    }
                }
                else if (bagSlot.ThingAvailableByLevel && bagSlot.ThingValidByHeroClass && this.SupportType(bagSlot.ThingType) && ThingsManager.SwapSlotContent(this, bagSlot))
                {
                    AudioManager.PlayInventorySound(this.slot.ThingType);
                    bagSlot.UpdateSlot(false);
                    this.UpdateSlot(false);
                }
            }
            ShopInventorySlot inventorySlot = bottomObject.Owner.GetComponent<ShopInventorySlot>();
            // The target must accept this thing's type and must not be this slot; a swap further
            // needs this slot to accept the target's type, so both directions are checked.
            if (inventorySlot != null && inventorySlot != this && this.IsExist && inventorySlot.SupportType(this.slot.ThingType))
            {
                if (inventorySlot.IsEmpty || this.slot.ThingId.Equals(inventorySlot.ThingId))
                {
                    if (inventorySlot.HaveFreeSpace)
                    {
                        if (inventorySlot.FreeSpaceCount > 1 && this.slot.Count > 1)
                        {
                            this.description.UpdateForDrag(this, inventorySlot);
                            this.description.MoveTo(inventorySlot.DescriptionPosition, inventorySlot.DescriptionPivot, true);
                            this.description.Show();
                        }
                        else if (inventorySlot.TryAdd(this.slot.ThingId, 1) == 0)
                        {
                            AudioManager.PlayInventorySound(this.slot.ThingType);
                            inventorySlot.UpdateSlot(false);
                            this.TryRemove(this.slot.ThingId, 1);
                            this.UpdateSlot(false);
                        }
                    }
                }
                else if (this.SupportType(inventorySlot.ThingType) && ThingsManager.SwapSlotContent(this, inventorySlot) == true)
                {
                    AudioManager.PlayInventorySound(this.slot.ThingType);
                    inventorySlot.UpdateSlot(false);
                    this.UpdateSlot(false);
                }
            }
            ShopSellBar sellBar = bottomObject.Owner.GetComponent<ShopSellBar>();
            if (sellBar != null && this.IsExist)
            {
                // Gold is tried first and rune only if the gold sale fails. The price and sound
                // are read before TryRemove, while the slot still holds the thing.
                if (SingletonMonoBehaviour<StorePricesManager>.Instance.GetThingPriceByThingId(this.slot.ThingId).TrySell(PriceTypeEnum.Gold))
                {
                    CountersManager.UpdateCounters(CouterValueType.Gold);
                    sellBar.ShowSellAmount((int)SingletonMonoBehaviour<StorePricesManager>.Instance.GetThingPriceByThingId(this.slot.ThingId).GetSellPrice(PriceTypeEnum.Gold).Amount.Value, PriceTypeEnum.Gold);
                    AudioManager.PlayInventorySound(this.slot.ThingType);
                    this.TryRemove(this.slot.ThingId, 1);
                    this.UpdateSlot(false);
                    // A completed sale keeps the sell selector open for further drops.
                    closeSellSelector = false;
                }
                else if (SingletonMonoBehaviour<StorePricesManager>.Instance.GetThingPriceByThingId(this.slot.ThingId).TrySell(PriceTypeEnum.Rune))
                {
                    CountersManager.UpdateCounters(CouterValueType.Rune);
                    sellBar.ShowSellAmount((int)SingletonMonoBehaviour<StorePricesManager>.Instance.GetThingPriceByThingId(this.slot.ThingId).GetSellPrice(PriceTypeEnum.Rune).Amount.Value, PriceTypeEnum.Rune);
                    AudioManager.PlayInventorySound(this.slot.ThingType);
                    this.TryRemove(this.slot.ThingId, 1);
                    this.UpdateSlot(false);
                    closeSellSelector = false;
                }
            }
        }
        // The drag is released whatever was under the pointer.
        DragAndDropControl.Relese();
        if (closeSellSelector && this.sellSelector != null)
        {
            this.sellSelector(false);
        }
    }
}
