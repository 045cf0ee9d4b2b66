/*
 * Builds the shop's scrolling price list. ShopScrollThingPriceItem is one category block: it
 * clones a sub-item template for each price into a grid, grows its height to fit the rows, and
 * passes reset, refresh, show and hide on to its sub-items. Each ShopScrollThingPriceSubItem shows
 * one priced thing with its name, short info, cost, rarity frame and lock overlay. A tap toggles
 * selection and opens the buy description at one of three anchors. A drag onto a ShopBagSlot or
 * ShopInventorySlot tries to buy the thing into it, falling back to an exchange dialog or the
 * currency store.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopScrollThingPriceItem : CachedMonoBehaviour, IWrapContent
{
    /// <summary>
    /// Raised with this block's root widget and the selected sub-item's root whenever one of its
    /// sub-items selects itself.
    /// </summary>
    public event Action<UIWidget, UIWidget> OnSelected;
    
    [SerializeField] private UILabel title;
    [SerializeField] private ShopScrollThingPriceSubItem subItemTemplate;
    [SerializeField] private UIGrid grid;
    [SerializeField] private UIWidget separator;
    
    private UIWidget root;
    /// <summary>
    /// Localization key taken from the first price; UpdateItem localizes it into the title.
    /// </summary>
    private string category;
    /// <summary>
    /// Sub-items created by Init, in price order.
    /// </summary>
    private List<ShopScrollThingPriceSubItem> subItemList = new List<ShopScrollThingPriceSubItem>();

    public Vector2 Size
    {
        get
        {
            return new Vector2(Root.width, Root.height); 
        }
    }
    public UIWidget.Pivot Pivot
    {
        get
        {
            return Root.pivot;
        }
    }
    public GameObject GameObject
    {
        get
        {
            return gameObject;
        }
    }
    
	/// <summary>
	/// Reads the category from prices[0], so an empty array throws. Creates one named sub-item per
	/// price ("0-subItem", "1-subItem", ...) and subscribes to each one's selection.
	/// </summary>
	public void Init(StoreThingPrice[] prices, Action<string> inventoryAndBagSelector)
    {
        category = prices[0].Category;
	    for(int i = 0 ; i < prices.Length ; i++)
	    {
	        var subItem = CreateSubItem(i + "-subItem");
	        subItem.OnSelected += Selected;
	        subItem.Init(prices[i], inventoryAndBagSelector);
	    }
        
        grid.Reposition();
        grid.repositionNow = true;
	    // Extra height beyond the first grid row: cellHeight times the row count minus one. With 5
	    // items, 2 per line and cellHeight 100: 5/2 truncates to 2, a remainder exists so +0 is
	    // added, giving 200. With 4 items it is 2 - 1 = 1, giving 100. One item gives 0.
	    float diff = grid.cellHeight * ((int)(subItemList.Count / (float)grid.maxPerLine) + (subItemList.Count % grid.maxPerLine > 0 ? 0 : -1));
	    
        if(separator != null)
        {
            // Moves the separator down by the added height so it stays below the last row.
            separator.cachedTransform.SetLocalPositionY(separator.cachedTransform.localPosition.y - diff);
        }

        Root.height += (int)diff;
        // The collider is refitted to the taller widget so touches reach the added rows.
        NGUITools.UpdateWidgetCollider(gameObject);
	}
    
    public void Reset()
    {
        foreach(var subItem in subItemList)
        {
            subItem.Reset();
        }
    }

    public void UpdateItem()
    {
        title.text = category.Localized();
        foreach (var subItem in subItemList)
        {
            subItem.UpdateItem();
        }
    }

    public void HideSeparator(bool hideFlag)
    {
        if(separator != null)
        {
            separator.alpha = hideFlag ? 0f : 1f;
        }
    }

    /// <summary>
    /// Alpha and collider change together, so a hidden block is neither drawn nor touchable; each
    /// sub-item gets the same treatment.
    /// </summary>
    public void Show()
    {
        Root.alpha = 1f;
        collider.enabled = true;
        foreach(var subItem in subItemList)
        {
            subItem.Show();
        }
    }

    public void Hide()
    {
        Root.alpha = 0f;
        collider.enabled = false;
        foreach(var subItem in subItemList)
        {
            subItem.Hide();
        }
    }
    
    private void Selected(UIWidget child)
    {
        if (OnSelected != null)
        {
            OnSelected(this.Root, child);
        }
    }

    /// <summary>
    /// Fetches the UIWidget on this object on first use and caches it.
    /// </summary>
    private UIWidget Root
    {
        get
        {
            return root ?? (root = GetComponent<UIWidget>());
        }
    }
    
	/// <summary>
	/// Clones the template at its world position and rotation, activates it and parents it to the
	/// grid. It then copies the template's local scale and rotation so the clone matches the
	/// template after reparenting, and appends it to subItemList.
	/// </summary>
	private ShopScrollThingPriceSubItem CreateSubItem(string itemName)
    {
        var subItem = ((GameObject)Instantiate(subItemTemplate.gameObject, subItemTemplate.Position, subItemTemplate.Rotation)).GetComponent<ShopScrollThingPriceSubItem>();
	    subItem.gameObject.SetActive(true);
	    subItem.name = itemName;
        grid.AddChild(subItem.CachedTransform, true);
        subItem.LocalScale = subItemTemplate.LocalScale;
        subItem.LocalRotation = subItemTemplate.LocalRotation;

        subItemList.Add(subItem);
	    return subItem;
	}
	
	#region Wrapper

    /// <summary>
    /// Explicit IWrapContent members forward to the inherited LocalPosition and Parent.
    /// </summary>
    Vector3 IWrapContent.LocalPosition
    {
        get
        {
            return LocalPosition;
        }
        set
        {
            LocalPosition = value;
        }
    }

    Transform IWrapContent.Parent
    {
        get
        {
            return Parent;
        }
        set
        {
            Parent = value;
        }
    }

    #endregion
}

public class ShopScrollThingPriceSubItem : CachedMonoBehaviour
{
    /// <summary>
    /// Depth added to each content widget per Select, removed all at once by Deselect.
    /// </summary>
    private const int DEPTH_STEP = 15;

    public event Action<UIWidget> OnSelected;
    
    [SerializeField] private ThingDescriptionControl description;
    /// <summary>
    /// Three description anchors (up, middle, down) plus two border transforms that choose between
    /// them by the icon's height.
    /// </summary>
    [SerializeField] private ThingDescriptionControl.PivotType upDescriptionPivot;
    [SerializeField] private Transform upDescriptionPosition;
    [SerializeField] private ThingDescriptionControl.PivotType middleDescriptionPivot;
    [SerializeField] private Transform middleDescriptionPosition;
    [SerializeField] private ThingDescriptionControl.PivotType downDescriptionPivot;
    [SerializeField] private Transform downDescriptionPosition;
    [SerializeField] private Transform upBorderPosition;
    [SerializeField] private Transform downBorderPosition;
    [SerializeField] private FastExchangeControl exchangeDialog;
    [SerializeField] private ShopDragAndDropBar dragAndDropBar;
    
    [SerializeField] private UILabel title;
    [SerializeField] private UILabel parameters;
    [SerializeField] private UILabel cost;
    /// <summary>
    /// Localization key shown as the cost when the price amount is not above zero.
    /// </summary>
    [SerializeField] private string freeKey;
    [SerializeField] private UISprite icon;
    [SerializeField] private UISprite slotFrame;
    /// <summary>
    /// The frame sprite name is this prefix plus a rarity suffix or "black".
    /// </summary>
    [SerializeField] private string slotFrameSpriteNamePrefix;
    [SerializeField] private UISprite slotBackground;
    [SerializeField] private string slotBackgroundSpriteNamePrefix;
    [SerializeField] private UISprite backlight;
    [SerializeField] private UIWidget lockBar;
    [SerializeField] private UILabel lockInfo;
    /// <summary>
    /// Localized format text that receives the minimum hero level as argument 0.
    /// </summary>
    [SerializeField] private string lockHeroLevelKey;
    [SerializeField] private string lockHeroClassKey;
    [SerializeField] private UIWidget[] content;

    private UIWidget root;
    /// <summary>
    /// Null until Init; IsInit tests it, and taps, drags and redraws do nothing without it.
    /// </summary>
    private StoreThingPrice price;
    private int depthLevel;
    private Action<string> inventoryAndBagSelector;

    /// <summary>
    /// Taps on both the whole row and its icon select; only the icon starts drags. UpdateItem runs
    /// once the price is stored, so the row draws right away.
    /// </summary>
    public void Init(StoreThingPrice price, Action<string> inventoryAndBagSelector)
    {
        this.price = price;
        this.inventoryAndBagSelector = inventoryAndBagSelector;
        
        var listener = UIEventListener.Get(gameObject);
        listener.onClick = SelectByTap;
        UpdateItem();

        listener = UIEventListener.Get(icon.gameObject);
        listener.onClick = SelectByTap;
        listener.onDragStart = StartDrag;
        listener.onDragEnd = DragEnd;
    }

    /// <summary>
    /// Does nothing before Init. The title and parameters labels are optional.
    /// </summary>
    public void UpdateItem()
    {
        if (IsInit)
        {
            if(title != null)
            {
                title.text = SingletonMonoBehaviour<ThingsManager>.Instance.GetThingName(price.ThingId);
            }
            if(parameters != null)
            {
                parameters.text = SingletonMonoBehaviour<ThingsManager>.Instance.GetThingShortInfo(price.ThingId);
            }
            icon.spriteName = SingletonMonoBehaviour<ThingsManager>.Instance.GetThingIconName(price.ThingId);
            backlight.color = SingletonMonoBehaviour<ThingsManager>.Instance.GetColorByThingId(price.ThingId);

            if (price.HaveBuyGoldCost)
            {
                // Gold cost takes precedence over rune. The "### ### ###" pattern groups digits in
                // threes with spaces, and Trim drops leading spaces from unused places, so 1500
                // reads "(gold) 1 500". A zero amount shows the localized free text, and with
                // neither cost the label keeps its previous text.
                cost.text = price.GoldPriceBuyAmount.Value > 0f ? "(gold) " + price.GoldPriceBuyAmount.Value.ToString("### ### ###").Trim() : freeKey.Localized();
            }
            else if (price.HaveBuyRuneCost)
            {
                cost.text = price.RunePriceBuyAmount.Value > 0f ? "(rune) " + price.RunePriceBuyAmount.Value.ToString("### ### ###").Trim() : freeKey.Localized();
            }

            // Class is checked before level. A locked thing always gets the black frame and
            // background, whatever its rarity.
            if (!SingletonMonoBehaviour<ThingsManager>.Instance.IsValidHeroesForThing(price.ThingId, SelectHeroManager.SelectedHeroType))
            {
                LockByHeroClass();
                slotFrame.spriteName = slotFrameSpriteNamePrefix + "black";
                slotBackground.spriteName = slotBackgroundSpriteNamePrefix + "black";
            }
            else
            {
                int minLevel = SingletonMonoBehaviour<ThingsManager>.Instance.GetMinHeroLeveForThingById(price.ThingId);
                // Locked when the selected hero's level is below the thing's minimum, e.g. level 9
                // against minimum 10. An equal level passes.
                if (SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType) < minLevel)
                {
                    LockByHeroLevel(minLevel);
                    slotFrame.spriteName = slotFrameSpriteNamePrefix + "black";
                    slotBackground.spriteName = slotBackgroundSpriteNamePrefix + "black";
                }
                else
                {
                    Unlock();
                    // Rarity picks the sprite suffix; a class outside these five leaves the
                    // sprites as they were.
                    switch (SingletonMonoBehaviour<ThingsManager>.Instance.GetThingClassByThingId(price.ThingId))
                    {
                        case ThingClassType.Base:
                            {
                                slotFrame.spriteName = slotFrameSpriteNamePrefix + "base";
                                slotBackground.spriteName = slotBackgroundSpriteNamePrefix + "base";
                                break;
                            }
                        case ThingClassType.Rare:
                            {
                                slotFrame.spriteName = slotFrameSpriteNamePrefix + "rare";
                                slotBackground.spriteName = slotBackgroundSpriteNamePrefix + "rare";
                                break;
                            }
                        case ThingClassType.Epic:
                            {
                                slotFrame.spriteName = slotFrameSpriteNamePrefix + "epic";
                                slotBackground.spriteName = slotBackgroundSpriteNamePrefix + "epic";
                                break;
                            }
                        case ThingClassType.Legend:
                            {
                                slotFrame.spriteName = slotFrameSpriteNamePrefix + "legend";
                                slotBackground.spriteName = slotBackgroundSpriteNamePrefix + "legend";
                                break;
                            }
                        case ThingClassType.Artifact:
                            {
                                slotFrame.spriteName = slotFrameSpriteNamePrefix + "artifact";
                                slotBackground.spriteName = slotBackgroundSpriteNamePrefix + "artifact";
                                break;
                            }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Also attached to the description's OnClose by SelectByTap, so closing the description
    /// deselects the row. It detaches itself first, hides the description and clears selection.
    /// </summary>
    public void Reset()
    {
        description.OnClose -= Reset;
        description.Hide();
        IsSelected = false;
    }
    
    private bool IsSelected
    {
        get
        {
            return depthLevel > 0;
        }
        // Always deselects first, so depth never accumulates. The drop bar's collider follows the
        // value, and the bar is shown only when selecting.
        set
        {
            dragAndDropBar.collider.enabled = value;
            dragAndDropBar.Hide();
            Deselect();
            if (value)
            {
                dragAndDropBar.Show();
                Select();
            }
        }
    }
    
	/// <summary>
	/// Raises content depth and reports this row's root through OnSelected, which the parent block
	/// forwards together with its own root.
	/// </summary>
	private void Select()
    {
        foreach(var widget in content)
        {
            widget.depth += DEPTH_STEP;
        }
        depthLevel++;
        if (OnSelected != null)
        {
            OnSelected(this.Root);
        }
    }

    /// <summary>
    /// Removes DEPTH_STEP times depthLevel, undoing every earlier Select at once.
    /// </summary>
    private void Deselect()
    {
        foreach(var widget in content)
        {
            widget.depth -= DEPTH_STEP * depthLevel;
        }
        depthLevel = 0;
    }

    private bool IsInit
    {
        get
        {
            return price != null;
        }
    }

    /// <summary>
    /// Tapping a selected row hides the description; tapping an unselected row fills it for buying
    /// and shows it. Reset is detached first so it is never attached twice.
    /// </summary>
    private void SelectByTap(GameObject target)
    {
        if (IsInit)
        {
            description.OnClose -= Reset;
            if (IsSelected)
            {
                description.Hide();
            }
            else
            {
                description.OnClose += Reset;
                description.UpdateForBuy(price.ThingId);
                
                // Anchor by icon height: above the upper border uses the up anchor, between the
                // borders the middle one, and at or below the lower border the down one.
                if (icon.cachedTransform.position.y > upBorderPosition.position.y)
                {
                    description.MoveTo(upDescriptionPosition.position, upDescriptionPivot, true);
                }
                else if (icon.cachedTransform.position.y > downBorderPosition.position.y)
                {
                    description.MoveTo(middleDescriptionPosition.position, middleDescriptionPivot, true);
                }
                else
                {
                    description.MoveTo(downDescriptionPosition.position, downDescriptionPivot, true);
                }
                description.Show();
            }
            
            // Flips selection. The setter already sets the collider, so the outer assignment gives
            // it the same value.
            dragAndDropBar.collider.enabled = IsSelected = !IsSelected;
        }
    }

    /// <summary>
    /// Hides the description, starts dragging the thing's icon, marks the row selected and passes
    /// the thing id to the selector callback.
    /// </summary>
    private void StartDrag(GameObject target)
    {
        if (IsInit)
        {
            description.OnClose -= Reset;
            description.Hide();
            DragAndDropControl.BeginDrag(this, SingletonMonoBehaviour<ThingsManager>.Instance.GetThingIconName(price.ThingId));
            IsSelected = true;
            if (inventoryAndBagSelector != null)
            {
                inventoryAndBagSelector(price.ThingId);
            }
        }
    }

    /// <summary>
    /// A bag slot accepts the buy when it is empty or already holds this thing with room; an
    /// inventory slot must also support the thing's type. Both checks run independently. Drag
    /// state, selection and the selector are cleared in every case, including a drop on nothing.
    /// </summary>
    private void DragEnd(GameObject target)
    {
        description.OnClose -= Reset;
        description.Hide();
        DragAndDropControl.EndDrag(this, true);

        var bottomObject = DragAndDropControl.GetBottomObject(LayerMask.GetMask(new[] { "UI" }));
        if (bottomObject != null)
        {
            var bagSlot = bottomObject.Owner.GetComponent<ShopBagSlot>();
            if (bagSlot != null)
            {
                if(bagSlot.IsEmpty || (bagSlot.Contains(price.ThingId) && bagSlot.HaveFreeSpace))
                {
                    TryBuyThingAndPutTo(bagSlot);
                }
            }

            var inventorySlot = bottomObject.Owner.GetComponent<ShopInventorySlot>();
            var thingType = SingletonMonoBehaviour<ThingsManager>.Instance.GetThingType(price.ThingId);
            if (inventorySlot != null && inventorySlot.SupportType(thingType))
            {
                if (inventorySlot.IsEmpty || (inventorySlot.Contains(price.ThingId) && inventorySlot.HaveFreeSpace))
                {
                    TryBuyThingAndPutTo(inventorySlot);
                }
            }
        }

        DragAndDropControl.Relese();
        IsSelected = false;
        if (inventoryAndBagSelector != null)
        {
            inventoryAndBagSelector(null);
        }
    }

    /// <summary>
    /// Tries gold, then rune. A failed gold buy on a thing that has a gold cost never falls through
    /// to rune: it opens the exchange dialog, or plays an error and opens the gold store when the
    /// dialog's Init returns false. Rune is tried only for things without a gold cost. Returns true
    /// only when a purchase completed immediately.
    /// </summary>
    private bool TryBuyThingAndPutTo(IThingSlot slot)
    {
        if (price.TryBuy(PriceTypeEnum.Gold))
        {
            // On success, adds the bought count to the slot, plays the type's sound, redraws the
            // slot and refreshes the gold counter.
            slot.TryAdd(price.ThingId,price.Count);
            AudioManager.PlayInventorySound(SingletonMonoBehaviour<ThingsManager>.Instance.GetThingType(price.ThingId));
            slot.UpdateSlot();
            CountersManager.UpdateCounters(CouterValueType.Gold);
            return true;
        }
        
        if (price.HaveBuyGoldCost)
        {
            var cachedSlot = slot;
            // The callback handed to the dialog retries this whole purchase into the same slot,
            // held in cachedSlot.
            if (exchangeDialog.Init((int)price.GoldPriceBuyAmount.Value, PriceTypeEnum.Gold, () => { TryBuyThingAndPutTo(cachedSlot); }))
            {
                exchangeDialog.Show();
                exchangeDialog.ShowInputFilter();
            }
            else
            {
                AudioManager.PlayGUIsound(GuiSounds.MenuError);
                SingletonMonoBehaviour<MenuManager>.Instance.OnShowStore(StoreType.Gold);
            }
            return false;
        }
        
        if (price.TryBuy(PriceTypeEnum.Rune))
        {
            slot.TryAdd(price.ThingId,price.Count);
            AudioManager.PlayInventorySound(SingletonMonoBehaviour<ThingsManager>.Instance.GetThingType(price.ThingId));
            slot.UpdateSlot();
            CountersManager.UpdateCounters(CouterValueType.Rune);
            return true;
        }
        
        if (price.HaveBuyRuneCost)
        {
            var cachedSlot = slot;
            if (exchangeDialog.Init((int)price.RunePriceBuyAmount.Value, PriceTypeEnum.Rune, () => { TryBuyThingAndPutTo(cachedSlot); }))
            {
                exchangeDialog.Show();
                exchangeDialog.ShowInputFilter();
            }
            else
            {
                AudioManager.PlayGUIsound(GuiSounds.MenuError);
                SingletonMonoBehaviour<MenuManager>.Instance.OnShowStore(StoreType.Rune);
            }
            return false;
        }

        return false;
    }
    
    /// <summary>
    /// Alpha, row collider and icon collider change together, so a hidden row can be neither tapped
    /// nor dragged.
    /// </summary>
    public void Show()
    {
        Root.alpha = 1f;
        collider.enabled = true;
        icon.collider.enabled = true;
    }
    
    public void Hide()
    {
        Root.alpha = 0f;
        collider.enabled = false;
        icon.collider.enabled = false;
    }
    
    private UIWidget Root
    {
        get
        {
            return root ?? (root = GetComponent<UIWidget>());
        }
    }
    
    /// <summary>
    /// Formats the level message with minLevel and shows the lock bar.
    /// </summary>
    private void LockByHeroLevel(int minLevel)
    {
        lockInfo.text = string.Format(lockHeroLevelKey.Localized(), minLevel);
        lockBar.alpha = 1f;
    }
    
    private void LockByHeroClass()
    {
        lockInfo.text = lockHeroClassKey.Localized();
        lockBar.alpha = 1f;
    }
    
    private void Unlock()
    {
        lockBar.alpha = 0f;
    }
}
