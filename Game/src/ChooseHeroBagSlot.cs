/*
 * Bag slot on the hero choosing screen that displays a BagSlot, shows its description when pressed
 * and moves things by drag and drop. Init binds the data and input handlers, then UpdateSlot
 * redraws the counter, icon, backlight and lock state from the slot. TryAdd and TryRemove go
 * through the bag in ThingsManager and replace the held BagSlot with the one the bag returns. A
 * drop onto another bag slot or a hero inventory slot moves one item, opens the description for a
 * stack move, or swaps contents, and then redraws both slots.
 */
using UnityEngine;
using System;

public class ChooseHeroBagSlot : CachedMonoBehaviour, IDragAndDropTarget, IThingSlot
{
    /// <summary>
    /// Depth added to every content widget on each Select call; Deselect subtracts it times
    /// depthLevel to bring the depths back.
    /// </summary>
    const int DEPTH_STEP = 15;

    [SerializeField]
    ThingDescriptionControl description;
    [SerializeField]
    ThingDescriptionControl.PivotType descriptionPivot;
    [SerializeField]
    Transform descriptionPosition;
    [SerializeField]
    TweensPlayer backlight;
    [SerializeField]
    UISprite icon;
    [SerializeField]
    TweensPlayer counterBar;
    [SerializeField]
    UILabel counter;
    [SerializeField]
    TweensPlayer selector;
    [SerializeField]
    UIWidget lockBar;
    [SerializeField]
    UILabel lockInfo;
    [SerializeField]
    UIWidget[] content;
    [SerializeField]
    string lockKeyByLvl = "MS_Thing_Description_lock_message";
    [SerializeField]
    string lockKeyByClass = "MS_Thing_Description_lock_by_class";


    BagSlot slot;
    int depthLevel;
    /// <summary>
    /// Callback that receives the dragged thing id when a drag starts and null when it ends.
    /// </summary>
    Action<string> inventoryAndBagSelector;
    /// <summary>
    /// Optional; when present it is turned off during a drag so the scroll view does not move along
    /// with the item.
    /// </summary>
    UIDragScrollView dragScrollView;

    void Awake()
    {
        dragScrollView = GetComponent<UIDragScrollView>();
    }

    public void Init(BagSlot slot, Action<string> inventoryAndBagSelector)
    {
        this.slot = slot;
        this.inventoryAndBagSelector = inventoryAndBagSelector;
        // Handlers are bound to the icon's game object, so presses and drags are detected on the
        // icon only.
        var eventListener = UIEventListener.Get(icon.gameObject);
        eventListener.onPress = ShowDescriptionTrigger;
        eventListener.onDragStart = StartDrag;
        eventListener.onDragEnd = EndDrag;

        UpdateSlot();

        // Takes the first colour/alpha tween on the backlight and sets its start, end and current
        // colour to the slot colour, then lowers only the end alpha to 0.28 before resetting it
        // for forward playing.
        var ct = (ColorTweening)backlight[TweeningParameter.Type.Color | TweeningParameter.Type.Alpha][0];
        ct.To = ct.From = ct.Target.color = slot.BacklightColor;
        var c = slot.BacklightColor;
        c.a = 0.28f;
        ct.To = c;
        backlight.ResetForForwardPlaying();
    }

    /// <summary>
    /// Builds a list of count copies of the id and lets the bag place them into this slot, then
    /// returns the list's length after the call; EndDrag treats 0 as every copy placed. With no
    /// BagSlot bound nothing is attempted and count comes back unchanged, e.g. TryAdd(id, 3)
    /// returns 3.
    /// </summary>
    public int TryAdd(string thingId, int count)
    {
        if (slot != null)
        {
            var idsList = new System.Collections.Generic.List<string>();
            for (int i = 0; i < count; i++)
            {
                idsList.Add(thingId);
            }
            // The field is replaced by the slot the bag returns.
            slot = SingletonMonoBehaviour<ThingsManager>.Instance.Bag.TryAddTo(idsList, slot);
            count = idsList.Count;
            idsList.Clear();
        }
        return count;
    }
    /// <summary>
    /// Mirrors TryAdd, taking the copies out through the bag and returning what is left in the
    /// list.
    /// </summary>
    public int TryRemove(string thingId, int count)
    {
        if (slot != null)
        {
            var idsList = new System.Collections.Generic.List<string>();
            for (int i = 0; i < count; i++)
            {
                idsList.Add(thingId);
            }
            slot = SingletonMonoBehaviour<ThingsManager>.Instance.Bag.TryRemoveFrom(idsList, slot);
            count = idsList.Count;
            idsList.Clear();
        }
        return count;
    }
    public Vector3 DescriptionPosition
    {
        get { return descriptionPosition.position; }
    }
    public ThingDescriptionControl.PivotType DescriptionPivot
    {
        get { return descriptionPivot; }
    }

