/*
 * Hero shop screen that shows the selected hero's stats, gold and rune counters, inventory and bag
 * slots, and a row of tab buttons, each tied to a ShopTab. Show(ShopType) refreshes everything
 * from ThingsManager and PlayersManager, subscribes to inventory changes and opens one tab. Hide
 * clears selection and availability and drops that subscription. When a thing is picked,
 * SelectInInventoryAndBag highlights the slots that can take it and raises a shadow filter. Relese
 * removes the subscriptions made in Init, Start and SetAutomaticalUpdateMode.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopPanelControl : PanelControl, ICounterControl, IThingSlotSource {

    [SerializeField]
    private UILabel levelLbl;
    [SerializeField]
    private UILabel heroNameLbl;
    [SerializeField]
    private UILabel heroClassLbl;
    [SerializeField]
    private UILabel expValueLbl;
    [SerializeField]
    private UIProgressBar expPrg;
    [SerializeField]
    private UILabel healthValueLbl;
    [SerializeField]
    private UIProgressBar hpPrg;
    [SerializeField]
    private UILabel manaValueLbl;
    [SerializeField]
    private UIProgressBar manaPrg;

    [SerializeField]
    private UILabel agilityLbl;
    [SerializeField]
    private UILabel strengthLbl;
    [SerializeField]
    private UILabel inteligenceLbl;
    [SerializeField]
    private UILabel damageLbl;
    [SerializeField]
    private UILabel physicResistLbl;
    [SerializeField]
    private UILabel magicResistLbl;

    [SerializeField]
    private UIEventListener backBtn;

    [SerializeField]
    private ThingDescriptionControl thingDescription;
    [SerializeField]
    private FastExchangeControl exchangeDialog;

    [SerializeField]
    private ShopInventorySlot[] inventorySlots;
    [SerializeField]
    private ShopBagSlot[] bagSlots;

    [SerializeField]
    private TweensPlayer shadowFilter;

    [SerializeField]
    private HeroRenderControl renderControl;

    [SerializeField]
    private ShopCounter goldCounter;
    [SerializeField]
    private ShopCounter runeCounter;

    [SerializeField]
    private ShopSellBar sellBar;

    [SerializeField]
    private ShopTabButton[] tabsButtons;

    /// <summary>
    /// Raised by the back button after the backward click sound plays.
    /// </summary>
    public event System.Action OnHidePanel;

    protected override void Init() {
        backBtn.onClick = (go) => {
            AudioManager.PlayGUIsound(GuiSounds.ClickBackward);
            if (OnHidePanel != null) {
                OnHidePanel();
            }
        };

        // OnTabClicked is static, so a click on any ShopTabButton in the scene reaches this panel
        // until Relese removes the handler.
        ShopTabButton.OnTabClicked += ShowTab;

        // Registers this panel with CountersManager as the ICounterControl for both counter types;
        // Relese unregisters the same two.
        CountersManager.RegistrationCounter(CouterValueType.Gold, this);
        CountersManager.RegistrationCounter(CouterValueType.Rune, this);

        // The description control is given this panel as its IThingSlotSource for reading
        // inventory and bag slots.
        thingDescription.InitSlotSource(this);
        UpdateSlots(true);
    }

    protected override void Start() {
        base.Start();
        foreach (var button in tabsButtons) {
            // Each tab gets SelectInInventoryAndBag as its selector, so picking a thing in any tab
            // highlights the matching slots.
            button.Tab.Init(SelectInInventoryAndBag);
        }

        // Both events rebuild the recommend tab, because its list depends on the selected hero's
        // level and on which things that hero may use.
        SelectHeroManager.OnSelectHero += UpdateRecommendTab;
        PlayersManager.OnCurrentPlayerChanged += UpdateRecommendTab;
    }

    private void UpdateRecommendTab() {
        UpdateRecommendTab(SelectHeroManager.SelectedHero);
    }

    /// <summary>
    /// Clears each recommend-type tab and then runs Init on it again; Clear comes first because
    /// Init appends new items to the existing list.
    /// </summary>
    private void UpdateRecommendTab(SelectHeroManager.HeroInfoContainer data) {
        foreach (var button in tabsButtons) {
            if (button.Type == ShopType.Recommend) {
                var recommendTab = ((ShopRecommendTab)button.Tab);
                recommendTab.Clear();
                recommendTab.Init(SelectInInventoryAndBag);
            }
        }
    }

    /// <summary>
    /// In manual mode the PlayersManager subscriptions are dropped, so the gold and rune counters
    /// change only when UpdateManual or Show refreshes them.
    /// </summary>
    public void SetManualUpdateMode() {
        PlayersManager.OnGoldCountChanged -= UpdateGold;
        PlayersManager.OnRuneCountChanged -= UpdateRune;
    }

    /// <summary>
    /// Each handler is removed before it is added, so calling this twice still leaves a single
    /// subscription per event.
    /// </summary>
    public void SetAutomaticalUpdateMode() {
        PlayersManager.OnGoldCountChanged -= UpdateGold;
        PlayersManager.OnGoldCountChanged += UpdateGold;
        PlayersManager.OnRuneCountChanged -= UpdateRune;
        PlayersManager.OnRuneCountChanged += UpdateRune;
    }

    /// <summary>
    /// Refreshes one counter with -1, the same argument Show passes, rather than a value read from
    /// PlayersManager; any other counter type is ignored.
    /// </summary>
    public void UpdateManual(CouterValueType valueType) {
        if (valueType == CouterValueType.Gold) {
            goldCounter.UpdateCounter(-1);
        } else if (valueType == CouterValueType.Rune) {
            runeCounter.UpdateCounter(-1);
        }
    }

    public IThingSlot[] InventorySlots {
        get {
            var slots = new List<IThingSlot>(inventorySlots);
            foreach (var item in inventorySlots) {
                slots.Add(item);
            }
            return new List<IThingSlot>(inventorySlots).ToArray();
        }
    }

    public IThingSlot[] BagSlots {
        get {
            var slots = new List<IThingSlot>();
            foreach (var item in bagSlots) {
                slots.Add(item);
            }
            return slots.ToArray();
        }
    }

    /// <summary>
    /// In automatic mode the counter is set to the new total passed by the event.
    /// </summary>
    private void UpdateGold(int current, int changeAmount) {
        goldCounter.UpdateCounter(current);
    }

    private void UpdateRune(int current, int changeAmount) {
        runeCounter.UpdateCounter(current);
    }

    #region DragAndDrop
    /// <summary>
    /// Inventory slots light up only when the id is non-empty, the selected hero's level reaches
    /// the thing's minimum level and the hero may use the thing, and then only those slots that
    /// support the thing's type. Bag slots light up for any non-empty id. Example: a level 3 hero
    /// picking a thing with minimum level 5 leaves every inventory slot unlit but lights every bag
    /// slot. An empty id clears every highlight.
    /// </summary>
    private void SelectInInventoryAndBag(string thingId) {
        if (thingId.IsNullOrEmpty() || 
            SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType) < SingletonMonoBehaviour<ThingsManager>.Instance.GetMinHeroLeveForThingById(thingId) ||
            !SingletonMonoBehaviour<ThingsManager>.Instance.IsValidHeroesForThing(thingId, SelectHeroManager.SelectedHeroType)) {
            foreach (var item in inventorySlots) {
                item.IsSelected = false;
            }
        } else {
            var type = SingletonMonoBehaviour<ThingsManager>.Instance.GetThingType(thingId);
            foreach (var item in inventorySlots) {
                item.IsSelected = item.SupportType(type);
            }
        }

        if (thingId.IsNullOrEmpty()) {
            foreach (var item in bagSlots) {
                item.IsSelected = false;
            }
        } else {
            foreach (var item in bagSlots) {
                item.IsSelected = true;
            }
        }

        // While a thing is selected the shadow filter plays Forward and its collider is enabled.
        // Clearing the selection plays Reverse and disables the collider.
        shadowFilter.Play(thingId.IsNullOrEmpty() ? TweensPlayer.PlayDirection.Reverse : TweensPlayer.PlayDirection.Forward);
        shadowFilter.collider.enabled = !thingId.IsNullOrEmpty();
    }
    #endregion DragAndDrop

    #region DragAndSell
    /// <summary>
    /// Passed to every inventory and bag slot as the callback that shows or force-hides the sell
    /// bar.
    /// </summary>
    private void ShowSellBar(bool isShow) {
        if (isShow) {
            sellBar.Show();
        } else {
            sellBar.ForceHide();
        }
    }
    #endregion DragAndSell

    #region Inventory
    /// <summary>
    /// Matches each panel slot to the first data slot whose type fits its TypeMask and removes that
    /// match from the list, so two panel slots with the same mask receive different data slots. The
    /// caller passes a copy because matches are removed from it.
    /// </summary>
    private void InitInventorySlots(List<InventorySlot> slots) {
        foreach (var item in inventorySlots) {
            var inventorySlot = item;
            var slot = slots.Find(s => s.SupportType(inventorySlot.TypeMask));
            slots.Remove(slot);
            inventorySlot.Init(slot, ShowSellBar);
        }
    }

    private void InitBagSlots(BagSlot[] slots) {
        // Pairs slots by index up to the shorter array. With 6 data slots and 8 panel slots, panel
        // slots 0 to 5 are initialised and slots 6 and 7 keep their earlier binding.
        for (int i = 0; i < Mathf.Min(slots.Length, bagSlots.Length); ++i) {
            bagSlots[i].Init(slots[i], SelectInInventoryAndBag, ShowSellBar);
        }
    }
    #endregion Inventory

    /// <summary>
    /// Rebinds every slot to the current ThingsManager data, then refreshes the slot visuals.
    /// </summary>
    private void UpdateInventory(bool immediately) {
        InitInventorySlots(new List<InventorySlot>(SingletonMonoBehaviour<ThingsManager>.Instance.Inventory.Slots));
        InitBagSlots(SingletonMonoBehaviour<ThingsManager>.Instance.Bag.Slots);
        UpdateSlots(immediately);
    }

    private void UpdateSlots(bool immediately) {
        foreach (var item in inventorySlots) {
            item.UpdateSlot(immediately);
        }
        foreach (var item in bagSlots) {
            item.UpdateSlot(immediately);
        }
    }

    /// <summary>
    /// Each label is optional and is skipped when not assigned. Damage and additional damage are
    /// added before the single int cast, so fractional values 10.6 and 2.6 show as 13.
    /// </summary>
    private void UpdateCharacteristics() {
        if (agilityLbl != null) {
            agilityLbl.text = ((int)SingletonMonoBehaviour<ThingsManager>.Instance.Inventory.Agility).ToString();
        }
        if (strengthLbl != null) {
            strengthLbl.text = ((int)SingletonMonoBehaviour<ThingsManager>.Instance.Inventory.Strength).ToString();
        }
        if (inteligenceLbl != null) {
            inteligenceLbl.text = ((int)SingletonMonoBehaviour<ThingsManager>.Instance.Inventory.Intelligence).ToString();
        }
        if (damageLbl != null) {
            damageLbl.text = ((int)(SingletonMonoBehaviour<ThingsManager>.Instance.Inventory.Damage + SingletonMonoBehaviour<ThingsManager>.Instance.Inventory.AdditionalDamage)).ToString();
        }
        if (physicResistLbl != null) {
            physicResistLbl.text = SingletonMonoBehaviour<ThingsManager>.Instance.Inventory.PhysicsResist.ToString();
        }
        if (magicResistLbl != null) {
            magicResistLbl.text = SingletonMonoBehaviour<ThingsManager>.Instance.Inventory.MagicResist.ToString();
        }
    }

    /// <summary>
    /// The experience bar fills to current experience divided by the amount needed for the next
    /// level, computed as floats: 150 of 300 gives 0.5. The health and mana bars are set full, and
    /// their labels show the maximums.
    /// </summary>
    private void UpdateHeroInfo() {
        var level = SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType);
        levelLbl.text = level.ToString();
        heroNameLbl.text = SelectHeroManager.SelectedHero.HeroName.Localized();
        heroClassLbl.text = SelectHeroManager.SelectedCharacterClassType.Localized();
        expValueLbl.text = SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroExperience(SelectHeroManager.SelectedHeroType) + "/" + SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroExperienceToNextHeroLevel(SelectHeroManager.SelectedHeroType, level);
        expPrg.value = (float)SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroExperience(SelectHeroManager.SelectedHeroType) / (float)SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroExperienceToNextHeroLevel(SelectHeroManager.SelectedHeroType, level);
        healthValueLbl.text = SingletonMonoBehaviour<ThingsManager>.Instance.Inventory.MaxHealth.ToString();
        hpPrg.value = 1f;
        manaValueLbl.text = SingletonMonoBehaviour<ThingsManager>.Instance.Inventory.MaxMana.ToString();
        manaPrg.value = 1f;
    }

    protected override void Relese() {
        ShopTabButton.OnTabClicked -= ShowTab;
        CountersManager.UnregistrationCounter(CouterValueType.Gold, this);
        CountersManager.UnregistrationCounter(CouterValueType.Rune, this);
        PlayersManager.OnGoldCountChanged -= UpdateGold;
        PlayersManager.OnRuneCountChanged -= UpdateRune;
        SelectHeroManager.OnSelectHero -= UpdateRecommendTab;
        PlayersManager.OnCurrentPlayerChanged -= UpdateRecommendTab;
    }

    /// <summary>
    /// Hides the thing description and cancels an open exchange dialog before switching. It then
    /// shows the button of the given type and hides all others, which also shows or hides their
    /// tabs.
    /// </summary>
    private void ShowTab(ShopType shopType) {
        thingDescription.Hide();
        if (exchangeDialog.IsShow) {
            exchangeDialog.ManualCancel();
        }
        foreach (var item in tabsButtons) {
            if (item.Type.Equals(shopType)) {
                item.Show();
            } else {
                item.Hide();
            }
        }
    }

    /// <summary>
    /// Subscribed only while the panel is shown; recomputes stats and hero info from the current
    /// inventory.
    /// </summary>
    private void InventoryChanged(Inventory inventory) {
        UpdateCharacteristics();
        UpdateHeroInfo();
    }
        
    /// <summary>
    /// Does nothing; the panel is shown through Show(ShopType).
    /// </summary>
    public override void Show() {
    }

    /// <summary>
    /// Removing the handler before adding it keeps a single InventoryChanged subscription when Show
    /// is called repeatedly without Hide.
    /// </summary>
    public void Show(ShopType shopType) {
        SingletonMonoBehaviour<ThingsManager>.Instance.Inventory.OnInventoryChanged -= InventoryChanged;
        SingletonMonoBehaviour<ThingsManager>.Instance.Inventory.OnInventoryChanged += InventoryChanged;
        ShowTab(shopType);
        goldCounter.UpdateCounter(-1);
        runeCounter.UpdateCounter(-1);
        if (renderControl != null) {
            renderControl.On();
        }
        UpdateCharacteristics();
        UpdateHeroInfo();
        UpdateInventory(true);
        thingDescription.Hide();
        if (exchangeDialog.IsShow) {
            exchangeDialog.ManualCancel();
        }
        // Slots become available when the panel is shown and unavailable again in Hide.
        foreach (var item in inventorySlots) {
            item.IsAvailable = true;
        }
        foreach (var item in bagSlots) {
            item.IsAvailable = true;
        }
        base.Show();
    }

    /// <summary>
    /// Unsubscribes from inventory changes first. It then calls DragAndDropControl.Relese, clears
    /// the shadow filter and every slot highlight, and force-hides the sell bar, which also
    /// discards its queued sale amounts.
    /// </summary>
    public override void Hide() {
        SingletonMonoBehaviour<ThingsManager>.Instance.Inventory.OnInventoryChanged -= InventoryChanged;
        thingDescription.Hide();
        if (exchangeDialog.IsShow) {
            exchangeDialog.ManualCancel();
        }
        DragAndDropControl.Relese();

        shadowFilter.PlayReverse();
        shadowFilter.collider.enabled = false;
        foreach (var item in inventorySlots) {
            item.IsSelected = false;
            item.IsAvailable = false;
        }
        foreach (var item in bagSlots) {
            item.IsSelected = false;
            item.IsAvailable = false;
        }
        ShowSellBar(false);
        base.Hide();
    }
}
