/*
 * Shows a talent tree panel for the current hero: level, experience, health, mana,
 * characteristics, free upgrade points, ability parameter buttons, and the inventory and bag
 * slots. Init runs once and wires the parameter buttons, the back button, the description
 * callbacks and hero-spawn notifications. Show subscribes to the current hero's thing changes and
 * refreshes every display before calling the base Show. Hide closes both descriptions, releases
 * any drag, and clears slot selection and availability. Clicking a parameter button stores it in
 * currentButton, which UpgradeParameter later levels up. CursorData is a serializable helper that
 * tweens a cursor object between three limit transforms.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class TalentTreePanelControl : PanelControl, IThingSlotSource
{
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
    private UILabel pointsLbl;

    [SerializeField]
    private TalentTreeAbilityParameterDescriptionControl parameterDescription;

    [SerializeField]
    private ThingDescriptionControl thingDescription;

    [SerializeField]
    private List<TalentTreeAbilityParameterButton> parameterButtons;

    [SerializeField]
    private DisplayedEffectsPanelControl effectsPanel;

    [SerializeField]
    private TalentTreeInventorySlot[] inventorySlots;
    
    [SerializeField]
    private TalentTreeBagSlot[] bagSlots;

    [SerializeField]
    private TweensPlayer shadowFilter;

    public event Action OnHidePanel;

    /// <summary>
    /// Reads HeroManager on every access, so every Update method below works on whichever hero is
    /// current at call time.
    /// </summary>
    private Hero CurrentHero
    {
        get
        {
            return HeroManager.CurrentHero;
        }
    }

    protected override void Init()
    {
        foreach (var parameterButton in parameterButtons)
        {
            parameterButton.OnClick += ClickParameter;
        }

        // The back button does not call Hide itself. It plays the sound and raises OnHidePanel
        // only if something has subscribed.
        backBtn.onClick = delegate(GameObject target)
        {
            AudioManager.PlayGUIsound(GuiSounds.ClickBackward);

            if (OnHidePanel != null)
            {
                OnHidePanel();
            }
        };

        parameterDescription.OnClickUpgrade += UpgradeParameter;
        parameterDescription.OnClickBack += CloseDescription;

        // Removed again in OnDestroy.
        HeroManager.OnHeroSpawned += HeroSpawned;

        thingDescription.InitSlotSource(this);
        // Slot data is assigned later by UpdateInventory, which Show calls. This call only
        // refreshes the slots' current state.
        UpdateSlots(true);
    }

    /// <summary>
    /// Shows the spawned hero's effects at once, then follows that hero's later effect updates.
    /// </summary>
    private void HeroSpawned(Hero hero)
    {
        UpdateEffects(hero);
        hero.OnUpdateDisplayedEffects += UpdateEffects;
    }

    /// <summary>
    /// Builds a new array on each call, so callers get a copy of the slot references rather than
    /// the serialized array.
    /// </summary>
    public IThingSlot[] InventorySlots
    {
        get
        {
            return new List<IThingSlot>(inventorySlots).ToArray();
        }
    }

    public IThingSlot[] BagSlots
    {
        get
        {
            var slots = new List<IThingSlot>();

            foreach (var bagSlot in bagSlots)
            {
                slots.Add(bagSlot);
            }

            return slots.ToArray();
        }
    }


    /// <summary>
    /// Highlights valid targets for a thing id. Inventory slots light up only when the id is
    /// non-empty, the selected hero type's level meets the thing's minimum level, and the thing is
    /// valid for the current hero's type. In that case, each slot is selected if it supports the
    /// thing's type. Bag slots do not check level: they are all selected whenever the id is
    /// non-empty. For example, at level 3 with a level-5 thing, every inventory slot is cleared
    /// while every bag slot is still selected.
    /// </summary>
    private void SelectInInventoryAndBag(string thingId)
    {
        if (string.IsNullOrEmpty(thingId) || SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType) < SingletonMonoBehaviour<ThingsManager>.Instance.GetMinHeroLeveForThingById(thingId) || 
            !SingletonMonoBehaviour<ThingsManager>.Instance.IsValidHeroesForThing(thingId, HeroManager.CurrentHero.Type))
        {
            foreach (var inventorySlot in inventorySlots)
            {
                inventorySlot.IsSelected = false;
            }
        }
        else
        {
            var type = SingletonMonoBehaviour<ThingsManager>.Instance.GetThingType(thingId);

            foreach (var inventorySlot in inventorySlots)
            {
                inventorySlot.IsSelected = inventorySlot.SupportType(type);
            }
        }

        if (string.IsNullOrEmpty(thingId))
        {
            foreach (var bagSlot in bagSlots)
            {
                bagSlot.IsSelected = false;
            }
        }
        else
        {
            foreach (var bagSlot in bagSlots)
            {
                bagSlot.IsSelected = true;
            }
        }

        // The shadow filter plays forward and turns its collider on while a thing is selected, and
        // reverses with the collider off when the selection is cleared.
        if (shadowFilter != null)
        {
            shadowFilter.Play(string.IsNullOrEmpty(thingId) ? TweensPlayer.PlayDirection.Reverse : TweensPlayer.PlayDirection.Forward);
            shadowFilter.collider.enabled = !string.IsNullOrEmpty(thingId);
        }
    }

    private void UpdateEffects(Hero currentHero)
    {
        if (effectsPanel != null)
        {
            effectsPanel.UpdatePanel(currentHero.DisplayedEffects.ToArray());
        }
    }

    /// <summary>
    /// Each UI slot takes the first remaining data slot that supports its type mask. The match is
    /// removed from the list, so two UI slots never receive the same data slot. When nothing
    /// matches, Find yields the type's default value, and that value is passed to Init.
    /// </summary>
    private void InitInventorySlots(List<InventorySlot> slots)
    {
        foreach (var invSlot in inventorySlots)
        {
            // Copies the loop variable so the lambda captures this iteration's slot.
            var inventorySlot = invSlot;

            var slot = slots.Find(s => s.SupportType(inventorySlot.TypeMask));
            slots.Remove(slot);

            inventorySlot.Init(slot);

        }
    }

    private void InitBagSlots(BagSlot[] slots)
    {
        // Pairs slots by index up to the shorter length. With 12 bag entries and 8 UI slots, only
        // the first 8 entries are shown. Surplus UI slots keep whatever they were given before.
        for (int i = 0; i < Mathf.Min(slots.Length, bagSlots.Length); i++)
        {
            // Gives each bag slot SelectInInventoryAndBag as the callback that drives
            // highlighting.
            bagSlots[i].Init(slots[i], SelectInInventoryAndBag);
        }
    }

    private void UpdateInventory(bool immediately)
    {
        // Passes a copy because InitInventorySlots removes matched entries from the list it
        // receives.
        InitInventorySlots(new List<InventorySlot>(HeroManager.CurrentHero.Inventory.Slots));
        InitBagSlots(SingletonMonoBehaviour<ThingsManager>.Instance.Bag.Slots);
        UpdateSlots(immediately);
    }
    
    private void UpdateSlots(bool immediately)
    {
        foreach (var slot in inventorySlots)
        {
            slot.UpdateSlot(immediately);
        }
        foreach (var slot in bagSlots)
        {
            slot.UpdateSlot(immediately);
        }
    }

    /// <summary>
    /// For each button, abilities are searched in order, and the first one that returns level data
    /// for the button's NodeId supplies it. Buttons with no match are left unchanged. All InitLevel
    /// calls finish before any UpdateInfo call.
    /// </summary>
    private void UpdateParametersButtons()
    {
        AbilityBase[] abilities = CurrentHero.Abilities;

        foreach (TalentTreeAbilityParameterButton button in parameterButtons)
        {
            foreach (var ability in abilities)
            {
                ILevel levelData = ability.GetNodeLevelData(button.NodeId);
                if (levelData != null)
                {
                    button.InitLevel(levelData);
                    break;
                }
            }
            
        }

        foreach (TalentTreeAbilityParameterButton button in parameterButtons)
        {
            foreach (var ability in abilities)
            {
                ILevel levelData = ability.GetNodeLevelData(button.NodeId);
                if (levelData != null)
                {
                    button.UpdateInfo(levelData, ability.GetNodeInfoData(button.NodeId), SelectHeroManager.SelectedHeroType);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Set by ClickParameter and read by UpgradeParameter. It stays set after the description is
    /// hidden.
    /// </summary>
    private TalentTreeAbilityParameterButton currentButton;

    private void ClickParameter(TalentTreeAbilityParameterButton button)
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);

        currentButton = button;
        // The upgrade option is offered only while the hero has at least one free point.
        parameterDescription.UpdateDescription(button.LevelInfo, button.BaseInfo, CurrentHero.UpgradeFreePoints > 0);
        parameterDescription.MoveToImmediately(button.CachedTransform);
        parameterDescription.Show();
    }

    /// <summary>
    /// Each label is optional. Fractional stats are truncated by the int cast, so 12.7 shows as
    /// "12". Damage is shown with its own ToString.
    /// </summary>
    private void UpdateCharcteristics()
    {
        if (agilityLbl != null)
        {
            agilityLbl.text = ((int)CurrentHero.Agility).ToString();
        }

        if (strengthLbl != null)
        {
            strengthLbl.text = ((int)CurrentHero.Strength).ToString();
        }

        if (inteligenceLbl != null)
        {
            inteligenceLbl.text = ((int)CurrentHero.Intelligence).ToString();
        }

        if (damageLbl != null)
        {
            damageLbl.text = CurrentHero.Damage.ToString();
        }

        if (physicResistLbl != null)
        {
            physicResistLbl.text = ((int)CurrentHero.PhysicsResist).ToString();
        }

        if (magicResistLbl != null)
        {
            magicResistLbl.text = ((int)CurrentHero.MagicResist).ToString();
        }

    }


    /// <summary>
    /// The name and class come from SelectHeroManager, while all numbers come from CurrentHero.
    /// </summary>
    private void UpdateHeroInfo()
    {
        int level = CurrentHero.Level;
        levelLbl.text = level.ToString();
        heroNameLbl.text = SelectHeroManager.SelectedHero.HeroName.Localized();

        if (heroClassLbl != null)
        {
            heroClassLbl.text = SelectHeroManager.SelectedCharacterClassType.Localized();
        }

        expValueLbl.text = CurrentHero.Experience + @"/" + CurrentHero.ExperienceToNextLevel(level);
        // Progress bars use float division. For example, 150 of 300 experience gives 0.5.
        expPrg.value = (float)CurrentHero.Experience / (float)CurrentHero.ExperienceToNextLevel(level);

        healthValueLbl.text = CurrentHero.Health + @"/" + CurrentHero.MaxHealth;
        hpPrg.value = (float)CurrentHero.Health / (float)CurrentHero.MaxHealth;

        manaValueLbl.text = CurrentHero.Mana + @"/" + CurrentHero.MaxMana;
        manaPrg.value = (float)CurrentHero.Mana / (float)CurrentHero.MaxMana;

        // The point count is shown after a leading space.
        pointsLbl.text = " " + CurrentHero.UpgradeFreePoints;
 
    }

    /// <summary>
    /// The hero argument is ignored, and the current hero is read instead. Effects refresh only
    /// when a current hero exists.
    /// </summary>
    private void InventoryChanged(Hero hero)
    {
        UpdateCharcteristics();
        UpdateHeroInfo();

        if (HeroManager.CurrentHero != null)
        {
            UpdateEffects(HeroManager.CurrentHero);
        }
    }

    /// <summary>
    /// Does nothing without a clicked button or without free points. After leveling, it refreshes
    /// buttons, stats and hero info, so the new level and point count appear before the description
    /// closes.
    /// </summary>
    private void UpgradeParameter()
    {
        if (currentButton == null || CurrentHero.UpgradeFreePoints <= 0)
        {
            return;
        }

        currentButton.LevelInfo.LevelUp();
        UpdateParametersButtons();
        UpdateCharcteristics();
        UpdateHeroInfo();

        parameterDescription.Hide();
    }

    private void CloseDescription()
    {
        parameterDescription.Hide();
    }

    private void OnDestroy()
    {
        HeroManager.OnHeroSpawned -= HeroSpawned;
    }

    public override void Show()
    {
        // Removing before adding keeps repeated Show calls on the same hero from stacking
        // handlers.
        HeroManager.CurrentHero.OnThingsChanged -= InventoryChanged;
        HeroManager.CurrentHero.OnThingsChanged += InventoryChanged;

        UpdateParametersButtons();
        UpdateCharcteristics();
        UpdateHeroInfo();
        // Assigns slot data and refreshes the slots without animation.
        UpdateInventory(true);

        thingDescription.Hide();
        parameterDescription.Hide();

        // Slots are available only while the panel is shown. Hide turns this off again.
        foreach (var inventorySlot in inventorySlots)
        {
            inventorySlot.IsAvailable = true;
        }

        foreach (var bagSlot in bagSlots)
        {
            bagSlot.IsAvailable = true;
        }

        // Called last, so the panel appears with all content already refreshed.
        base.Show();
    }

    public override void Hide()
    {
        thingDescription.Hide();
        parameterDescription.Hide();
        // Releases any drag in progress so it does not outlive the panel.
        DragAndDropControl.Relese();
        if (shadowFilter != null)
        {
            shadowFilter.PlayReverse();
            shadowFilter.collider.enabled = false;
        }

        foreach (var inventorySlot in inventorySlots)
        {
            inventorySlot.IsSelected = false;
            inventorySlot.IsAvailable = false;
        }

        foreach (var bagSlot in bagSlots)
        {
            bagSlot.IsSelected = false;
            bagSlot.IsAvailable = false;
        }

        base.Hide();
    }
}

/// <summary>
/// Inspector-configured cursor tied to one window side.
/// </summary>
[Serializable]
public class CursorData
{
    [SerializeField]
    private WindowSideEnum forSide;

    [SerializeField]
    private GameObject cursor;
    [SerializeField]
    private Transform cursorLeftLimit;
    [SerializeField]
    private Transform cursorMiddleLimit;
    [SerializeField]
    private Transform cursorRightLimit;

    public WindowSideEnum ForSide
    {
        get
        {
            return forSide;
        }
    }

    /// <summary>
    /// Tweens the cursor to the matching limit transform, either instantly or over 0.25 seconds.
    /// Positions other than the three listed do nothing.
    /// </summary>
    public void SetCursorTo(CursorLinePositionEnum position, bool immediately)
    {
        switch (position)
        {
            case CursorLinePositionEnum.Left:
                TweenTransform.Begin(cursor, immediately ? 0f : 0.25f, cursorLeftLimit);
                break;
            case CursorLinePositionEnum.Middle:
                TweenTransform.Begin(cursor, immediately ? 0f : 0.25f, cursorMiddleLimit);
                break;
            case CursorLinePositionEnum.Right:
                TweenTransform.Begin(cursor, immediately ? 0f : 0.25f, cursorRightLimit);
                break;
        }
    }

    /// <summary>
    /// Moves the cursor first, then fades it in.
    /// </summary>
    public void Show(CursorLinePositionEnum position, bool immediately)
    {
        SetCursorTo(position, immediately);
        Show(immediately);
    }

    /// <summary>
    /// Fades to full alpha. Hide fades to zero with the same timing.
    /// </summary>
    public void Show(bool immediately = true)
    {
        TweenAlpha.Begin(cursor, immediately ? 0f : 0.25f, 1f);
    }

    public void Hide(bool immediately = true)
    {
        TweenAlpha.Begin(cursor, immediately ? 0f : 0.25f, 0f);
    }
}