    /// <summary>
    /// With immediately set, the tweens are reset to a resting state instead of being animated.
    /// </summary>
    public void UpdateSlot(bool immediately = false)
    {
        // The number appears only for stacks above one; a single item or an empty slot shows no
        // text.
        counter.text = (slot != null && slot.Count > 1) ? slot.Count.ToString() : string.Empty;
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

        // When a thing is present, the backlight goes from its current colour to the slot colour
        // at alpha 0.28; when the slot is empty, it fades from its current colour to alpha 0.
        var ct = (ColorTweening)backlight[TweeningParameter.Type.Color | TweeningParameter.Type.Alpha][0];
        if (IsExist)
        {
            ct.From = ct.Target.color;

            var to = slot.BacklightColor;
            to.a = 0.28f;
            ct.To = to;
        }
        else
        {
            var c = ct.From = ct.Target.color;
            c.a = 0f;
            ct.To = c;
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

        if (IsExist)
        {
            // Hero class is checked before level, so a thing that fails both shows the class
            // message; Lock(-1) selects that message.
            if (!slot.ThingValidByHeroClass)
            {
                Lock(-1);
            } else if (!slot.ThingAvailableByLevel)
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

    #region IThingSlotContainer
    /// <summary>
    /// A slot counts as selected when depthLevel is above zero. The setter always deselects first,
    /// so setting true twice still leaves depthLevel at 1 and the depths raised by a single step.
    /// </summary>
    public bool IsSelected 
    {
        get { return depthLevel > 0; }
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
        get { return icon; }
    }
    public string ThingId
    {
        get { return slot != null ? slot.ThingId : null; }
    }
    public InventoryType ThingType
    {
        get { return slot != null ? slot.ThingType : default(InventoryType); }
    }
    /// <summary>
    /// Accepts every thing type.
    /// </summary>
    public bool SupportType(InventoryType type)
    {
        return true;
    }
    /// <summary>
    /// With no BagSlot bound, this reports the slot as not empty and HaveFreeSpace reports no free
    /// space, so such a slot never accepts a drop in EndDrag.
    /// </summary>
    public bool IsEmpty
    {
        get { return slot != null ? slot.IsEmpty : false; }
    }
    public bool HaveFreeSpace
    {
        get { return slot != null ? slot.HaveFreeSpace : false; }
    }
    public int FreeSpaceCount
    {
        // Free space is capacity minus count, e.g. a capacity of 5 holding 2 gives 3.
        get { return slot != null ? slot.Capacity - slot.Count : 0; }
    }
    public int Count
    {
        get { return slot != null ? slot.Count : 0; }
    }
    public int Capacity
    {
        get { return slot != null ? slot.Capacity : 0; }
    }
    public bool Contains(string thingId)
    {
        return slot != null ? slot.Contains(thingId) : false;
    }
    public bool ThingAvailableByLevel
    {
        get { return IsExist ? slot.ThingAvailableByLevel : false; }
    }
    public bool ThingValidByHeroClass
    {
        get { return IsExist ? slot.ThingValidByHeroClass : false; }
    }
    public bool IsAvailable { get; set; }
    #endregion

    void Select()
    {
        selector.PlayForward();
        foreach (var item in content)
        {
            item.depth += DEPTH_STEP;
        }
        depthLevel++;
    }
    void Deselect()
    {
        selector.PlayReverse();
        foreach (var item in content)
        {
            item.depth -= DEPTH_STEP * depthLevel;
        }
        depthLevel = 0;
    }

    /// <summary>
    /// True only when a BagSlot is bound and holds something.
    /// </summary>
    bool IsExist { get { return slot != null && !slot.IsEmpty; } }

    /// <summary>
    /// Pressing down toggles the description: it is shown for a filled slot if it is hidden, and
    /// hidden otherwise; releasing shows the description's close bar.
    /// </summary>
    void ShowDescriptionTrigger(GameObject target, bool state)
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

    void StartDrag(GameObject target)
    {
        // Scrolling is disabled even when the slot is empty, and EndDrag always turns it back on.
        SwitchDragScrollView(false);
        if (IsExist)
        {
            description.Hide();
            DragAndDropControl.BeginDrag(this, slot.IconName);
            if (inventoryAndBagSelector != null)
            {
                inventoryAndBagSelector(slot.ThingId);
            }
        }
    }
    void EndDrag(GameObject target)
    {
        description.Hide();
        DragAndDropControl.EndDrag(this, true);
        // Looks up the object under the drop point on the UI layer within a range of 1000; a null
        // result skips straight to the cleanup below.
        var place = DragAndDropControl.GetBottomObject(LayerMask.GetMask("UI"), 1000f);
        if (place != null)
        {
            var newSlot = place.Owner.GetComponent<ChooseHeroBagSlot>();
            if (newSlot != null && newSlot != this && IsExist)
            {
                // An empty target or one holding the same thing is stacked into; a target holding
                // a different thing has its contents swapped with this slot.
                if (newSlot.IsEmpty || slot.ThingId.Equals(newSlot.ThingId))
                {
                    if (newSlot.HaveFreeSpace)
                    {
                        // When both the target has more than one free place and this slot holds
                        // more than one item, the description opens in drag mode on the target and
                        // nothing moves yet. Otherwise a single item moves, and it is removed here
                        // only if the target took it, e.g. 4 items onto a target with 1 free place
                        // moves one and leaves 3.
                        if (newSlot.FreeSpaceCount > 1 && slot.Count > 1)
                        {
                            description.UpdateForDrag(this, newSlot);
                            description.MoveTo(newSlot.DescriptionPosition, newSlot.DescriptionPivot, true);
                            description.Show();
                        }
                        else
                        {
                            if (newSlot.TryAdd(slot.ThingId, 1) == 0)
                            {
                                AudioManager.PlayInventorySound(slot.ThingType);
                                newSlot.UpdateSlot();
                                TryRemove(slot.ThingId, 1);
                                UpdateSlot();
                            }
                        }
                    }
                }
                else if (ThingsManager.SwapSlotContent(this, newSlot))
                {
                    AudioManager.PlayInventorySound(slot.ThingType);
                    newSlot.UpdateSlot();
                    UpdateSlot();
                }
            }

            // The same drop is also checked against a hero inventory slot, which additionally
            // requires the type to be supported and the thing to be allowed by level and hero
            // class.
            var newChooseSlot = place.Owner.GetComponent<ChooseHeroInventorySlot>();
            if(newChooseSlot != null && 
                IsExist &&
                newChooseSlot.SupportType(slot.ThingType) &&
                slot.ThingAvailableByLevel &&
                slot.ThingValidByHeroClass)
            {
                if (newChooseSlot.IsEmpty || slot.ThingId.Equals(newChooseSlot.ThingId))
                {
                    if (newChooseSlot.HaveFreeSpace)
                    {
                        if (newChooseSlot.FreeSpaceCount > 1 && slot.Count > 1)
                        {
                            description.UpdateForDrag(this, newChooseSlot);
                            description.MoveTo(newChooseSlot.DescriptionPosition, newChooseSlot.DescriptionPivot, true);
                            description.Show();
                        }
                        else
                        {
                            if (newChooseSlot.TryAdd(slot.ThingId, 1) == 0)
                            {
                                AudioManager.PlayInventorySound(slot.ThingType);
                                newChooseSlot.UpdateSlot();
                                TryRemove(slot.ThingId, 1);
                                UpdateSlot();
                            }
                        }
                    }
                }
                else if (ThingsManager.SwapSlotContent(this, newChooseSlot))
                {
                    AudioManager.PlayInventorySound(slot.ThingType);
                    newChooseSlot.UpdateSlot();
                    UpdateSlot();
                }
            }
        }
        // This cleanup runs whatever the drop result: the drag is released, the selector is
        // cleared with null and scrolling is re-enabled.
        DragAndDropControl.Relese();

        if (inventoryAndBagSelector != null)
        {
            inventoryAndBagSelector(null);
        }
        SwitchDragScrollView(true);
    }
    void SwitchDragScrollView(bool state)
    {
        if (dragScrollView != null)
            dragScrollView.enabled = state;
    }

    void Lock(int minLevel = -1)
    {
        // A negative level picks the class message; otherwise the level message is formatted with
        // minLevel, e.g. 5 fills its placeholder with 5.
        lockInfo.text = minLevel < 0 ? lockKeyByClass.Localized() : string.Format(lockKeyByLvl.Localized(), minLevel);
        lockBar.alpha = 1f;
    }
    void Unlock()
    {
        lockBar.alpha = 0f;
    }
}
