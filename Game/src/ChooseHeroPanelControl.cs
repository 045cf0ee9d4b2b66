/*
 * Hero-selection screen: shows the selected hero's stats and abilities, a rotatable 3D preview,
 * and an equipment and bag area that can be opened or closed. Start and UpdateInventory bind the
 * UI slots to the current inventory and bag data. Show then resets the screen to the info view.
 * Choosing another hero avatar reloads the stats and slots through InitForHero. Bag slots report a
 * picked thing through SelectInInventoryAndBag, which highlights the slots that could accept it
 * and raises a shadow over the rest. The panel also opens the talent tree and serves as the slot
 * source for the shared item description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChooseHeroPanelControl : PanelControl, IThingSlotSource {
	#region Inspector serialized fields
	[SerializeField]
	private UIEventListener backBtn = null;
	//Info
	[SerializeField]
	private PanelDepthToggle info = null;
	[SerializeField]
	private UIEventListener showInfoListener = null;
	[SerializeField]
	private TweensPlayer showInfoTween = null; 
	[SerializeField]
	private TweensPlayer showInfoSize = null;

	[SerializeField]
	private UILabel nameLbl = null;
	[SerializeField]
	private UILabel classLbl = null;
	[SerializeField]
	private UILabel descriptionLbl = null;

	[SerializeField]
	private UILabel levelLbl = null;
	[SerializeField]
	private UIProgressBar experiencePrg = null;
	[SerializeField]
	private UILabel experienceLbl = null;
	[SerializeField]
	private UILabel agilityLbl = null;
	[SerializeField]
	private UILabel strengthLbl = null;
	[SerializeField]
	private UILabel inteligenceLbl = null;
	[SerializeField]
	private UILabel damageLbl = null;
	[SerializeField]
	private UILabel physicResistLbl = null;
	[SerializeField]
	private UILabel magicResistLbl = null;

	[SerializeField]
	private ChooseHeroAbilityItem[] abilityItems = null;

	[SerializeField]
	private ChooseHeroTalentTreePanelControl talentTree = null;

	//Inventory
	[SerializeField]
	private PanelDepthToggle inventory = null;
	[SerializeField]
	private PanelDepthToggle scrollView = null;
	[SerializeField]
	private UIEventListener showInventoryListener = null;
	[SerializeField]
	private TweensPlayer showInventoryTween = null;
	[SerializeField]
	private TweensPlayer showInventorySize = null;
	[SerializeField]
	private UIEventListener dragScrollListener = null;
	[SerializeField]
	private ChooseHeroInventorySlot[] inventorySlots = null;
	[SerializeField]
	private ChooseHeroBagSlot[] bagSlots = null;

	[SerializeField]
	private TweensPlayer shadowFilter = null;
	[SerializeField]
	private UIWidget shadow = null;

	[SerializeField]
	private ThingDescriptionControl thingDescription = null;


	[SerializeField]
	private ChooseHeroAvatar[] heroAvatars = null;

	[SerializeField]
	private UIEventListener heroRotation = null;
	[SerializeField]
	private HeroRenderCamera heroCamera = null;

	[SerializeField]
	private UIEventListener lockScreen = null;
	#endregion

	/// <summary>
	/// Ability templates for the selected hero, refreshed by UpdateInfo; the talent tree edits
	/// these objects.
	/// </summary>
	private AbilityBase[] currentAbilities = null;

	/// <summary>
	/// Wires every listener once and starts with the info view open and the inventory closed. The
	/// two toggles and their tweens must start in opposite states, as ShowInfo and ShowInventory
	/// assume.
	/// </summary>
	protected override void Init() {
		this.backBtn.onClick = Back;

		this.info.IsToggle = true;
		this.info.Panel.alpha = 1.0f;
		this.showInfoListener.onClick = (t) => { this.ShowInfo(); };
		this.showInfoTween.ResetForReversePlaying();
		this.showInfoSize.ResetForReversePlaying();


		foreach (ChooseHeroAbilityItem item in this.abilityItems) {
			item.OnSelectAbility += this.ShowTalentTree;
		}

		// Closing the talent tree redraws the info, so upgrades made there show at once, and
		// restores the back button hidden in ShowTalentTree.
		this.talentTree.OnHidePanel += delegate() {
			this.talentTree.Hide();
			this.UpdateInfo();
			backBtn.gameObject.SetActive(true);
		};

		this.inventory.IsToggle = false;
		this.inventory.Panel.alpha = 1.0f;
		this.scrollView.IsToggle = false;
		this.scrollView.Panel.alpha = 1.0f;
		this.showInventoryListener.onClick = (t) => { this.ShowInventory(); };
		this.dragScrollListener.onDragStart = (t) => { this.thingDescription.Hide(); };
		this.showInventoryTween.ResetForForwardPlaying();
		this.showInventorySize.ResetForForwardPlaying();
		this.thingDescription.InitSlotSource(this);
		// Redraws the slots without animation; their data is bound later, in Start.
		this.UpdateSlots(true);

		foreach (ChooseHeroAvatar avatar in this.heroAvatars) {
			avatar.Hide();
			avatar.OnSelected += this.ClickHeroAvatar;
		}
		this.heroRotation.onDrag = this.RotateHero;
		this.lockScreen.onClick = this.Back;
	}

	public IThingSlot[] InventorySlots {
		get {
			List<IThingSlot> lists = new List<IThingSlot>(this.inventorySlots);
			foreach (ChooseHeroInventorySlot inventorySlot in this.inventorySlots)
				lists.Add(inventorySlot);
			return new List<IThingSlot>(this.inventorySlots).ToArray();
		}
	}
	public IThingSlot[] BagSlots {
		get {
			List<IThingSlot> lists = new List<IThingSlot>();
			foreach (ChooseHeroBagSlot bagSlot in this.bagSlots) {
				lists.Add(bagSlot);
			}
			return lists.ToArray();
		}
	}



	/// <summary>
	/// Switches to the stats view: the info toggle goes on, both inventory toggles go off, and
	/// slots stop accepting interaction. With immediately, the tweens are reset to their end states
	/// instead of played, and no sound plays.
	/// </summary>
	private void ShowInfo(bool immediately = false) {
		if(!immediately)
			AudioManager.PlayGUIsound(GuiSounds.CloseBag);
		this.thingDescription.Hide();
		this.info.Panel.alpha = 1.0f;
		this.info.IsToggle = true;
		this.inventory.Panel.alpha = 1.0f;
		this.inventory.IsToggle = false;
		this.scrollView.Panel.alpha = 1.0f;
		this.scrollView.IsToggle = false;

		if(immediately) {
			this.showInfoTween.ResetForReversePlaying();
			this.showInfoSize.ResetForReversePlaying();
			this.showInventoryTween.ResetForForwardPlaying();
			this.showInventorySize.ResetForForwardPlaying();
			this.shadowFilter.ResetForForwardPlaying();
		} else {
			this.showInfoTween.ResetForReversePlaying();
			this.showInfoSize.PlayForward();
			this.showInventoryTween.ResetForForwardPlaying();
			this.showInventorySize.PlayReverse();
			this.shadowFilter.PlayReverse();
		}
		foreach (ChooseHeroInventorySlot slot in this.inventorySlots)
			slot.IsAvailable = false;
		foreach (ChooseHeroBagSlot bagSlot in this.bagSlots)
			bagSlot.IsAvailable = false;
	}
	/// <summary>
	/// Mirror of ShowInfo: opens the equipment and bag area and marks every slot available.
	/// </summary>
	private void ShowInventory(bool immediately = false) {
		if(!immediately)
			AudioManager.PlayGUIsound(GuiSounds.OpenBag);
		this.thingDescription.Hide();
		this.info.Panel.alpha = 1.0f;
		this.info.IsToggle = false;
		this.inventory.Panel.alpha = 1.0f;
		this.inventory.IsToggle = true;
		this.scrollView.Panel.alpha = 1.0f;
		this.scrollView.IsToggle = true;

		if(immediately) {
			this.showInfoTween.ResetForForwardPlaying();
			this.showInfoSize.ResetForForwardPlaying();
			this.showInventoryTween.ResetForReversePlaying();
			this.showInventorySize.ResetForReversePlaying();
			this.shadowFilter.ResetForForwardPlaying();
		} else {
			this.showInfoTween.ResetForForwardPlaying();
			this.showInfoSize.PlayReverse();
			this.showInventoryTween.ResetForReversePlaying();
			this.showInventorySize.PlayForward();
			this.shadowFilter.PlayReverse();
		}
		foreach (ChooseHeroInventorySlot slot in this.inventorySlots) {
			slot.IsAvailable = true;
		}
		foreach (ChooseHeroBagSlot bagSlot in this.bagSlots) {
			bagSlot.IsAvailable = true;
		}
	}

	/// <summary>
	/// Pairs each UI slot, in array order, with the first remaining data slot that supports its
	/// type mask. The match is removed from the working list so no data slot is bound twice;
	/// earlier UI slots therefore win when masks overlap. List.Find returns null when nothing
	/// matches.
	/// </summary>
	private void InitInventorySlots(List<InventorySlot> slots) {
		foreach (ChooseHeroInventorySlot inventorySlot in this.inventorySlots) {
			ChooseHeroInventorySlot currentInventorySlot = inventorySlot;
			InventorySlot invSlot = slots.Find((InventorySlot s) => { return s.SupportType(currentInventorySlot.TypeMask); });
			slots.Remove(invSlot);
			inventorySlot.Init(invSlot);
		}
	}
	/// <summary>
	/// Binds bag slots by index up to the shorter of the two arrays, and gives each one
	/// SelectInInventoryAndBag as its selection callback. Extra UI slots keep their old binding.
	/// </summary>
	private void InitBagSlots(BagSlot[] slots) {
		for (int i = 0; i < Mathf.Min(slots.Length, this.bagSlots.Length); ++i) {
			this.bagSlots[i].Init(slots[i], this.SelectInInventoryAndBag);
		}
	}

	#region MonoBehavoiur
	/// <summary>
	/// While the shadow is visible, holds the shadow filter's y position at 0 each frame.
	/// </summary>
	private void Update() {
		if (this.shadow.alpha > 0.0f) {
			Vector3 position = this.shadowFilter.Position;
			position.y = 0.0f;
			this.shadowFilter.Position = position;
		}
	}
	#endregion

	/// <summary>
	/// An empty id clears every highlight and the shadow. Otherwise, equipment slots light up only
	/// if the hero's level reaches the thing's minimum, the hero is allowed to use it and the
	/// slot's mask fits its type. All bag slots light up for any non-empty id. The shadow's
	/// collider is enabled only while something is picked, so it takes clicks meant for the rest of
	/// the screen.
	/// </summary>
	private void SelectInInventoryAndBag(String thingId) {
		if (thingId.IsNullOrEmpty() ||
		    PlayersManager.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType) < ThingsManager.Instance.GetMinHeroLeveForThingById(thingId) ||
		    !ThingsManager.Instance.IsValidHeroesForThing(thingId, SelectHeroManager.SelectedHeroType))
		{
			foreach (ChooseHeroInventorySlot slot in this.inventorySlots)
				slot.IsSelected = false;
		} else {
			InventoryType thingType = ThingsManager.Instance.GetThingType(thingId);
			foreach(ChooseHeroInventorySlot slot in this.inventorySlots)
				slot.IsSelected = slot.SupportType(thingType);
		}
		if (thingId.IsNullOrEmpty()) {
			foreach (ChooseHeroBagSlot bagSlot in this.bagSlots)
				bagSlot.IsSelected = false;
		} else {
			foreach (ChooseHeroBagSlot bagSlot in this.bagSlots)
				bagSlot.IsSelected = true;
		}
		this.shadowFilter.Play(thingId.IsNullOrEmpty() ? TweensPlayer.PlayDirection.Reverse : TweensPlayer.PlayDirection.Forward);
		this.shadow.collider.enabled = !thingId.IsNullOrEmpty();
	}


	#region PanelControl Interface implementation
	/// <summary>
	/// Marks the avatar of the stored hero, binds the slots to inventory data, and only then runs
	/// the base start-up.
	/// </summary>
	protected override void Start() {
		foreach (ChooseHeroAvatar avatar in this.heroAvatars) {
			if (SelectHeroManager.SelectedHeroType.Equals(avatar.Type)) {
				avatar.Select();
			}
			else {
				avatar.Deselect();
			}
		}

		this.InitInventorySlots(new List<InventorySlot>(ThingsManager.Instance.Inventory.Slots));
		this.InitBagSlots(ThingsManager.Instance.Bag.Slots);

		base.Start();
	}
	/// <summary>
	/// Reloads the selected hero before anything is drawn, then rebinds the slots and jumps to the
	/// info view with no animation.
	/// </summary>
	public override void Show() {
		SelectHeroManager.Instance.UpdateSelectedHero();
		InitForHero(SelectHeroManager.SelectedHeroType);

		this.heroRotation.collider.enabled = true;

		this.thingDescription.Hide();

		foreach (ChooseHeroAvatar avatar in this.heroAvatars) {
			avatar.Show();
		}

		this.heroCamera.TurnOn();

		this.UpdateInventory(true);
		this.ShowInfo(true);
		base.Show();
	}
	/// <summary>
	/// Undoes every pending drag, selection and availability flag so the screen opens clean next
	/// time, and turns off the preview camera and lock screen.
	/// </summary>
	public override void Hide() {
		this.heroRotation.collider.enabled = false;

		this.thingDescription.Hide();
		DragAndDropControl.Relese();
		
		foreach (ChooseHeroAvatar avatar in this.heroAvatars)
			avatar.Hide();
		foreach (ChooseHeroInventorySlot inventorySlot in this.inventorySlots) {
			inventorySlot.IsSelected = false;
			inventorySlot.IsAvailable = false;
		}
		foreach (ChooseHeroBagSlot bagSlot in this.bagSlots) {
			 bagSlot.IsSelected = false;
			bagSlot.IsAvailable = false;
		}
		this.shadowFilter.ResetForForwardPlaying();
		this.shadow.collider.enabled = false;

		this.lockScreen.collider.enabled = false;
		this.lockScreen.GetComponent<UIRect>().alpha = 0;
		
		this.heroCamera.TurnOff();
		base.Hide();
	}
	#endregion

	private void ClickHeroAvatar(HeroType selectHero) {
		AudioManager.PlayGUIsound(GuiSounds.Click);
		// Clicking the hero already selected only plays the click sound.
		if (SelectHeroManager.SelectedHeroType.Equals(selectHero)) {
			return;
		}

		SelectHeroManager.Instance.SelectHero(selectHero);
		InitForHero(selectHero);
	}
	/// <summary>
	/// Resets and re-targets the preview camera and deselects the other avatars. SetInventory(null)
	/// runs before UpdateInfo and UpdateInventory, so both read the inventory only after that call.
	/// </summary>
	private void InitForHero(HeroType selectHero) {
		this.heroCamera.Reset();
		this.heroCamera.UpdateAvatar(selectHero);
		foreach (ChooseHeroAvatar avatar in this.heroAvatars) {
			if (!avatar.Type.Equals(selectHero)) { 
				avatar.Deselect();
			}
		}

		ThingsManager.Instance.SetInventory(null);

		this.UpdateInfo();
		this.UpdateInventory();
	}

	private void RotateHero(GameObject go, Vector2 delta) {
		// A drag across the full screen width turns the hero one full turn. For example, dragging
		// half the width to the right gives -180 degrees.
		this.heroCamera.Rotate(-delta.x * 360.0f / Screen.width);
	}
	/// <summary>
	/// Does nothing when the hero has no abilities. The back button stays hidden until the tree's
	/// OnHidePanel fires.
	/// </summary>
	private void ShowTalentTree() {
		if (this.currentAbilities == null || this.currentAbilities.Length == 0)
		{
			return;
		}
		backBtn.gameObject.SetActive(false);
		AudioManager.PlayGUIsound(GuiSounds.Click);
		this.talentTree.Show(this.currentAbilities);
	}

	private void UpdateInfo() {
		HeroType selectedHeroType = SelectHeroManager.SelectedHeroType;
		nameLbl.text = SelectHeroManager.SelectedHero.HeroName.Localized();
		classLbl.text = SelectHeroManager.SelectedCharacterClassType.Localized();
		descriptionLbl.text = SelectHeroManager.SelectedHero.Description.Localized();

		this.levelLbl.text = PlayersManager.Instance.GetHeroLevel(selectedHeroType).ToString();
		// Fraction of the current level's progress, e.g. 150 of 600 experience gives 0.25.
		this.experiencePrg.value =
			(float)PlayersManager.Instance.GetHeroExperience(selectedHeroType) / (float)PlayersManager.Instance.GetHeroExperienceToNextHeroLevel(selectedHeroType);
		// The format groups digits in threes with spaces, and the unused leading groups leave only
		// spaces that Trim removes. For example, 1500 shows as 1 500.
		this.experienceLbl.text = 
			PlayersManager.Instance.GetHeroExperience(selectedHeroType).ToString("### ### ###").Trim() + "/" + PlayersManager.Instance.GetHeroExperienceToNextHeroLevel(selectedHeroType).ToString("### ### ###").Trim();

		this.agilityLbl.text = ((Int32)ThingsManager.Instance.Inventory.Agility).ToString();
		this.strengthLbl.text = ((Int32)ThingsManager.Instance.Inventory.Strength).ToString();
		this.inteligenceLbl.text = ((Int32)ThingsManager.Instance.Inventory.Intelligence).ToString();

		// Damage shown is base plus additional damage, truncated to a whole number.
		this.damageLbl.text = ((Int32)(ThingsManager.Instance.Inventory.Damage + ThingsManager.Instance.Inventory.AdditionalDamage)).ToString();
		this.physicResistLbl.text = ThingsManager.Instance.Inventory.PhysicsResist.ToString();
		this.magicResistLbl.text = ThingsManager.Instance.Inventory.MagicResist.ToString();
		this.currentAbilities = AbilitiesManager.Instance.GetTemplatesAbilities(SelectHeroManager.SelectedHero.AbilitiesKey);

		// Loads each ability's saved level into its template and fills the matching ability item
		// by index, so abilityItems needs at least as many entries as there are abilities.
		for (int i = 0; i < this.currentAbilities.Length; i++) {
			this.currentAbilities[i].Init(null, PlayersManager.Instance.GetHeroAbility(SelectHeroManager.SelectedHeroType, this.currentAbilities[i].Id));
			this.abilityItems[i].UpdateItem(selectedHeroType, this.currentAbilities[i].IconName, PlayersManager.Instance.HeroAbilityIsUpgraded(selectedHeroType, this.currentAbilities[i].Id));
		}
		
	}
	/// <summary>
	/// Rebinds the slots to fresh data and then redraws them; the redraw must follow the binding or
	/// the old contents would be drawn.
	/// </summary>
	private void UpdateInventory(Boolean immediately = false) {
		this.InitInventorySlots(new List<InventorySlot>(ThingsManager.Instance.Inventory.Slots));
		this.InitBagSlots(ThingsManager.Instance.Bag.Slots);
		this.UpdateSlots(immediately);
	}
	private void UpdateSlots(Boolean immediately = false) {
		foreach(ChooseHeroInventorySlot inventorySlot in this.inventorySlots) inventorySlot.UpdateSlot(immediately);
		foreach(ChooseHeroBagSlot bagSlot in this.bagSlots) bagSlot.UpdateSlot(immediately);
	}

	/// <summary>
	/// Also the lock screen's click handler, so tapping it leaves the screen.
	/// </summary>
	private void Back(GameObject target) {
		AudioManager.PlayGUIsound(GuiSounds.ClickBackward);
		MenuManager.Instance.OnShowPrevious();
	}
}
