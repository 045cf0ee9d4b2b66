/*
 * Drives a panel that describes one thing and lets the player buy, sell, move it between slots or
 * only view it. One of UpdateForBuy, UpdateForSell, UpdateForInfo or UpdateForDrag first sets the
 * shared state (currentFrom, currentTo, currentThingId, currentCount, updateCostDelegate), fills
 * the labels through UpdateInfo and chooses which action button is visible. Increment and
 * Decrement then adjust currentCount within the limits of those slots and refresh the cost through
 * the delegate. Buy, Sell and Put use that state, raise OnClose and hide the panel. Buy reads bag
 * and inventory slots from the source given to InitSlotSource, so that call must come first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Элемент окна, описывающего предметы
/// </summary>
public class ThingDescriptionControl : PanelControl
{
    /// <summary>
    /// Names which point of the border should land on the position given to MoveTo; RunMoveTo
    /// shifts the position by half or all of the border's scaled size to match.
    /// </summary>
    public enum PivotType
    {
        Top
        ,Bottom
        ,Left
        ,Right
        ,TopLeft
        ,TopRight
        ,BottomLeft
        ,BottomRight        
        ,Center
    }

    [SerializeField]
    private FastExchangeControl exchangeDialog;
    [SerializeField]
    private TweensPlayer rootMoveTween;
    [SerializeField]
    private TweensPlayer glow;

    [SerializeField]
    private UILabel nameTitle;
    [SerializeField]
    private UILabel thingInfo;
    [SerializeField]
    private UILabelLocalization thingRank;
    [SerializeField]
    private UILabelLocalization requiredClassTitle;
    [SerializeField]
    private UILabel parametersInfo;
    [SerializeField]
    private UILabel descriptionTitle;
    [SerializeField]
    private string lockKey;

    [SerializeField]
    private UIRect counterBar;
    [SerializeField]
    private UILabel count;
    [SerializeField]
    private TweensPlayer counterOutOfRangeEffect;
    [SerializeField]
    private UIEventListener incrementListener;
    [SerializeField]
    private UIEventListener decrementListener;
     
    [SerializeField]
    private UIButton buyBtn;
    [SerializeField]
    private UIButton sellBtn;
    [SerializeField]
    private UIButton putBtn;

    [SerializeField]
    private UILabel cost;

    [SerializeField]
    private UIEventListener closeListener;

    [SerializeField]
    private UIWidget[] anchoredContent;

    [SerializeField]
    private UIWidget border;

    [SerializeField]
    private UISprite iconSprt;

    private Transform currentTarget;

    /// <summary>
    /// Number of items the pending action covers; the counter label mirrors it, and Buy, Sell and
    /// Put clamp it and count it down as they work.
    /// </summary>
    private int currentCount;
    /// <summary>
    /// Source slot in sell, info and drag modes; buy mode leaves it null, which is how Increment
    /// and Decrement tell buy mode apart.
    /// </summary>
    private IThingSlot currentFrom;
    /// <summary>
    /// Destination slot, set only by UpdateForDrag; Put returns early unless both slots are set.
    /// </summary>
    private IThingSlot currentTo;
    private string currentThingId;
    /// <summary>
    /// Set to UpdateBuyCost or UpdateSellCost by the matching mode, or null where no price is
    /// shown, so the counter handlers can refresh the cost without knowing the mode.
    /// </summary>
    private Action<StorePrice, int> updateCostDelegate;
    private IThingSlotSource source;
    /// <summary>
    /// Stopped by MoveTo before a new move and stopped and cleared by Hide.
    /// </summary>
    private Coroutine startedMoveToCoroutine;

    public event Action OnClose;

    /// <summary>
    /// Wires the close, action and counter handlers, and puts both localized labels in manual mode
    /// so UpdateInfo decides when their text is rebuilt.
    /// </summary>
    protected override void Init()
    {
        this.closeListener.onClick = Close;

        this.buyBtn.onClick.Add(new EventDelegate(Buy));
        this.sellBtn.onClick.Add(new EventDelegate(Sell));
        this.putBtn.onClick.Add(new EventDelegate(Put));

        this.incrementListener.onClick = Increment;
        this.decrementListener.onClick = Decrement;

        this.thingRank.Mode = UILabelLocalization.UpdateMode.Manual;
        this.requiredClassTitle.Mode = UILabelLocalization.UpdateMode.Manual;
    }

    public void InitSlotSource(IThingSlotSource source)
    {
        this.source = source;
    }

    private void Close(GameObject target)
    {
        AudioManager.PlayGUIsound(GuiSounds.ClickBackward);
        if (OnClose != null)
            OnClose();

        this.Hide();
    }

    /// <summary>
    /// Exchange-dialog callback. Buy sets currentCount to 0 right after opening the dialog, so the
    /// id and count captured at that moment are restored here before buying again.
    /// </summary>
    private void BuyAgain(string cachedThingId, int cachedCount)
    {
        this.currentThingId = cachedThingId;
        this.currentCount = cachedCount;
        this.Buy();
    }

    /// <summary>
    /// Collects target slots and then buys one unit per loop step until the count is used up, slots
    /// stop reporting free space, or money runs out. Slots already holding the thing with free
    /// space come before empty slots of a fitting type, and bag slots come before inventory slots.
    /// </summary>
    private void Buy()
    {
        // No thing chosen: play the error sound and keep the panel open.
        if (string.IsNullOrEmpty(this.currentThingId))
        {
            AudioManager.PlayGUIsound(GuiSounds.MenuError);
            return;
        }

        var suitableSlots = new List<IThingSlot>();
        var thingType = ThingsManager.Instance.GetThingType(this.currentThingId);

        var slots = source.BagSlots;

        foreach (var slot in slots)
            if (slot.Contains(this.currentThingId) && slot.HaveFreeSpace)
                suitableSlots.Add(slot);

        foreach (var slot in slots)
            if (slot.IsEmpty && slot.SupportType(thingType))
                suitableSlots.Add(slot);

        // Inventory slots are candidates only when the selected hero meets the thing's minimum
        // level, or when the thing is not valid for that hero at all; otherwise only bag slots are
        // used.
        if (PlayersManager.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType) >= ThingsManager.Instance.GetMinHeroLeveForThingById(currentThingId) || !ThingsManager.Instance.IsValidHeroesForThing(currentThingId, SelectHeroManager.SelectedHeroType))
        {
            slots = source.InventorySlots;

            foreach (var slot in slots)
                if (slot.Contains(this.currentThingId) && slot.HaveFreeSpace)
                    suitableSlots.Add(slot);

            foreach (var slot in slots)
                if (slot.IsEmpty && slot.SupportType(thingType))
                    suitableSlots.Add(slot);
        }

        // No room in any slot: error sound, and the panel stays open.
        if (suitableSlots.Count == 0)
        {
            AudioManager.PlayGUIsound(GuiSounds.MenuError);
            return;
        }

        StoreThingPrice thingPrice = StorePricesManager.Instance.GetThingPriceByThingId(currentThingId);

        // The currency sound plays once, before any purchase is tried, with gold taking precedence
        // over rune.
        if (thingPrice.HaveBuyGoldCost)
            AudioManager.PlayGUIsound(GuiSounds.Gold);
        else if (thingPrice.HaveBuyRuneCost)
            AudioManager.PlayGUIsound(GuiSounds.Rune);

        var atLeastOneAdded = false;

        // Each successful TryBuy adds thingPrice.Count items to the slot and uses one unit of
        // currentCount. For example, with currentCount 3, if the first slot stops reporting free
        // space after two purchases, the third purchase goes to the next slot.
        foreach (var slot in suitableSlots)
        {
            while (slot.HaveFreeSpace && currentCount > 0)
            {
                // Gold is tried first. If it fails while a gold price exists, the player lacks
                // gold, so the exchange dialog or the gold store is offered and buying stops.
                if (thingPrice.TryBuy(PriceTypeEnum.Gold))
                {
                    CountersManager.UpdateCounters(CouterValueType.Gold);
                    slot.TryAdd(thingPrice.ThingId, thingPrice.Count);
                    this.currentCount--;
                    atLeastOneAdded = true;
                }
                else if (thingPrice.HaveBuyGoldCost)
                {
                    bool isHaveResources = true;

                    if (exchangeDialog != null)
                    {
                        var cachedThingId = this.currentThingId;
                        var cachedCount = this.currentCount;
                        // The dialog gets the gold cost of all remaining units, cast to int. A
                        // true return means it takes over the shortfall and will call BuyAgain
                        // with the captured id and count.
                        if (exchangeDialog.Init((int)(thingPrice.GoldPriceBuyAmount.Value * this.currentCount), PriceTypeEnum.Gold, () => this.BuyAgain(cachedThingId, cachedCount), null))
                        {
                            exchangeDialog.Show();
                            exchangeDialog.ShowInputFilter();
                            isHaveResources = false;
                        }
                    }

                    // Without a dialog that accepted the request, the gold store is opened
                    // instead, but only when a MenuManager instance exists.
                    if (isHaveResources)
                    {
                        if (MenuManager.DoesInstanceExist())
                        {
                            AudioManager.PlayGUIsound(GuiSounds.MenuError);
                            MenuManager.Instance.OnShowStore(StoreType.Gold);
                        }
                    }
                    // Zeroing the count ends both loops, so no later slot is tried after a
                    // shortfall.
                    currentCount = 0;
                    break;
                }
                else if (thingPrice.TryBuy(PriceTypeEnum.Rune))
                {
                    CountersManager.UpdateCounters(CouterValueType.Rune);
                    slot.TryAdd(thingPrice.ThingId, thingPrice.Count);
                    this.currentCount--;
                    atLeastOneAdded = true;
                }
                else if (thingPrice.HaveBuyRuneCost)
                {
                    bool isHaveResources = true;

                    if (exchangeDialog != null)
                    {
                        var cachedThingId = this.currentThingId;
                        var cachedCount = this.currentCount;
                        if (exchangeDialog.Init((int)(thingPrice.RunePriceBuyAmount.Value * this.currentCount), PriceTypeEnum.Rune, () => this.BuyAgain(cachedThingId, cachedCount), null))
                        {
                            exchangeDialog.Show();
                            exchangeDialog.ShowInputFilter();
                            isHaveResources = false;
                        }
                    }

                    if (isHaveResources)
                    {
                        if (MenuManager.DoesInstanceExist())
                        {
                            AudioManager.PlayGUIsound(GuiSounds.MenuError);
                            MenuManager.Instance.OnShowStore(StoreType.Rune);
                        }
                    }
                    currentCount = 0;
                    break;
                }
                else
                {
                    currentCount = 0;
                    break;
                }
            }

            // Every slot visited is refreshed, even one that got nothing.
            slot.UpdateSlot(false);
            if (currentCount == 0)
                break;
        }

        // The inventory sound plays only if something was bought; once slots were found, the panel
        // closes either way.
        if (atLeastOneAdded)
            AudioManager.PlayInventorySound(ThingsManager.Instance.GetThingType(currentThingId));

        if (OnClose != null)
            OnClose();

        this.Hide();
    }

    /// <summary>
    /// Sells one unit per step from currentFrom, trying gold and then rune for each unit, and stops
    /// at the first unit that sells in neither currency. The GoldSell sound plays even when there
    /// is no source slot.
    /// </summary>
    private void Sell()
    {
        AudioManager.PlayGUIsound(GuiSounds.GoldSell);
        if (currentFrom == null)
            return;

        var currentThingType = currentFrom.ThingType;
        // The count is clamped to what the slot holds: a slot with 2 and a counter showing 5 sells
        // only 2.
        this.currentCount = Mathf.Min(currentFrom.Count, this.currentCount);
        var finalCount = this.currentCount;
        StoreThingPrice thingPrice = StorePricesManager.Instance.GetThingPriceByThingId(currentFrom.ThingId);

        while (this.currentCount > 0)
        {
            if (thingPrice.TrySell(PriceTypeEnum.Gold))
            {
                CountersManager.UpdateCounters(CouterValueType.Gold);
                currentFrom.TryRemove(currentFrom.ThingId, 1);
                this.currentCount--;
            }
            else if (thingPrice.TrySell(PriceTypeEnum.Rune))
            {
                CountersManager.UpdateCounters(CouterValueType.Rune);
                currentFrom.TryRemove(currentFrom.ThingId, 1);
                this.currentCount--;
            }
            else
                break;
        }

        // finalCount keeps the starting count, so a difference means at least one unit was sold.
        if (finalCount != this.currentCount)
            AudioManager.PlayInventorySound(currentThingType);

        currentFrom.UpdateSlot(false);

        if (OnClose != null)
            OnClose();

        this.Hide();
    }

    /// <summary>
    /// Moves items from currentFrom to currentTo. The count is clamped to the source count and the
    /// target's free space, whatever TryAdd returns is subtracted, and the rest is removed from the
    /// source. For example, source 5, free space 3 and counter 4 give 3; if TryAdd returns 1, then
    /// 2 are removed.
    /// </summary>
    private void Put()
    {
        AudioManager.PlayGUIsound(GuiSounds.ClickBackward);
        if (currentFrom == null || currentTo == null)
            return;

        var currentThingType = currentFrom.ThingType;
        this.currentCount = Mathf.Min(Mathf.Min(currentFrom.Count, this.currentCount), currentTo.FreeSpaceCount);
        this.currentCount -= currentTo.TryAdd(currentFrom.ThingId, this.currentCount);
        currentFrom.TryRemove(currentFrom.ThingId, this.currentCount);

        currentFrom.UpdateSlot(false);

        // Sound only when a positive count was moved.
        if (this.currentCount > 0)
            AudioManager.PlayInventorySound(currentThingType);

        currentTo.UpdateSlot(false);

        if (OnClose != null)
            OnClose();

        this.Hide();
    }

    /// <summary>
    /// With a source slot, the count is capped by the source's count and, in drag mode, by the
    /// target's free space. The out-of-range effect plays when a cap is hit and it is not already
    /// running. For example, if the source holds 3 and the count is 3, a click asks for 4, plays
    /// the effect and stays at 3. In buy mode the count grows with no upper bound.
    /// </summary>
    private void Increment(GameObject target)
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);
        if (currentFrom != null)
        {
            if (!this.counterOutOfRangeEffect.enabled && (this.currentCount + 1) > currentFrom.Count)
                this.counterOutOfRangeEffect.PlayForward();

            this.currentCount = Mathf.Min(currentFrom.Count, this.currentCount + 1);

            if (currentTo != null)
            {
                // The check runs on the already-clamped count, so the effect also fires on the
                // step that reaches the free space, e.g. free space 4 with the count going from 3
                // to 4.
                if (!this.counterOutOfRangeEffect.enabled && (this.currentCount + 1) > currentTo.FreeSpaceCount)
                    this.counterOutOfRangeEffect.PlayForward();

                this.currentCount = Mathf.Min(currentTo.FreeSpaceCount, this.currentCount);
            }

            this.count.text = this.currentCount.ToString();

            if (updateCostDelegate != null)
                updateCostDelegate(StorePricesManager.Instance.GetThingPriceByThingId(currentFrom.ThingId), this.currentCount);
        }
        else if (!string.IsNullOrEmpty(currentThingId))
        {
            this.currentCount++;
            this.count.text = this.currentCount.ToString();

            if (updateCostDelegate != null)
                updateCostDelegate(StorePricesManager.Instance.GetThingPriceByThingId(currentThingId), this.currentCount);
        }
    }

    /// <summary>
    /// Both modes keep the count at 1 or more. At 1, a click leaves it at 1 and plays the
    /// out-of-range effect if it is not already running.
    /// </summary>
    private void Decrement(GameObject target)
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);
        if (currentFrom != null)
        {
            if (!this.counterOutOfRangeEffect.enabled && (this.currentCount - 1) <= 0)
                this.counterOutOfRangeEffect.PlayForward();

            this.currentCount = Mathf.Max(1, this.currentCount - 1);
            this.count.text = this.currentCount.ToString();

            if (updateCostDelegate != null)
                updateCostDelegate(StorePricesManager.Instance.GetThingPriceByThingId(currentFrom.ThingId), this.currentCount);
        }
        else if (!string.IsNullOrEmpty(currentThingId))
        {
            if (!this.counterOutOfRangeEffect.enabled && (this.currentCount - 1) <= 0)
                this.counterOutOfRangeEffect.PlayForward();

            this.currentCount = Mathf.Max(1, this.currentCount - 1);
            this.count.text = this.currentCount.ToString();

            if (updateCostDelegate != null)
                updateCostDelegate(StorePricesManager.Instance.GetThingPriceByThingId(currentThingId), this.currentCount);
        }
    }

    /// <summary>
    /// Shows the unit buy price times the count, preferring gold over rune. The "### ### ###"
    /// format groups digits in threes with spaces, and Trim strips the spaces left before short
    /// numbers, e.g. 1500 becomes "1 500". A null price leaves the label as it was.
    /// </summary>
    private void UpdateBuyCost(StorePrice price, int countForBuy)
    {
        if (price != null)
        {
            if (price.HaveBuyGoldCost)
                this.cost.text = "(gold) " + (price.GoldPriceBuyAmount.Value * countForBuy).ToString("### ### ###").Trim();
            else if (price.HaveBuyRuneCost)
                this.cost.text = "(rune) " + (price.RunePriceBuyAmount.Value * countForBuy).ToString("### ### ###").Trim();
            else
                this.cost.text = string.Empty;
        }
    }

    /// <summary>
    /// Same as UpdateBuyCost, but it reads the sell prices.
    /// </summary>
    private void UpdateSellCost(StorePrice price, int countForSell)
    {
        if (price != null)
        {
            if (price.HaveSellGoldCost)
                this.cost.text = "(gold) " + (price.GoldPriceSellAmount.Value * countForSell).ToString("### ### ###").Trim();
            else if (price.HaveSellRuneCost)
                this.cost.text = "(rune) " + (price.RunePriceSellAmount.Value * countForSell).ToString("### ### ###").Trim();
            else
                this.cost.text = string.Empty;
        }
    }

    /// <summary>
    /// Fills icon, name, class, rank, required classes, stats and description for the thing. A lock
    /// note with the needed level is added when the selected hero's level is below the thing's
    /// minimum. Base-class things keep white text; other classes use the thing's color with alpha
    /// forced to 1.
    /// </summary>
    private void UpdateInfo(string thingId)
    {
        if (iconSprt != null)
            this.iconSprt.spriteName = ThingsManager.Instance.GetThingIconName(thingId);

        this.nameTitle.text = ThingsManager.Instance.GetThingName(thingId); 
        int needLevel = ThingsManager.Instance.GetMinHeroLeveForThingById(thingId);
        int currentLevel = PlayersManager.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType);
        string lockTitle = (currentLevel < needLevel) ? " (" + string.Format(lockKey.Localized(), needLevel) + ")" : string.Empty;
        ThingClassType thingClass = ThingsManager.Instance.GetThingClassByThingId(thingId);
        Color thingColor = thingClass.Equals(ThingClassType.Base) ? Color.white : ThingsManager.Instance.GetColorByThingId(thingId);
        thingColor.a = 1f;
        this.thingInfo.color = thingColor;
        this.thingInfo.text = ThingsManager.Instance.GetLocalizeKeyByThingClass(thingClass).Localized() + lockTitle;
        // The rank and required-class labels format their localized key with values looked up for
        // this thingId; because Init set them to manual mode, UpdateLocalization is called here to
        // apply the text.
        this.thingRank.OnNeedUpdateLocalization += (localizeKey) => string.Format(localizeKey.Localized(), ThingsManager.Instance.GetThingRankByThingId(thingId));
        this.thingRank.UpdateLocalization();
        this.thingRank.ResetRemoteLocalization();
        this.requiredClassTitle.OnNeedUpdateLocalization += (localizeKey) => string.Format(localizeKey.Localized(), ThingsManager.Instance.GetThingRequiredClasses(thingId));
        this.requiredClassTitle.UpdateLocalization();
        this.requiredClassTitle.ResetRemoteLocalization();
        this.parametersInfo.text = ThingsManager.Instance.GetThingShortInfo(thingId);
        this.descriptionTitle.text = ThingsManager.Instance.GetThingDescription(thingId);

        // Points the first color/alpha track of the glow player from its current color to the
        // thing's color, then resets the player.
        var color = (ColorTweening)glow[TweeningParameter.Type.Color | TweeningParameter.Type.Alpha][0];
        color.From = color.Target.color;
        color.To = ThingsManager.Instance.GetColorByThingId(thingId);
        glow.ResetForReversePlaying();

        // Re-anchors the content widgets after their texts have changed.
        foreach (var control in this.anchoredContent)
            control.ResetAndUpdateAnchors();
    }

    /// <summary>
    /// Buy mode uses no slots and starts the count at 1. The counter bar shows only for stackable
    /// consumable or quest things, and the buy button only when there is a buy price. Always
    /// returns true.
    /// </summary>
    public bool UpdateForBuy(string thingId)
    {
        var thingPrice = StorePricesManager.Instance.GetThingPriceByThingId(thingId);

        currentFrom = null;
        currentTo = null;
        currentThingId = thingId;
        this.count.text = (currentCount = 1).ToString(); 
        var hasCountBar = (ThingsManager.Instance.GetThingType(thingId) & (InventoryType.StackableConsumable | InventoryType.Quest)) != 0;
        counterBar.alpha = hasCountBar ? 1f : 0f;

        this.UpdateInfo(thingId);
        this.UpdateBuyCost(thingPrice, 1);

        updateCostDelegate = this.UpdateBuyCost;

        this.buyBtn.gameObject.SetActive(thingPrice.HaveBuyGoldCost || thingPrice.HaveBuyRuneCost);
        this.sellBtn.gameObject.SetActive(false);
        this.putBtn.gameObject.SetActive(false);

        return true;
    }

    /// <summary>
    /// For an empty slot, returns false with all state cleared. Otherwise it preselects the slot's
    /// full count, shows the counter only when the slot holds more than one, and shows the sell
    /// button only when a sell price exists.
    /// </summary>
    public bool UpdateForSell(IThingSlot from)
    {
        currentFrom = null;
        currentTo = null;
        currentThingId = null;
        if (from.IsEmpty)
            return false;

        var thingPrice = StorePricesManager.Instance.GetThingPriceByThingId(from.ThingId);

        currentFrom = from;
        currentTo = null;
        currentThingId = from.ThingId;
        this.count.text = (currentCount = from.Count).ToString();
        counterBar.alpha = from.Count > 1 ? 1f : 0f;
        this.UpdateInfo(from.ThingId);
        this.UpdateSellCost(thingPrice, currentCount);
        updateCostDelegate = this.UpdateSellCost;

        this.buyBtn.gameObject.SetActive(false);
        this.sellBtn.gameObject.SetActive(thingPrice.HaveSellGoldCost || thingPrice.HaveSellRuneCost);
        this.putBtn.gameObject.SetActive(false);

        return true;
    }

    /// <summary>
    /// Details only: counter hidden, cost blank, no buttons. currentFrom is still set, and it is
    /// the slot Increment and Decrement clamp against.
    /// </summary>
    public bool UpdateForInfo(IThingSlot from)
    {
        currentFrom = null;
        currentTo = null;
        currentThingId = null;

        if (from.IsEmpty)
            return false;

        currentFrom = from;
        currentTo = null;
        currentThingId = from.ThingId;
        this.count.text = (currentCount = from.Count).ToString();
        counterBar.alpha = 0f;

        this.UpdateInfo(from.ThingId);

        updateCostDelegate = null;
        this.cost.text = string.Empty;

        this.buyBtn.gameObject.SetActive(false);
        this.sellBtn.gameObject.SetActive(false);
        this.putBtn.gameObject.SetActive(false);

        return true;
    }

    /// <summary>
    /// Accepts the drag only when the source holds something and the target takes its type, has
    /// free space, and is either empty or already holds the same thing. The count starts at the
    /// smaller of source count and free space, e.g. 7 and 4 give 4.
    /// </summary>
    public bool UpdateForDrag(IThingSlot from, IThingSlot to)
    {
        currentFrom = null;
        currentTo = null;
        currentThingId = null;

        if (from.IsEmpty || !to.SupportType(from.ThingType) || !to.HaveFreeSpace || (!to.IsEmpty && !to.Contains(from.ThingId)))
            return false;

        currentFrom = from;
        currentTo = to;
        currentThingId = from.ThingId;
        this.count.text = (currentCount = Mathf.Min(from.Count, to.FreeSpaceCount)).ToString();
        counterBar.alpha = 1f;

        this.UpdateInfo(from.ThingId);

        updateCostDelegate = null;
        this.cost.text = string.Empty;

        this.buyBtn.gameObject.SetActive(false);
        this.sellBtn.gameObject.SetActive(false);
        this.putBtn.gameObject.SetActive(true);

        return true;
    }

    /// <summary>
    /// Does nothing on mobile screens; otherwise stops any running move coroutine and moves at once
    /// through RunMoveTo.
    /// </summary>
    public void MoveTo(Vector3 toPosition, PivotType pivot, bool immediately = true)
    {
        if (UIManager.ScreenOfMobile)
            return;

        if (this.startedMoveToCoroutine != null)
            this.StopCoroutine(this.startedMoveToCoroutine);

        this.RunMoveTo(toPosition, pivot, immediately);
    }

    /// <summary>
    /// Waits until the border widget is visible and then one more frame before moving, so RunMoveTo
    /// reads the border's size only after that point.
    /// </summary>
    private IEnumerator WaitApplyChangesAndMoveTo(Vector3 toPosition, PivotType pivot, bool immediately)
    {
        while (!border.isVisible)
            yield return null;
        yield return null;
        this.RunMoveTo(toPosition, pivot, immediately);
    }

    /// <summary>
    /// The panel root sits at the border's top centre, so each pivot shifts the target by the
    /// border size scaled by lossyScale. For example, Bottom with height 200 and scale 0.5 raises y
    /// by 100, and Left also adds half the width to x. The tween then runs from the current
    /// position.
    /// </summary>
    private void RunMoveTo(Vector3 toPosition, PivotType pivot, bool immediately)
    {
        var tween = (PositionTweening)rootMoveTween[TweeningParameter.Type.Position | TweeningParameter.Type.X | TweeningParameter.Type.Y][0];

        var scale = border.cachedTransform.lossyScale;

        switch (pivot)
        {
            case PivotType.Top:
                //Не меняем, выставлен по дефолту верх
                break;
            case PivotType.Bottom:
                toPosition.y += border.height * scale.y;
                break;
            case PivotType.Left:
                toPosition.y += border.height / 2f * scale.y;//смещаем чтобы было опираение но левую границу
                toPosition.x += border.width / 2f * scale.x;
                break;
            case PivotType.Right:
                toPosition.y += border.height / 2f * scale.y;//смещаем чтобы было опираение но правую границу
                toPosition.x -= border.width / 2f * scale.x;
                break;
            case PivotType.TopLeft:
                toPosition.x += border.width / 2f * scale.x;
                break;
            case PivotType.TopRight:
                toPosition.x -= border.width / 2f * scale.x;
                break;
            case PivotType.BottomLeft:
                toPosition.y += border.height * scale.y;
                toPosition.x += border.width / 2f * scale.x;
                break;
            case PivotType.BottomRight:
                toPosition.y += border.height * scale.y;
                toPosition.x -= border.width / 2f * scale.x;
                break;
            case PivotType.Center:
                toPosition.y += border.height / 2f * scale.y;
                break;
        }

        tween.From = tween.Target.position;
        tween.To = toPosition;
        rootMoveTween.ResetForForwardPlaying();
        // Immediate moves get zero duration and a reverse-playing reset instead of play; other
        // moves play forward over 0.25 s.
        rootMoveTween.Duration = immediately ? 0f : 0.25f;

        if (immediately)
            rootMoveTween.ResetForReversePlaying();
        else
            rootMoveTween.PlayForward();
    }

    /// <summary>
    /// The close listener takes clicks only while its collider is enabled; Show turns it on and
    /// Hide turns it off.
    /// </summary>
    public void ShowCloseBar()
    {
        this.closeListener.collider.enabled = true;
    }

    public void HideCloseBar()
    {
        this.closeListener.collider.enabled = false;
    }

    /// <summary>
    /// Like Show, but without the click sound, and the fade-in delay is 0.1 s plus the given delay.
    /// </summary>
    public void Show(float delay)
    {
        base.Show();
        this.ShowCloseBar();
        this.GetComponent<TweenAlpha>().delay = 0.1f + delay;
    }

    public override void Show()
    {
        AudioManager.PlayGUIsound(GuiSounds.ClickBackward);
        base.Show();
        this.ShowCloseBar();
        this.GetComponent<TweenAlpha>().delay = 0.1f;
    }

    /// <summary>
    /// Besides hiding, stops any pending move coroutine and resets the fade delay to zero.
    /// </summary>
    public override void Hide()
    {      
        base.Hide();
        this.HideCloseBar();

        if (this.startedMoveToCoroutine != null)
        {
            this.StopCoroutine(this.startedMoveToCoroutine);
            this.startedMoveToCoroutine = null;
        }

        this.GetComponent<TweenAlpha>().delay = 0f;
    }

}
