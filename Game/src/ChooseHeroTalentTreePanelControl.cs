/*
 * Talent tree for the selected hero's abilities. Show receives the ability templates, fills every
 * node button from them and hides the node description. Clicking a node opens its description, and
 * upgrading spends a free point, saves every ability's level data and refreshes the buttons.
 * Closing only raises OnHidePanel, and the owner decides how to hide the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChooseHeroTalentTreePanelControl : PanelControl {

	#region Inspector serialized fields
	[SerializeField]
	private UIEventListener closeButton = null;
	[SerializeField]
	private List<TalentTreeAbilityParameterButton> parametrButtons = null;
	[SerializeField]
	private DescriptionAbilityParameters description = null;
	[SerializeField]
	private UILabel pointsLbl = null;
	#endregion

	private TalentTreeAbilityParameterButton currentButton = null;
	private AbilityBase[] abilities = null;

	public event System.Action OnHidePanel;

	/// <summary>
	/// Points left to spend equal the hero level minus the levels already taken across all
	/// abilities. For example, level 10 with ability sums 3 and 4 leaves 3; with no abilities, 0.
	/// </summary>
	private Int32 UpgradeFreePoints {
		get {
			if (abilities == null || abilities.Length <= 0) {
				return 0;
			}
			Int32 totalSummPoints = PlayersManager.Instance.GetHeroLevel(SelectedHeroType);
			foreach (AbilityBase ability in abilities) {
				totalSummPoints -= ability.LevelSum;
			}
			
			return totalSummPoints;
		}
	}
	private HeroType SelectedHeroType {
		get { return SelectHeroManager.SelectedHeroType; }
	} 

	#region PanelControl Interface implementation
	/// <summary>
	/// Abilities must be set before the buttons are refreshed, which reads them.
	/// </summary>
	public void Show(AbilityBase[] newAbilities) {
		this.abilities = newAbilities;
		this.UpdateParametersButtons();
		this.CloseDescription();
		base.Show();
	}
	#endregion

	#region MonoBehavoiur
	protected override void Init() {
		foreach (TalentTreeAbilityParameterButton button in this.parametrButtons) {
			button.OnClick += this.ClickParametr;
		}
		this.closeButton.onPress = this.Close;
		this.description.ClickUpgrade += this.UpgradeParametr;
		this.description.ClickBack += this.CloseDescription;
	}
	#endregion

	private void ClickParametr(TalentTreeAbilityParameterButton button) {
		AudioManager.PlayGUIsound(GuiSounds.Click);
		this.currentButton = button;
		// The upgrade button in the description is enabled only while free points remain.
		this.description.Show(button.LevelInfo, button.BaseInfo, button.LocalPosition, this.UpgradeFreePoints > 0);
	}
	/// <summary>
	/// Checks again for a chosen node and a free point, then saves every ability, not just the
	/// changed one.
	/// </summary>
	private void UpgradeParametr() {
		if (this.currentButton == null) {
			return;
		}
		if (this.UpgradeFreePoints <= 0) {
			return;
		}


		this.currentButton.LevelInfo.LevelUp();
		foreach (AbilityBase ability in abilities) {
			PlayersManager.Instance.SetHeroAbility(SelectedHeroType, ability.Id, ability.LevelData);
		}

		this.UpdateParametersButtons();
		this.CloseDescription();
	}

	/// <summary>
	/// Each button takes its data from the first ability that owns its node; buttons with no owner
	/// are left as they were. Every button gets its level in the first pass before any button's
	/// info is drawn in the second.
	/// </summary>
	private void UpdateParametersButtons() {
		if (this.abilities == null) {
			return;
		}
		foreach (TalentTreeAbilityParameterButton button in this.parametrButtons) {
			foreach (AbilityBase ability in this.abilities) {
				ILevel level = ability.GetNodeLevelData(button.NodeId);
				if (level != null) {
					button.InitLevel(level);
					break;
				}
			}
		}

		foreach (TalentTreeAbilityParameterButton button in this.parametrButtons) {
			foreach (AbilityBase ability in this.abilities) {
				ILevel parametrLevelData = ability.GetNodeLevelData(button.NodeId);
				if (parametrLevelData != null) {
					button.UpdateInfo(parametrLevelData, ability.GetNodeInfoData(button.NodeId), SelectedHeroType);
					break;
				}
			}
		}
		this.pointsLbl.text = " " + UpgradeFreePoints;
	}

	private void CloseDescription() {
		this.description.Hide();
	}

	private void Close(GameObject go, Boolean state) {
		AudioManager.PlayGUIsound(GuiSounds.ClickWhoosh);
		if (this.OnHidePanel != null) {
			this.OnHidePanel();
		}
	}
}
