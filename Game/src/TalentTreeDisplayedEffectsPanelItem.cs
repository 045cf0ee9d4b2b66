/*
 * Binds a talent tree item to an effect: it shows the effect's icon and localized name, and shows
 * or hides the item by whether the effect is active.
 */
using UnityEngine;

public class TalentTreeDisplayedEffectsPanelItem : DisplayedEffectsPanelItem
{
	[SerializeField]
	private UISprite iconSprt;

	[SerializeField]
	private UILabel nameLbl;

	public override void Init(IDisplayedEffect targetEffect)
	{
		effect = targetEffect;

		iconSprt.spriteName = effect.EffectIconName;
		nameLbl.text = effect.EffectName.Localized();

		if (effect.EffectIsActive)
			Show();
		else
			Hide();
	}
}
